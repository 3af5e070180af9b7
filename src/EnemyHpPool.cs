/*
 * Pre-builds one hidden copy of obj_enemy for each child of e, parents the copies under this
 * object and keeps them in a list. Awake reads the child count, so it has to run before Start
 * creates the copies.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyHpPool : MonoBehaviour
{   
    List<Image> enemy_case;

    public int obj_size;

    public Image obj_enemy;

    void Awake()
    {
        enemy_case = new List<Image>();

        obj_size = e.transform.childCount;
    }

    void Start()
    {
        Enemy_Create();
    }

    // 인디케이터 생성
    public void Enemy_Create()
    {
        for (int i = 0; i < obj_size; i++)
        {
            Push_Enemy(Instantiate(obj_enemy));
        }
    }

    // 인디케이터 배열에 넣는 메소드
    public void Push_Enemy(Image _obj)
    {
        _obj.gameObject.SetActive(false);

        _obj.transform.SetParent(transform);

        enemy_case.Add(_obj);
    }

    public GameObject e;
}
