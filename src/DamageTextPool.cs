/*
 * Keeps a fixed pool of 50 inactive Text copies under this object and uses them to show rounded
 * damage numbers at a jittered point. ShowDamage takes the first inactive text, colors it by sign
 * and flag, and activates it. A text becomes free again only when it is deactivated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DamageTextPool : SingletonOBJ<DamageTextPool>
{
    [SerializeField]
    private Text obj_text;
    private List<Text> text_case;
    private Color textColor;

    private void Awake()
    {
        text_case = new List<Text>();
    }
    void Start ()
    {
        DamageText_Create();
    }

    public void DamageText_Create()
    {
        for (int i = 0; i < 50; ++i)
        {
            Text damage_text = Instantiate(obj_text);
            Push_DamageText(damage_text);
        }
    }

    public void Push_DamageText(Text _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.SetParent(this.transform);
        text_case.Add(_obj);
    }

    public Text Pop_DamageText()
    {
        // Returns null once all 50 texts are active. The pool never grows, so that number is
        // simply not shown.
        for (int i = 0; i < text_case.Count; ++i)
            if (!text_case[i].gameObject.activeInHierarchy)
                return text_case[i];
        return null;
    }

    public void ShowDamage(float d, Vector3 pt)
    {
        Text text = Pop_DamageText();
        if (text == null) return;
        // A d of zero matches neither branch, so the text keeps whatever color textColor held from
        // the previous call.
        if (d > 0)
        {
            textColor.r = 0.4f;
            textColor.g = 1f;
            textColor.b = 0f;
            textColor.a = 1;
        }
        else if(d < 0)
        {
            textColor.r = 1;
            textColor.g = 25f / 255;
            textColor.b = 92f / 255;
            textColor.a = 1;
        }
        text.color = textColor;
        text.text = Mathf.Round(d).ToString();
        // Up to ±0.03 units of jitter spreads out numbers that land on the same point. z is left
        // unchanged.
        pt.Set(pt.x + Random.Range(-0.03f, 0.03f), pt.y + Random.Range(-0.03f, 0.03f), pt.z);
        text.transform.position = pt;
        text.gameObject.SetActive(true);
    }

    public void ShowDamage(float d, Vector3 pt, bool notDamage)
    {
        Text text = Pop_DamageText();
        if (text == null) return;
        // notDamage forces the red-pink color whatever the sign. Otherwise negative values are
        // gray and positive values green.
        if (!notDamage)
        {
            if (d < 0)
            {
                textColor.r = 0.5019608f;
                textColor.g = 0.5019608f;
                textColor.b = 0.5019608f;
                textColor.a = 1f;
            }
            else if (d > 0)
            {
                textColor.r = 0.4f;
                textColor.g = 1f;
                textColor.b = 0f;
                textColor.a = 1;
            }
        }
        else
        {
            textColor.r = 1;
            textColor.g = 25f / 255;
            textColor.b = 92f / 255;
            textColor.a = 1;
        }
        text.color = textColor;
        text.text = Mathf.Round(d).ToString();
        pt.Set(pt.x + Random.Range(-0.03f, 0.03f), pt.y + Random.Range(-0.03f, 0.03f), pt.z);
        text.transform.position = pt;
        text.gameObject.SetActive(true);
    }
}
