using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fixed-size MiniBoss pool filled in Start, so Pop_Monster returns null before Start has run and
/// whenever every instance is active.
/// </summary>
public class MonsterPool : MonoBehaviour {
    private List<MiniBoss> miniboss_case;
    public MiniBoss obj_miniboss;
    public int miniboss_size;
    private void Awake()
    {
        miniboss_case = new List<MiniBoss>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
        Monster_Create();
    }

    //Object들을 생성 해서 List에 넣어준다.
    public void Monster_Create()
    {
        for (int i = 0; i < miniboss_size; i++)
        {
            Push_Monster(Instantiate(obj_miniboss));
        }
    }
    //Push 넘겨준 MiniBoss를 List에 넣어줌.
    //넣어 줄 때 비활성화 시켜줌.
    public void Push_Monster(MiniBoss _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        miniboss_case.Add(_obj);
    }

    //Pop : 매개변수 없이 List에서 비활성화 되어 있는 MiniBoss를 반환 함.
    //없으면 null을 반환.
    public MiniBoss Pop_Monster()
    {
                for (int i = 0; i < miniboss_case.Count; i++)
                {
                    if (!miniboss_case[i].gameObject.activeInHierarchy)
                    {
                        return miniboss_case[i];
                    }
                }
        return null;

    }

}
