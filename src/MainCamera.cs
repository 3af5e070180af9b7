/*
 * Each physics step CameraView computes a target point p_pt beside the Boss and moves the camera
 * toward it, while Update adds a short vertical shake after SetShake. Start needs an object tagged
 * Boss and, when a MapCreate is assigned, takes the x limits from the camera's visible width and
 * the map's ground children. Chase speeds grow with the remaining distance to the target.
 */
using UnityEngine;

/// <summary>
/// Follows the Boss, leading ahead of its facing in x and clamped inside the map's ground ends. It
/// also shakes briefly in y on request.
/// </summary>
public class MainCamera : MonoBehaviour
{
    public Vector3 p_pt;
    Camera _camera;
    public float y = 0;
    public float rx = 0;
    public float viewSize;
    public float minY;
    public float limitMinX;
    public float limitMaxX;
    public MapCreate map;
    float height, width;

    float shakeAmount; 

    float shakeTIme;

    public float z = 10;
    Transform boss;

    public float xS;
    Vector3 dir;
    Vector3 dir2;

    void Awake()
    {
        _camera = GetComponent<Camera>();

        shakeAmount = 0.05f;
        // speed is recomputed on every physics step in CameraView, so this value only lasts until
        // the first FixedUpdate.
        speed = 1.68f;
    }
    void FixedUpdate()
    {
        CameraView();
    }

    public void SetShake()
    {
        // Calling again during a shake restarts the 0.2 second window rather than adding to it.
        shakeTIme = 0.2f;
    }

    void Update()
    {
        if (shakeTIme > 0)
        {
            // Each frame offsets y by up to ±shakeAmount, here 0.05.
            transform.position = Vector3.up * Random.Range(-1.0f, 1.0f) * shakeAmount + transform.position;
            shakeTIme -= Time.deltaTime;
        }
    }

    void Start()
    {
        boss = GameObject.FindGameObjectWithTag("Boss").transform;
        minY = 0;
        p_pt.y = minY;
        // Orthographic view size: height is twice orthographicSize and width is height times
        // aspect; e.g. size 5 at 16:9 gives 10 by about 17.8.
        height = 2 * _camera.orthographicSize;
        width = height * _camera.aspect;

        if (map != null)
        {
            SetLimitSize(map.MapSize());
            _camera.backgroundColor = BGColor(map.currentNum);
        }

        p_pt.x = boss.position.x + width * 0.3f;
        p_pt.z = boss.position.z - z;
        p_pt.y = boss.position.y + minY;
        transform.position = p_pt;

        SingletonOBJ<SoundSystem>._instence.sound[1].volume = 0;
    }

    public void SetLimitSize(float size)
    {
        // Ground children 2 and 1 give the right and left ends, inset by half the view width so
        // the camera's edge stops there; e.g. an end at x = 50 with width 17.8 gives limitMaxX =
        // 41.1.
        limitMaxX = map.ground.GetChild(2).position.x - width * 0.5f;
        limitMinX = map.ground.GetChild(1).position.x + width * 0.5f;
    }

    [SerializeField] public float speed = 1.68f;
    [SerializeField] public float speed2 = 1.68f;
    private void CameraView()
    { 
        // The target leads by 30% of the view width on the side the boss faces; when right.x is
        // exactly 0, the previous x is kept.
        if (boss.right.x > 0)
        {
            p_pt.x = boss.position.x + width * 0.3f;
        }
        else if (boss.right.x < 0)
        {
            p_pt.x = boss.position.x - width * 0.3f;
        }

        p_pt.z = boss.position.z - z;
        p_pt.y = boss.position.y + minY;
        // The target never goes below minY, which Start sets to 0.
        if (p_pt.y < minY)
            p_pt.y = minY;

        transform.rotation = Quaternion.Euler(rx, 0, 0);
        // Clamping runs after the lead is applied, so near a map end the lead is cut short.
        if (p_pt.x < limitMinX)
        {
            p_pt.x = limitMinX;
        }
        else if (p_pt.x > limitMaxX)
        {
            p_pt.x = limitMaxX;
        }

        // With the boss outside the viewport horizontally, xS = 0.1 makes the x speed eight times
        // the in-view value from 0.8.
        Vector3 p = Camera.main.WorldToViewportPoint(boss.position);
        if(p.x < 0 || p.x > 1)
        {
            xS = 0.1f;
        }
        else
        {
            xS = 0.8f;
        }
        // E.g. an x gap of 4 gives speed 5 in view or 40 out of view; y always divides by 0.3.
        speed = GetCameraDisX()/ xS;
        speed2 = GetCameraDisY() / 0.3f;

        dir = (p_pt - transform.position).normalized;
        // x and y are chased each at its own speed, so shake offsets in y are pulled back.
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


    Color BGColor(int num)
    {
        Color c = Color.white;
        // Map numbers outside 0 to 7 keep this default string.
        string s = "#7F7E83FF";
        
        if(num ==0)
        {
            s = "#484e57";
        }
        else if (num == 1)
        {
            s = "#6a8bd2";
        }
        else if(num ==2)
        {
            s = "#6a8bd2";
        }
        else if(num == 3)
        {
            s = "#8a89a9";
        }
        else if (num == 4)
        {
            s = "#181824";
        }
        else if (num == 5)
        {
            s = "#d0c5bd";
        }
        else if (num == 6)
        {
            s = "#a98780";
        }
        else if (num == 7)
        {
            s = "#8a89a9";
        }
        ColorUtility.TryParseHtmlString(s, out c);
        return c;
    }
}
