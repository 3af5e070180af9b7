/*
 * Shows a random tip from DataManager's tip data in the Text with the current language's font;
 * NextTip then steps through the tips in order.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tip : MonoBehaviour
{
    Text text = default;
    int tipIndex;

    void Start()
    {
        text = GetComponent<Text>();
        // Integer Random.Range excludes its upper bound, so the index stays below size.
        tipIndex = UnityEngine.Random.Range(0, DataManager._instence.tipData.size);
        text.text = DataManager._instence.tipData.tip_Message[tipIndex];
        LanguageManager._instence.GetFont(text);
    }
    public void NextTip()
    {
        tipIndex++;
        // After the last tip the index wraps back to the first.
        if(tipIndex >= DataManager._instence.tipData.size)
        {
            tipIndex = 0;
        }
        text.text = DataManager._instence.tipData.tip_Message[tipIndex];
    }
}
