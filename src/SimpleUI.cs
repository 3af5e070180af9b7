using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of a button-driven screen: every Button and Toggle under this object calls ButtonFuntion or
/// ToggleFuntion with its own name and tag.
/// </summary>
public class SimpleUI : MonoBehaviour
{
    protected List<Button> btns = new List<Button>();

    protected virtual void Start()
    {
        foreach (Button btn in GetComponentsInChildren<Button>(true))
        {
            btns.Add(btn);
            btn.onClick.AddListener(() => ButtonFuntion(btn.name, btn.tag));
        }

        foreach (Toggle toggle in GetComponentsInChildren<Toggle>(true))
        {
            toggle.onValueChanged.AddListener(ison => ToggleFuntion(toggle.name, toggle.tag, ison));
        }
    }

    protected virtual void ButtonFuntion(string btnname, string tagname)
    {
    }

    protected virtual void ToggleFuntion(string togglename, string tagname, bool ison)
    {
    }
}
