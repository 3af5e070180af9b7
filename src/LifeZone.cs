/*
 * Runs the rescue of a downed character. SetHelp is called once by the pool to wire the circle,
 * bar and text, and SetObj is called for each use to place the zone, reset the timer and read
 * reviveTime from the character. Each frame the zone and circle follow the character. While its
 * healing flag is set, time accumulates and fills the bar, and once time passes reviveTime the
 * character is revived, a thanks text is shown and the zone switches off. Trigger callbacks count
 * the other Player-layer colliders inside the zone and clear the flag when none remain.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeZone : MonoBehaviour
{
    public NewCharaterBase playerChar;
    ObjActiveOff helpCircle;
    public float time;

    public float reviveTime;
    Vector3 currentPosition;

    int count;

    Image helpbar;
    Text rescueText;

    HelpArrow helpArrow;

    NewCharaterBase player;

    /// <summary>
    /// Random.Range(0, 3) on ints excludes 3, so each of the three entries can be picked.
    /// </summary>
    string[] recoverySoundNames = new string[3] { "_cover", "_boast", "_go" };
    public void SetHelp(ObjActiveOff circle, HelpArrow _helpArrow)
    {
        helpArrow = _helpArrow;
        helpCircle = circle;
        // This expects the circle's second child to hold the bar Image and the bar's first child
        // to hold the Text.
        helpbar = helpCircle.transform.GetChild(1).GetComponent<Image>();
        rescueText = helpbar.transform.GetChild(0).GetComponent<Text>();
        helpCircle.transform.position = transform.position;
        helpCircle.gameObject.SetActive(false);
    }

    public void SetObj(NewCharaterBase _playerChar, Vector3 pt)
    {
        count = 0;
        time = 0;
        transform.position = pt;
        playerChar = _playerChar;
        reviveTime = playerChar.GetReviveTime();

        // The circle sits 0.5 above the zone's point, matching the offset Update keeps.
        pt.y += 0.5f;
        helpbar.fillAmount = 0;
        helpCircle.transform.position = pt;
        Singleton<LanguageManager>._instence.GetFont(rescueText);
        rescueText.text = "..."+ Singleton<LanguageManager>._instence.GetLocalizedValue("Heal") + "...";
        helpCircle.enabled = false;
        helpArrow.SetPosition(_playerChar.transform);
    }

    void Update()
    {
        currentPosition = playerChar.transform.position;
        transform.position = currentPosition;
        currentPosition.y += 0.5f;
        helpCircle.transform.position = currentPosition;

        //살리기...
        if (playerChar.GetHealingLife())
        {
            // The fill is taken before time advances, so with reviveTime 3 a frame starting at
            // time 1.5 shows a half-full bar.
            helpbar.fillAmount = time / reviveTime;
            time += Time.deltaTime;

            if(time > reviveTime)
            {
                time = 0;
                playerChar.Revive();
                helpbar.fillAmount = 0;

                //고마워...
                rescueText.text = "..." + Singleton<LanguageManager>._instence.GetLocalizedValue("Thanks") + "...";
                helpCircle.enabled = true;
                helpArrow.SetOff();

                // player is only set by a collider tagged "Player", so rescues by other
                // Player-layer objects play no voice.
                if(player != null)
                {
                    player.CommanderVoiceSound(recoverySoundNames[Random.Range(0, 3)]);
                }

                // Deactivating the zone is what makes Pool_Zone treat it as free again.
                gameObject.SetActive(false);
            }
        }

        //플레이어가 사라졋다면...
        if (!playerChar.gameObject.activeInHierarchy)
        {
            count = 0;
            playerChar.SetHealingLife(false);
            time = 0;
            gameObject.SetActive(false);
            helpbar.fillAmount = 0;
            helpCircle.gameObject.SetActive(false);
            helpArrow.SetOff();
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player") && collision.gameObject != playerChar.gameObject)
        {
            helpCircle.gameObject.SetActive(true);
            playerChar.SetHealingLife(true);
            // count tracks the helpers inside the zone: two entering gives 2, and healing stops
            // only after both have left.
            count++;
            if (collision.gameObject.tag == "Player")
            {
                player = collision.GetComponent<NewCharaterBase>();
            }
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        // If the flag was cleared while a helper is still inside, it is raised again here.
        if (!playerChar.GetHealingLife() && collision.gameObject.layer == LayerMask.NameToLayer("Player") && collision.gameObject != playerChar.gameObject)
        {
            playerChar.SetHealingLife(true);
            helpCircle.gameObject.SetActive(true);
        }
    }

    //충돌끝
    void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.gameObject.layer == LayerMask.NameToLayer("Player") && collision.gameObject != playerChar.gameObject)
        {
            count--;
            if (count == 0)
            {
                playerChar.SetHealingLife(false);
                time = 0;
                helpbar.fillAmount = 0;
                // The circle is hidden only while the character is still dead; otherwise it is
                // left as it is.
                if (playerChar.GetDie())
                {
                    helpCircle.gameObject.SetActive(false);
                }
            }
            

            if(collision.gameObject.tag == "Player")
            {
                player = null;
            }
        }
    }
}
