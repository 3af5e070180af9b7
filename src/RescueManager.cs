/*
 * Runs rescue missions: it holds the captives still waiting, detects players standing next to
 * them, and turns each finished rescue into a new ally through PlayersManager. The field on is a
 * small state: 0 idle, 1 searching, 2 one rescue in progress, -1 when no captives remain. OnRescue
 * starts the state at 1. Separately, every frame it counts how many active players stand near the
 * portal. Once escape is enabled and all of them are there, it clears the portal.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RescueManager : MonoBehaviour
{
    public List<RescuePlayer> rescuePlayers;
    /// <summary>
    /// Refers to UnitManager's shared players list, so units added there later, such as rescued
    /// allies, are seen here too.
    /// </summary>
    List<UnitBase> players;
    public RescuePool rescuePool;
    public BigGoldBar bigGold;
    public PlayersManager playersManager;

    public GameObject escape;

    /// <summary>
    /// 0 idle, 1 searching, 2 a captive is being freed, -1 all captives handled.
    /// </summary>
    private int on = 0;
    private float dis = 0.0f;

    private int rescueNum = 0;
    private int farCount;

    private NewCharaterBase player;

    public Text currentMember;
    public GameObject escape_Arrow;

    public Portal portal;

    private float resDis = 0.0f;

    private int getSize = 0;

    private bool escapeOn = false;

    private void Awake()
    {
        rescuePlayers = new List<RescuePlayer>();
        players = Singleton<UnitManager>._instence.players;
        on = 0;
    }

    void Update()
    {
        if(on > 0)
        {
            CheckRescueDis();
            if (rescuePlayers.Count == 0)
            {
                on = -1;
            }
        }

        // DisCheck runs every frame even before escape is enabled, because it also refreshes the
        // counter text and the arrow.
        if(DisCheck() && escapeOn)
        {
            portal.SetClear(true);
        }
    }

    public void CreateRescueSqud(int num, Vector3 randPositon, int level)
    {
        rescuePlayers.Add(rescuePool.CreateRescue(num, randPositon));
        rescuePlayers[rescuePlayers.Count - 1].SetLevel(level);
    }
    public void CreateRescueGoldBar(int num, Vector3 randPositon)
    {
        rescuePool.CreateGoldbar(num, randPositon);
    }

    /// <summary>
    /// Only the horizontal gap is measured; height is ignored.
    /// </summary>
    public float GoldBarDis(Vector3 pt)
    {
        return Mathf.Abs(bigGold.transform.position.x - pt.x);
    }
    /// <summary>
    /// Returns the x-distance to the first captive within 2.0 units of pt. If none is that close,
    /// the value from the last match is returned (0 before any match).
    /// </summary>
    public float RescueDis(Vector3 pt)
    {
        for(int num = 0; num < rescuePlayers.Count; num++)
        {
            if(Mathf.Abs(rescuePlayers[num].transform.position.x - pt.x) <= 2.0f)
            {
                resDis = Mathf.Abs(rescuePlayers[num].transform.position.x - pt.x);
                break;
            }
        }
        return resDis;
    }

    public void OnRescue()
    {
        on = 1;
    }

    private void CheckRescueDis()
    {
        if(on == 1)
        {
            // The first player within 0.2 units of a captive starts the rescue. break only leaves
            // the inner loop, so the on == 1 check keeps later pairs from starting a second one.
            for (int num = 0; num < players.Count; num++)
            {
                for (int num2 = 0; num2 < rescuePlayers.Count; num2++)
                {
                    dis = Vector2.Distance(players[num].transform.position, rescuePlayers[num2].transform.position);

                    if (dis <= 0.2f)
                    {
                        if(on == 1)
                        {
                            player = players[num].GetComponent<NewCharaterBase>();
                            rescueNum = num2;
                            rescuePlayers[rescueNum].OnHelping();
                            on = 2;
                            break;
                        }
                    }

                }
            }
        }else if (on == 2)
        {
            farCount = 0;
            // The rescue is called off only when every player is more than 0.2 units from the
            // captive.
            for (int num = 0; num < players.Count; num++)
            {
                dis = Vector2.Distance(players[num].transform.position, rescuePlayers[rescueNum].transform.position);
                if(dis > 0.2f)
                {
                    farCount++;
                }
            }

            if(farCount == players.Count)
            {
                rescuePlayers[rescueNum].OffHelping();
                on = 1;
            }

            // RescuePlayer deactivates itself when its timer completes; that is the signal that
            // the rescue is done.
            if (!rescuePlayers[rescueNum].gameObject.activeInHierarchy)
            {
                if(!portal.gameObject.activeInHierarchy)
                {
                    portal.gameObject.SetActive(true);
                }
                escape.SetActive(true);
                getSize += 1;
                // The captive's type, position and level become a new ally before the entry is
                // removed from the list.
                playersManager.CreateMercenary(rescuePlayers[rescueNum].GetSqudType(), rescuePlayers[rescueNum].transform.position, rescuePlayers[rescueNum].GetLevel());
                rescuePlayers.RemoveAt(rescueNum);
                on = 1;

                escapeOn = true;
            }
        }
    }

    

    public int GetSize()
    {
        return getSize;
    }

    public void SetEscapeOn()
    {
        escape.SetActive(true);
        escapeOn = true;
    }

    public bool GetEscapeOn()
    {
        return escapeOn;
    }

    /// <summary>
    /// Passes when every active player is within 1.5 units of the portal on x. With no active
    /// players, both counts are 0, so it also passes.
    /// </summary>
    private bool DisCheck()
    {
        bool pass = false;
        int nearCount = 0;
        int actIn = 0;
        for(int num = 0; num < players.Count; num++)
        {
            if(players[num].gameObject.activeInHierarchy)
            {
                actIn++;
                if(Mathf.Abs(portal.transform.position.x - players[num].transform.position.x) < 1.5f)
                {
                    nearCount++;
                }
            }
            
        }
        currentMember.text = nearCount.ToString() + "/" + actIn.ToString();
        if(actIn == nearCount)
        {
            pass = true;
        }

        // The arrow shows only while no player is near the portal.
        if(nearCount == 0 && !escape_Arrow.activeSelf)
        {
            escape_Arrow.SetActive(true);
        }else if(nearCount != 0 && escape_Arrow.activeSelf)
        {
            escape_Arrow.SetActive(false);
        }

        return pass;
    }
}
