/*
 * On Start, fills the attached Text with the localized string for key and applies the current
 * language's font.
 */
using UnityEngine;
using UnityEngine.UI;

public class LauguageText : MonoBehaviour
{
    public string key;

    private void Start()
    {
        Text txt = GetComponent<Text>();
        txt.text = Singleton<LanguageManager>._instence.GetLocalizedValue(key);
        Singleton<LanguageManager>._instence.GetFont(txt);
    }
}
