/*
 * Shows rows of small unit icons in a panel that slides left as icons are added. Awake makes ten
 * icon slots under contents. TogetherUnit fills the first count slots at once, while ShowSqudUnit
 * fills the next slot on each call and counts up in squdCount. Sprites come from unitImages at
 * index type or num plus kind.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnitZip : MonoBehaviour
{
    public Sprite[] unitImages;

    public List<Image> targetImages;

    public Transform smallMonsters;

    public Transform contents;

    public Image small;
    Vector3 currentPosition;

    RectTransform rect;

    private void Awake()
    {
        targetImages = new List<Image>();
        smallMonsters = transform.GetChild(1);
        contents = smallMonsters.GetChild(0);
        rect = contents.GetComponent<RectTransform>();
        currentPosition = rect.anchoredPosition;

        for (int i = 0; i < 10; i++)
        {
            Image _newIamge = Instantiate(small, contents);
            // Takes the i-th child of contents, which is the copy just made as long as contents
            // starts with no children.
            targetImages.Add(contents.GetChild(i).GetComponent<Image>());
            _newIamge.gameObject.SetActive(false);
        }
    }

    public void TogetherUnit(int[] num, int count, int kind)
    {
        smallMonsters.gameObject.SetActive(true);
        for (int i = 0; i < count; i++)
        {
            targetImages[i].sprite = unitImages[num[i] + kind];
            targetImages[i].SetNativeSize();
            targetImages[i].gameObject.SetActive(true);
            // Overwrites x on each pass, so only the last value stays; for example, count 4 ends
            // at x -150, with y kept from the start.
            currentPosition.x = i * -50;
            rect.anchoredPosition = currentPosition;
        }

    }

    int squdCount;
    public void ShowSqudUnit(int type, int kind, int level)
    {
        targetImages[squdCount].transform.GetChild(0).GetChild(1).GetComponent<Text>().text = level.ToString();

        targetImages[squdCount].sprite = unitImages[type + kind];
        targetImages[squdCount].SetNativeSize();
        targetImages[squdCount].gameObject.SetActive(true);

        squdCount++;
    }

    /// <summary>
    /// Needs squdCount below 10, and an icon laid out with level text, name text, fill bar, damage
    /// text and two optional children as children 0 to 5.
    /// </summary>
    public void ShowSqudUnit(int type, string _name, int kind, int level, float damage, float maxDamage,bool _on, string lv = "")
    {
        Singleton<LanguageManager>._instence.GetFont(targetImages[squdCount].transform.GetChild(0).GetChild(1).GetComponent<Text>());
        targetImages[squdCount].transform.GetChild(0).GetChild(1).GetComponent<Text>().text = level.ToString() + "<color=#fcf050>" + lv + "</color>";

        Singleton<LanguageManager>._instence.GetFont(targetImages[squdCount].transform.GetChild(1).GetChild(0).GetComponent<Text>());
        targetImages[squdCount].transform.GetChild(1).GetChild(0).GetComponent<Text>().text = _name;

        // Bar fill is damage over maxDamage; for example, 30/120 gives 0.25. A maxDamage of 0
        // gives infinity or NaN instead of an exception.
        targetImages[squdCount].transform.GetChild(2).GetComponent<Image>().fillAmount = damage / maxDamage;
        Singleton<LanguageManager>._instence.GetFont(targetImages[squdCount].transform.GetChild(3).GetComponent<Text>());
        // The cast truncates, so 37.8 shows as 37.
        targetImages[squdCount].transform.GetChild(3).GetComponent<Text>().text = ((int)damage).ToString();
        targetImages[squdCount].sprite = unitImages[type + kind];
        if (_on)
        {
            // Shows child 5 for kind 12, or otherwise child 4 when an lv suffix is given; neither
            // is shown when _on is false.
            if (kind == 12)
                targetImages[squdCount].transform.GetChild(5).gameObject.SetActive(true);
            else if(lv != "")
                targetImages[squdCount].transform.GetChild(4).gameObject.SetActive(true);

        }
        targetImages[squdCount].SetNativeSize();
        targetImages[squdCount].gameObject.SetActive(true);

        squdCount++;
    }

    public void OnShowReward()
    {
        smallMonsters.gameObject.SetActive(true);
    }


    public void ImageOff()
    {
        // Starts at 1, so the first slot keeps its state and is hidden only with the container.
        for (int i = 1; i < targetImages.Count; i++)
        {
            targetImages[i].gameObject.SetActive(false);


        }
        smallMonsters.gameObject.SetActive(false);
    }

}
