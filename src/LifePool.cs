/*
 * A fixed-size pool of revive zones. At Start, each of the obj_size slots gets a LifeZone, a help
 * circle and a help arrow, all parked inactive, and SetHelp ties the circle and arrow to their
 * zone. Pop_Zone hands out the first zone that is inactive in the hierarchy, and a zone becomes
 * free again by deactivating itself. Awake has to create the lists before Zone_Create fills them.
 */
using System.Collections.Generic;
using UnityEngine;

public class LifePool : MonoBehaviour
{
    List<LifeZone> zone_case;
    public LifeZone obj_zone;

    List<ObjActiveOff> circle_case;
    public ObjActiveOff obj_circle;
    public Transform circleCase;

    public HelpArrow obj_helpArrow;

    public int obj_size;

    void Awake()
    {
        zone_case = new List<LifeZone>();
        circle_case = new List<ObjActiveOff>();
    }

    // Start is called before the first frame update
    void Start()
    {
        Zone_Create();
    }

    //오브젝트 생성하는 함수
    public void Zone_Create()
    {
        for (int i = 0; i < obj_size; i++)
        {
            LifeZone lifeZone = Instantiate(obj_zone);
            Push_Zone(lifeZone);

            ObjActiveOff objCircle = Instantiate(obj_circle);
            // The circle is pooled before SetHelp runs, because SetHelp reads the circle's child
            // objects.
            Push_Circle(objCircle);

            HelpArrow arrow = Instantiate(obj_helpArrow);
            arrow.transform.parent = transform;
            arrow.SetOff();
            lifeZone.SetHelp(objCircle,arrow);
        }
    }

    //오브젝트 상태 변경 함수
    public void Push_Zone(LifeZone _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        zone_case.Add(_obj);
    }

    public LifeZone Pop_Zone()
    {
        // The pool never grows: once every zone is active this returns null, and callers must
        // handle that.
        for (int i = 0; i < zone_case.Count; i++)
        {
            if (!zone_case[i].gameObject.activeInHierarchy)
            {
                return zone_case[i];
            }
        }

        return null;
    }

    //오브젝트 상태 변경 함수
    public void Push_Circle(ObjActiveOff _obj)
    {
        _obj.gameObject.SetActive(false);
        // Circles go under circleCase, not under the pool, unlike zones and arrows.
        _obj.transform.SetParent(circleCase);
        circle_case.Add(_obj);
    }
}
