/*
 * Follows the tagged Player with an orthographic camera, leading it horizontally and clamping to
 * the map's ground bounds. Start reads the player and map once to set view size, horizontal limits
 * and background color. FixedUpdate eases the camera toward the target point each physics step,
 * and Update adds a short vertical shake and keeps the listener child on the player.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    private Player _player;
    public Vector3 p_pt;
    private Camera _camera;
    public float y;
    public float rx; 
    public float viewSize;
    public float minY;
    public float z = 10f;
    public float limitMinX = 0;
    public float limitMaxX = 0;
    public MapCreate map;
    public ObjActiveOff redBar;
    private float height;
    private float width;
    public float speed = 1.68f;
    public float speed2 = 1.68f;
    
    private Transform listener;
    private float shakeAmount;
    private float shakeTIme;
    public float xS;
    void Awake()
    {
        _camera = GetComponent<Camera>();
        shakeAmount = 0.05f;
        speed = 1.68f;
        listener = transform.GetChild(0);
    }
    Vector3 dir;
    Vector3 dir2;
    private void FixedUpdate()
    {
        CameraView(); 
    }

    public void SetShake()
    {
        shakeTIme = 0.2f;
        // The red bar switches off half a second after the 0.2 s shake ends.
        redBar.SetOff(shakeTIme+0.5f);
    }
    private void Update()
    {
        if (shakeTIme > 0)
        {
            // The jitter is added to the current position, and CameraView pulls the camera back
            // toward its target afterwards.
            transform.position = Vector3.up * Random.Range(-1f, 1f) * shakeAmount + this.transform.position;
            shakeTIme -= Time.deltaTime;
        }
        listener.position = _player.transform.position;
    }
    private void Start()
    {
        _player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        // The view height follows the player's data, and width is derived from it through the
        // aspect ratio.
        viewSize = _player.Data.viewUp * 0.54f;
        _camera.orthographicSize = viewSize; 
        minY = 0;
        p_pt.y = minY;

        height = 2f * _camera.orthographicSize;
        width = height * _camera.aspect;
        if (map != null)
        {
            SetLimitSize(map.MapSize());
           _camera.backgroundColor= BGColor(map.currentNum);
        }


       // The first placement leads the player by 30% of the view width, matching a right-facing
       // player in CameraView.
       p_pt.x = _player.transform.position.x + (width * 0.3f);
       p_pt.z = _player.transform.position.z - z ;
       p_pt.y = _player.transform.position.y+ minY;
       transform.position = p_pt; 
    }
    public void SetLimitSize(float size)
    {
        // Ground children 2 and 1 give the right and left edges; insetting by half the view width
        // keeps the whole view inside them.
        limitMaxX = map.ground.GetChild(2).position.x - width * 0.5f;
        limitMinX = map.ground.GetChild(1).position.x + width * 0.5f;
    }
    void CameraView()
    {
        if (_player.transform.right.x > 0)
        {
            p_pt.x = _player.transform.position.x + (width * 0.3f);
        }
        else if (_player.transform.right.x < 0)
        {
            p_pt.x = _player.transform.position.x - (width * 0.3f);
        }

        p_pt.z = _player.transform.position.z - z;
        p_pt.y = _player.transform.position.y + minY;
        // minY is set to 0 in Start, so the target never goes below y = 0.
        if (p_pt.y < minY) 
        {
            p_pt.y = minY;
        }

        transform.rotation = Quaternion.Euler(rx, 0, 0);
        
        
        // The right clamp is checked only when the left one did not apply, so a view wider than
        // the map pins to the left limit.
        if (p_pt.x < limitMinX)
        {
            p_pt.x = limitMinX;
        }else if(p_pt.x > limitMaxX)
        {
            p_pt.x = limitMaxX;
        }
        Vector3 pos = Camera.main.WorldToViewportPoint(_player.transform.position);
        if (pos.x < 0 || pos.x > 1)
        {
            xS = 0.1f;
        }
        else xS = 0.8f; 
        // Speed is proportional to the gap, so motion eases out: a 4-unit x gap closes at 5
        // units/s with the player on screen and at 40 when the player is off screen; y closes at
        // gap / 0.3.
        speed = GetCameraDisX() / xS;
        speed2 = GetCameraDisY() / 0.3f;

        // Each axis uses its own component of the normalized direction with its own speed, so x
        // and y settle independently.
        dir = (p_pt - transform.position).normalized;
        dir.y = 0;
        dir2 = (p_pt - transform.position).normalized;
        dir2.x = 0;
        transform.position += dir * Time.deltaTime * speed;
        transform.position += dir2 * Time.deltaTime * speed2;
    }

    public float GetCameraDisX()
    {
        return Mathf.Abs(transform.position.x - p_pt.x);
    }
    public float GetCameraDisY()
    {
        return Mathf.Abs(transform.position.y - p_pt.y);
    }

    public Vector2 PlayerVelocity()
    {
        return _player.Rigid2D.velocity;
    }
    public float PlayerDIS()
    {
        return _player.transform.position.y - transform.position.y;
    }
    public Vector3 GetCameraDir()
    {
        return (p_pt - transform.position).normalized;
    }
    private Color BGColor(int num)
    {
        Color c = Color.white;
        // Default color for map indices outside 0 to 7.
        string hex = "#7F7E83FF";
        if (num==0)
        {
            hex = "#484e57";
        }else if (num == 1)
        {
            hex = "#6a8bd2";
        }else if (num == 2)
        {
            hex = "#6a8bd2";
        }else if (num == 3)
        {
            hex = "#8a89a9";
        }else if (num == 4)
        {
            hex = "#181824";
        }
        else if (num == 5)
        {
            hex = "#d0c5bd";
        }
        else if (num == 6)
        {
            hex = "#a98780";
        }else if(num == 7)
        {
            hex = "#8a89a9";
        }
        ColorUtility.TryParseHtmlString(hex,out c);
        return c;
    }
}
