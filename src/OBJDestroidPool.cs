using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of splinter pieces; objImage is indexed by the prop's num plus 0–3, so each prop type needs
/// four consecutive sprites.
/// </summary>
public class OBJDestroidPool : MonoBehaviour {
    public OBJSplinter obj;
    public Sprite[] objImage;


    private List<OBJSplinter> oBJSplinters_Case;
    public int obj_Size;

    private void Awake()
    {
        oBJSplinters_Case = new List<OBJSplinter>();
    }

    // Start is called before the first frame update
    void Start()
    {

        OBJSplinter_Create();
    }

    //Object들을 생성 해서 List에 넣어준다.
    public void OBJSplinter_Create()
    {
        for (int i = 0; i < obj_Size; i++)
        {
            OBJSplinter new_objSplinter = Instantiate(obj);
            Push_OBJSplinter(new_objSplinter);
        }
    }
    //Push 넘겨준 OBJSplinter를 List에 넣어줌.
    //넣어 줄 때 비활성화 시켜줌.
    public void Push_OBJSplinter(OBJSplinter _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.parent = transform;
        oBJSplinters_Case.Add(_obj);
    }

    //Pop : List에서 비활성화 되어 있는 OBJSplinter를 위치시켜 반환 함.
    //없으면 null을 반환.
    public OBJSplinter Pop_OBJSplinter(int num, Vector3 pt, Vector3 rt, Vector3 dir)
    {
        for (int i = 0; i < oBJSplinters_Case.Count; i++)
        {
            if (!oBJSplinters_Case[i].gameObject.activeInHierarchy)
            {
                OBJSplinter splinter = oBJSplinters_Case[i];
                splinter.SetPosition(GetSprite(num), pt, rt, dir);
                return splinter;
            }
        }

        return null;

    }

    private Sprite GetSprite(int num)
    {
        return objImage[num];
    }

    /// <summary>
    /// Grows the pool by one: the new piece is pushed first, then positioned and shown.
    /// </summary>
    public OBJSplinter Pop_CreateOBJSplinter(int num, Vector3 pt, Vector3 rt, Vector3 dir)
    {
        OBJSplinter splinter = Instantiate(obj);
        Push_OBJSplinter(splinter);
        splinter.SetPosition(GetSprite(num), pt, rt, dir);
        return splinter;

    }
}
