/*
 * Builds captives, their help circles and gold bar piles, and parents them under this pool or
 * under circleCase. Each CreateRescue instantiates a new captive and a new circle and stores both
 * in lists. Pop_Rescue can hand back any stored captive that is inactive. CreateGoldbar stacks
 * bars into a triangle under the shared BigGoldBar.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RescuePool : MonoBehaviour
{
    List<RescuePlayer> rescue_Case;
    [SerializeField]
    public RescuePlayer obj_rescue;

    List<Image> circle_case;
    [SerializeField]
    public Image obj_circle;

    List<ObjActiveOff> circle2_case;
    [SerializeField]
    public ObjActiveOff obj_circle2;

    public Transform circleCase;

    public Sprite[] rescuePlayers;

    public BigGoldBar bigGoldBar;

    public Transform obj_goldBar;

    Vector3 goldPt;

    float xPos = 0;

    private void Awake()
    {
        circle_case = new List<Image>();
        circle2_case = new List<ObjActiveOff>();
        rescue_Case = new List<RescuePlayer>();
    }

    public RescuePlayer CreateRescue(int num, Vector3 randPosition)
    {
        RescuePlayer rescue = Instantiate(obj_rescue);
        Push_Rescue(rescue);
        // num picks both the captive's sprite and the type it reports, which RescueManager passes
        // on to PlayersManager.CreateMercenary.
        rescue.SetRescue(rescuePlayers[num], num, randPosition);

        ObjActiveOff objActive = Instantiate(obj_circle2);
        Push_Circle2(objActive);
        // The circle is given only after SetRescue, and SetHelpCircle starts with the circle's
        // ObjActiveOff component turned off.
        rescue.SetHelpCircle(objActive);

        return rescue;
    }

    public void CreateGoldbar(int num, Vector3 randPosition)
    {
        Image image = Instantiate(obj_circle);
        Push_Circle(image);
        bigGoldBar.SetHelpCircle(image);

        int size = 0;

        // Row j holds j + 1 bars set 0.2 apart. Each row starts 0.1 further left and 0.11 lower
        // than the one before. Example: num 3 gives rows of 1, 2 and 3 bars, so 6 bars in total.
        for (int j = 0; j < num; j++)
        {
            goldPt.x = xPos;
            for (int i = 0; i < j + 1; i++)
            {
                Transform goldBar = Instantiate(obj_goldBar,bigGoldBar.transform);
                goldBar.localPosition = goldPt;
                goldPt.x += 0.2f;
                bigGoldBar.SetGold(goldBar);

                size += 1;

            }
            goldPt.y += -0.11f;
            xPos += -0.1f;
        }

        // size is num(num+1)/2; the pile's collider is then sized from num.
        bigGoldBar.SetSize(size);
        bigGoldBar.SetColSize(num - 1, num, randPosition);
    }

    public void Push_Rescue(RescuePlayer _obj)
    {
        _obj.gameObject.SetActive(false);
        // Parents the captive under the pool; Push_Circle and Push_Circle2 use circleCase instead.
        _obj.transform.parent = transform;
        rescue_Case.Add(_obj);
    }

    /// <summary>
    /// Returns the first stored captive that is inactive, or null if every one is active.
    /// </summary>
    public RescuePlayer Pop_Rescue()
    {
        for (int i = 0; i < rescue_Case.Count; i++)
        {
            if (!rescue_Case[i].gameObject.activeInHierarchy) return rescue_Case[i];
        }
        return null;
    }

    public void Push_Circle(Image _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.SetParent(circleCase);
        circle_case.Add(_obj);
    }

    public void Push_Circle2(ObjActiveOff _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.SetParent(circleCase);
        circle2_case.Add(_obj);
    }
}
