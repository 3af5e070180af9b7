/*
 * Gold pickup that pays out while the player stands inside its trigger. A fill bar advances over
 * rescueTime seconds. Each full bar grants 100 gold, adds 100 to achievement entry 15 (saved and
 * sent as leaderboard 0's score), opens the rescue portal on the first payout and consumes the
 * first queued gold-bar object. SetHelpCircle must run before Start or any trigger, since it
 * supplies the bar and text they use, and SetColSize supplies rescueTime. When the queue empties,
 * the circle and this object are disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BigGoldBar : MonoBehaviour
{
    BoxCollider2D boxCollider2D;
    Image helpCircle;
    Image helpbar;
    public float time;
    bool helping;
    /// <summary>
    /// Number of Player-layer colliders currently inside; progress resets only when this falls back
    /// to 0.
    /// </summary>
    float count;
    float rescueTime;

    public List<Transform> goldBar;
    Text rescueText;
    public RescueManager rescueManager;
    int size;
    int getSize;

    Vector3 currentPosition;

    private void Start()
    {
        Singleton<LanguageManager>._instence.GetFont(rescueText);
    }

    private void Update()
    {
        if (helping)
        {
            // The fill shown lags time by one frame. With rescueTime 3 and 0.02 s frames, time
            // grows about 0.0067 per frame, so a payout comes after roughly 150 frames.
            helpbar.fillAmount = time;
            time += Time.deltaTime / rescueTime;

            if (time > 1)
            {
                time = 0f;
                GetGold();
            }
        }
    }

    public void SetSize(int _num)
    {
        size = _num;
    }
    public int GetAllSize()
    {
        return size;
    }
    void GetGold()
    {
        Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[15].condition += 100;
        Singleton<AchieveMentManager>._instence.SaveAchieveMent();

        Singleton<GameInfo>._instence.gold += 100;

        Singleton<SteamData>._instence.steamLeaderBoards[0].UpdateScore(Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[15].condition);

        if(!rescueManager.GetEscapeOn())
        {
            rescueManager.SetEscapeOn();
            rescueManager.portal.gameObject.SetActive(true);
        }

        getSize++;

        helpbar.fillAmount = 0f;
        goldBar[0].gameObject.SetActive(false);
        goldBar.RemoveAt(0);
        // Shows collected over total, where total is the value given to SetSize, e.g. (2/5).
        rescueText.text = "..." + Singleton<LanguageManager>._instence.GetLocalizedValue("Reclaiming")+ "(" + GetSize().ToString() + "/" + size.ToString() + ")...";
        if(goldBar.Count == 0)
        {            
            helpCircle.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    }
    public bool GetHelping()
    {
        return helping;
    }
    public int GetSize()
    {
        return getSize;
    }
    public void SetHelpCircle(Image circle)
    {
        // Creates the queue only if none exists, so any entries already present are kept.
        if(goldBar == null)
        {
            goldBar = new List<Transform>();
        }
        helpCircle = circle;
        helpbar = helpCircle.transform.GetChild(1).GetComponent<Image>();
        rescueText = helpbar.transform.GetChild(0).GetComponent<Text>();
        helpCircle.transform.position = transform.position;
    }
    public void SetGold(Transform _goldBar)
    {
        goldBar.Add(_goldBar);
    }

    /// <summary>
    /// The size parameter scales the collider and leaves the size field untouched. Both the offset
    /// shift and the scaling build on the current values, so repeated calls compound.
    /// </summary>
    public void SetColSize(float offSet, float size, Vector3 randPosition)
    {       
        boxCollider2D = GetComponent<BoxCollider2D>();
        boxCollider2D.offset += new Vector2(0f, -0.055f) * offSet;
        boxCollider2D.size *= size;

        transform.position = randPosition;
        gameObject.SetActive(true);

        rescueTime = 3f;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            rescueText.text = "..." + Singleton<LanguageManager>._instence.GetLocalizedValue("Reclaiming") + "(" + GetSize().ToString() + "/" + size.ToString() + ")...";
            helping = true;

            count++;

            currentPosition = transform.position;
            currentPosition.y += 0.35f;
            helpCircle.transform.position = currentPosition;

            if (!helpCircle.gameObject.activeInHierarchy)
            {
                helpCircle.gameObject.SetActive(true);
            }
        }

    }

    /// <summary>
    /// Restores helping for a Player-layer collider that is still inside, without changing count or
    /// the text.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (helping == false)
        {
            if (collision.gameObject.layer == LayerMask.NameToLayer("Player"))
            {
                helping = true;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            count--;
            if(count == 0)
            {
                rescueText.text = "..." + Singleton<LanguageManager>._instence.GetLocalizedValue("Cancel")+ "...";
                time = 0f;
                helpbar.fillAmount = 0f;
                helping = false;

                if (helpCircle.gameObject.activeInHierarchy)
                {
                    helpCircle.gameObject.SetActive(false);
                }
            }
        }
    }
}
