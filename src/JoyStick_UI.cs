/*
 * Drives an on-screen cursor from a gamepad's left stick and turns the A button into a click on
 * the UI graphic under it. Each frame Update moves the cursor, then either clicks through a
 * GraphicRaycaster raycast at the cursor's position or, when nothing was hit, scrolls the assigned
 * scroll transform with the right stick. The raycaster comes from whatever canvas is the cursor's
 * parent, so ChangeCanvas has to run before a click. Button bindings are filled in by OnEnable.
 * The mouse pointer hides after ten visible seconds and shows again once the mouse moves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class JoyStick_UI : MonoBehaviour
{
    GraphicRaycaster raycaster;
    Transform myCanvas;


    private KeyCode X; //네모
    private KeyCode Y; //세모
    private KeyCode B; //동그라미
    private KeyCode A; //X

    private KeyCode RB;

    private string RT;
    private string LT;

    private string LStick_V;
    private string LStick_H;

    private string RStick_V;
    private string RStick_H;

    float delay;
    Vector3 currentMousePosition;
    void Awake()
    {
        // The starting parent is kept so ReturnCanvas can restore it after the cursor has been
        // moved to another canvas.
        myCanvas = this.transform.parent;
        ChangeCanvas(myCanvas);
    }
    void Start()
    {
        // Only UI mode 1 keeps the cursor active; in any other mode the object disables itself,
        // which also stops Update.
        if (UserData._instence.saveData.currentUI != 1)
            gameObject.SetActive(false);
        currentMousePosition = Input.mousePosition;
    }

    private void OnEnable()
    {
        SetGamePad();
    }
    void Update()
    {
        MoveJoyStickCurser();
        JoyStickButtonClick();
        // While visible, delay counts up to 10 seconds, then hides the pointer and stores the
        // mouse position; while hidden, any change from that stored position shows the pointer
        // again and restarts the count.
        if (Cursor.visible)
        {
            delay += Time.deltaTime;
            if (delay >= 10.0f)
            {
                Cursor.visible = false;
                delay = 0;
                currentMousePosition = Input.mousePosition;
            }
        }
        else
        {
            if (!Cursor.visible && currentMousePosition != Input.mousePosition)
            {
                Cursor.visible = true;
                delay = 0;
                currentMousePosition = Input.mousePosition;
            }
        }
    }
    public void ChangeCanvas(Transform t)
    {
        this.transform.SetParent(t);
        // The raycaster always follows the current parent, so clicks only reach graphics on that
        // canvas; a parent without a GraphicRaycaster leaves it null.
        raycaster = this.transform.parent.GetComponent<GraphicRaycaster>();
    }
    public void ReturnCanvas()
    {
        ChangeCanvas(myCanvas);
    }
    float h, v;
    Vector3 dir = new Vector3();
    public float moveSpeed;
    private void MoveJoyStickCurser()
    {
        h = Input.GetAxis("Joy LStick_H");
        v = Input.GetAxis("Joy LStick_V");

        // A dead zone of ±0.3 drops small stick drift; e.g. h = 0.25 becomes 0 while 0.35 is kept.
        if (h < 0.3f && h > -0.3f)
            h = 0;
        if (v < 0.3f && v > -0.3f)
            v = 0;

        // transform.position is compared against Screen.width and Screen.height in pixels, and
        // only movement that would push further past an edge is zeroed.
        if (this.transform.position.x > Screen.width && h > 0 || transform.position.x < 0 && h < 0)
        {
            h = 0;
        }
        else if (this.transform.position.y > Screen.height && v > 0 || transform.position.y < 0 && v < 0)
        {
            v = 0;
        }

        dir.Set(h, v, 0);
        // Each frame moves moveSpeed units per full deflection; e.g. h = 1 with moveSpeed = 5
        // shifts x by 5.
        this.transform.position += dir * moveSpeed;
    }
    public Transform scroll;
    private void JoyStickButtonClick()
    {
        if (Input.GetKeyDown(A))
        {
            PointerEventData ped = new PointerEventData(EventSystem.current);
            List<RaycastResult> list = new List<RaycastResult>();
            // The cursor's position serves as the pointer position, so the raycast finds what lies
            // under the cursor.
            ped.position = this.transform.position;
            raycaster.Raycast(ped, list);
            // Only the topmost hit, list[0], is used; if it has no Button or ButtonBase, its
            // direct parent is checked, which covers a child graphic of a button.
            if (list.Count > 0)
            {
                Button button = list[0].gameObject.GetComponent<Button>();
                if (button == null)
                {
                    if (list[0].gameObject.transform.parent != null)
                    {
                        button = list[0].gameObject.transform.parent.GetComponent<Button>();
                    }
                }
                ButtonBase buttonBase = list[0].gameObject.GetComponent<ButtonBase>();
                if (buttonBase == null)
                {
                    if (list[0].gameObject.transform.parent != null)
                    {
                        buttonBase = list[0].gameObject.transform.parent.GetComponent<ButtonBase>();
                    }
                }
                // Both handlers run when both components are present, and the return skips
                // scrolling on a frame where something was hit.
                if (button != null)
                    button.onClick.Invoke();
                if (buttonBase != null)
                    buttonBase.InputButton();
                return;
            }
        }

        JoyStickScroll();
    }

    public Vector3 dir2;
    float scrollV;
    private void JoyStickScroll()
    {
        if (scroll != null && scroll.gameObject.activeSelf)
        {
            // The right stick's vertical axis is inverted and scaled by 1000 per second; e.g.
            // scrollV = 0.5 gives dir2.y = -0.5, moving scroll down 500 units per second.
            scrollV = Input.GetAxis(RStick_V);
            if (scrollV < 0.3f && scrollV > -0.3f)
                scrollV = 0;
            dir2.y = scrollV * -1f;
            scroll.position += dir2 * Time.deltaTime * 1000;
        }
    }
    void SetGamePad()
    {
        SetXBoxKeymap();
    }
    /// <summary>
    /// Axis names given here must exist in the Input Manager, since Input.GetAxis throws for an
    /// undefined axis name.
    /// </summary>
    void SetXBoxKeymap()
    {
        X = KeyCode.JoystickButton2;
        Y = KeyCode.JoystickButton3;
        B = KeyCode.JoystickButton1;
        A = KeyCode.JoystickButton0;

        RB = KeyCode.JoystickButton5;

        RT = "Joy RT_XBox";
        LT = "Joy LT_XBox";

        LStick_V = "";
        LStick_H = "";

        RStick_V = "Joy RStick_V_XBox";
        RStick_H = "Joy RStick_H_XBox";
    }
    /// <summary>
    /// Fills the same fields as SetXBoxKeymap with a different button numbering and axis names.
    /// </summary>
    void SetSteelseries()
    {
        X = KeyCode.JoystickButton15;
        Y = KeyCode.JoystickButton12;
        B = KeyCode.JoystickButton13;
        A = KeyCode.JoystickButton14;

        RB = KeyCode.JoystickButton9;

        RT = "Joy RT_Steel";
        LT = "Joy LT_Steel";

        LStick_V = "";
        LStick_H = "";

        RStick_V = "Joy RStick_V_Steel";
        RStick_H = "Joy RStick_H_Steel";
    }
}
