using UnityEngine;
using UnityEngine.UI;

public class Tip : MonoBehaviour
{
    Text text = default;
    int num;

    void Start()
    {
        text = GetComponent<Text>();
        // Integer Random.Range excludes the maximum, so the start index falls in 0 to size minus
        // one.
        num = UnityEngine.Random.Range(0, DataManager._instence.tipData.size);
        text.text = DataManager._instence.tipData.tip_Message[num];
        LanguageManager._instence.GetFont(text);
    }
    public void NextTip()
    {
        num++;
        // Wraps to the first tip after the last.
        if(num >= DataManager._instence.tipData.size)
        {
            num = 0;
        }
        text.text = DataManager._instence.tipData.tip_Message[num];
    }
}
