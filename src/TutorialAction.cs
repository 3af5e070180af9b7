/*
 * Runs the tutorial as a chain of steps. Update calls the delegate in nextCallBack every frame;
 * each Chat_ method waits for its condition, sets the next tutorial index through
 * tutorial.SetTutorial, and points nextCallBack at the following step. Progress is driven by
 * currentPlayCount (set by other code through SetPlayCount or the public field), by a shared
 * waitTime timer, and by the state of the rescue target, the gold bar and the portal. The last
 * steps end the tutorial, record an achievement and fade to the next scene.
 */
using static CallBack;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialAction : SingletonOBJ<TutorialAction>
{
    public Tutorial tutorial;

    public TutorialPlay tutorialPlay;
    public Portal portal;
    public RescueManager rescueManager;
    public BigGoldBar bigGold;
    public FadeOut fade;

    public Player player;
    public Rea rea;
    

    public GameObject rescueWall;
    public PCInput pCInput;

    [SerializeField]
    private Transform[] attribute;
    [SerializeField]
    private Transform[] schanze;

    public int currentChatCount;
    public int currentPlayCount;
    public float waitTime;
    public float delay;
    bool firstStart;

    // 호출 함수를 위한 델리게이트
    CallBackVoid nextCallBack;

    void Awake()
    {
        // Registers this scene's attribute and schanze transforms in UnitManager's lists before
        // any Start runs.
        for(int i = 0; i < attribute.Length; i++)
        {
            Singleton<UnitManager>._instence.attributes.Add(attribute[i]);
        }

        for(int i = 0; i < schanze.Length; i++)
        {
            Singleton<UnitManager>._instence.schanzes.Add(schanze[i]);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        player.skilleDelay = 2f;
        // The chain always begins at Chat_1 on the first Update.
        nextCallBack = Chat_1;
        
    }

    // Update is called once per frame
    void Update()
    {
        // Only one step runs per frame; when a step changes nextCallBack, the change takes effect
        // on the next frame.
        nextCallBack();
    }

    public void SetPlayCount(int num)
    {
        currentPlayCount = num;
    }

    void Chat_1()
    {
        pCInput.SetPlayer(player);
        player.DamageCheck(-player.Data.maxHp, transform.position);
        player.playGame = true;
        pCInput.SetStop(false);
        currentChatCount = 0;
        currentPlayCount = 0;
        nextCallBack = Chat_2;
        // Chat_1 runs once: it resets both counters, enables input, sets index 0 on rea and moves
        // on to Chat_2.
        tutorial.SetTutorial(currentChatCount, rea.transform);
    }

    public void CheckHealPlayer(bool ing)
    {
        // Acts only while player.GetDie() is true: when ing is true it ends the current talk,
        // otherwise it sets index 1 on rea again.
        if (player.GetDie())
        {
            if (ing)
            {
                tutorial.TutoTalkEnd();
            }
            else if(!ing)
            {
                tutorial.SetTutorial(1, rea.transform);
            }
        }
    }

    void Chat_2()
    {
        player.Action().DIE().SetPlayerNeverDie();
        // Stays in Chat_2 until GetDie() turns false, then jumps both counters to 2, sets playGame
        // false and stops pCInput for the timed talks.
        if(!player.GetDie())
        {
            
            // 죽는것보단 회복을 하면 넘어가는걸로

            currentChatCount = 2;
            currentPlayCount = 2;
            nextCallBack = Chat_3;
            player.playGame = false;
            pCInput.SetStop(true);
        }
        
    }

    void Chat_3()
    {
        // waitTime is shared with Chat_8 and Chat_12; each resets it to 0 after every 2-second
        // tick, so each talk stays up for at least 2 seconds.
        waitTime += Time.deltaTime;
        if (waitTime > 2)
        {
            // Two ticks: the first sets index 3 on the player; the second sets index 4 on rea,
            // starts rea running and gives control back to the player.
            if (currentPlayCount == 2)
            {
                tutorial.TutoTalkEnd();
                currentChatCount = 3;
                currentPlayCount = 3;
                tutorial.SetTutorial(currentChatCount, player.transform);
            }
            else if (currentPlayCount == 3)
            {
                tutorial.TutoTalkEnd();
                currentChatCount = 4;
                currentPlayCount = 4;
                tutorial.SetTutorial(currentChatCount, rea.transform);
                rea.Ani.SetBool("Run", true);
                rea.moveOn = true;
                nextCallBack = Chat_4_Box;
                player.playGame = true;
                pCInput.SetStop(false);
            }
            waitTime = 0;
        }
    }

    void Chat_4_Box()
    {
        // Chat_4_Box through Chat_7 each wait for currentPlayCount to reach the next value, 5
        // through 8, and set indexes 5 through 8.
        if (currentPlayCount >= 5)
        {
            tutorial.TutoTalkEnd();
            currentChatCount = 5;
            tutorial.SetTutorial(currentChatCount, rea.transform);
            nextCallBack = Chat_5_Box;
        }
    }
    void Chat_5_Box()
    {
        if (currentPlayCount >= 6)
        {
            tutorial.TutoTalkEnd();
            currentChatCount = 6;
            tutorial.SetTutorial(currentChatCount, rea.transform);
            nextCallBack = Chat_6_Box;
        }
    }
    void Chat_6_Box()
    {
        if (currentPlayCount >= 7)
        {
            tutorial.TutoTalkEnd();
            currentChatCount = 7;
            tutorial.SetTutorial(currentChatCount, rea.transform);
            nextCallBack = Chat_7;
        }
    }

    void Chat_7()
    {
        if (currentPlayCount >= 8)
        {
            tutorial.TutoTalkEnd();
            currentChatCount = 8;
            tutorial.SetTutorial(currentChatCount, rea.transform);

            // Input stays stopped while Chat_8 plays its timed talks.
            player.playGame = false;
            pCInput.SetStop(true);
            nextCallBack = Chat_8;
        }
    }

    void Chat_8()
    {
        waitTime += Time.deltaTime;
        if (waitTime > 2)
        {
            // Every 2 seconds the index goes from 8 to 9, 10, 11 and 12; on the tick after 12, the
            // < 12 test fails and control returns to the player in Chat_9.
            if (currentPlayCount >= 8 && currentChatCount < 12)
            {
                tutorial.TutoTalkEnd();
                currentChatCount++;

                // Index 10 is anchored to the player, all the others to rea.
                if (currentChatCount != 10)
                {
                    tutorial.SetTutorial(currentChatCount, rea.transform);
                }
                else
                {
                    tutorial.SetTutorial(currentChatCount, player.transform);
                }
                
            }
            else
            {
                player.playGame = true;
                pCInput.SetStop(false);
                nextCallBack = Chat_9;
            }
            waitTime = 0;
        }
    }

    void Chat_9()
    {
        // A value of 9 advances to index 13 and Chat_10; 99 sets index 12 again and stays in
        // Chat_9. Both reset currentPlayCount to 8, so the next value reported is read fresh.
        if(currentPlayCount == 9)
        {
            tutorial.TutoTalkEnd();
            currentChatCount = 13;
            tutorial.SetTutorial(currentChatCount, rea.transform);

            currentPlayCount = 8;
            nextCallBack = Chat_10;
        }
        else if(currentPlayCount == 99)
        {
            tutorial.TutoTalkEnd();
            currentChatCount = 12;
            tutorial.SetTutorial(currentChatCount, rea.transform);

            currentPlayCount = 8;
        }
    }

    void Chat_10()
    {
        if(currentPlayCount >= 10)
        {
            tutorial.TutoTalkEnd();
            currentChatCount = 14;
            tutorial.SetTutorial(currentChatCount, rea.transform);
            nextCallBack = Chat_11;

            // Keeps Chat_11 from setting index 16 before the player has started helping.
            firstStart = true;
        }
    }

    void Chat_11()
    {
        // When the rescue target is deactivated, the portal and rescueWall are hidden and the step
        // moves on with currentPlayCount 12.
        if(!rescueManager.rescuePlayers[0].gameObject.activeSelf)
        {
            portal.gameObject.SetActive(false);
            rescueWall.gameObject.SetActive(false);
            currentPlayCount = 12;
            nextCallBack = Chat_12;
            tutorial.TutoTalkEnd();
        }

        //구해줌                        시작하자마자 넘어가는 문제 해결
        if (!rescueManager.rescuePlayers[0].GetHelping() && !firstStart)
        {
            // Reached only after helping has begun and then stopped, since firstStart is cleared
            // only in the helping branch below.
            tutorial.TutoTalkEnd();
            currentChatCount = 16;
            tutorial.SetTutorial(currentChatCount, rescueManager.rescuePlayers[0].transform);

        }
        else if(rescueManager.rescuePlayers[0].GetHelping() && tutorial.GetTutoOn())        // 첫번째 진입시     구한다음에도 진입
        {
            tutorial.TutoTalkEnd();
            if(firstStart)
            {
                firstStart = false;
            }
        }
    }

    void Chat_12()
    {
        if(currentPlayCount >= 12)
        {
            waitTime += Time.deltaTime;

            if(waitTime > 2)
            {
                // Each 2-second tick moves 16 to 17, anchored on UnitManager's first rescueMember,
                // and deactivates rescueManager; the next tick moves 17 to 18 and goes to Chat_13.
                if(currentChatCount == 16)
                {
                    tutorial.TutoTalkEnd();
                    currentChatCount = 17;
                    tutorial.SetTutorial(currentChatCount, Singleton<UnitManager>._instence.rescueMember[0].transform);

                    rescueManager.gameObject.SetActive(false);
                }
                else if(currentChatCount == 17)
                {
                    tutorial.TutoTalkEnd();
                    currentChatCount = 18;
                    tutorial.SetTutorial(currentChatCount, rea.transform);

                    nextCallBack = Chat_13;
                }
                waitTime = 0;
            }
        }
    }

    void Chat_13()
    {
        // Chat_13 and Chat_14 wait for currentPlayCount 13 and 14 and set indexes 19 and 20.
        if(currentPlayCount >= 13)
        {
            tutorial.TutoTalkEnd();
            currentChatCount = 19;
            tutorial.SetTutorial(currentChatCount, rea.transform);

            nextCallBack = Chat_14;
        }
    }

    void Chat_14()
    {
        if(currentPlayCount >= 14)
        {
            tutorial.TutoTalkEnd();
            currentChatCount = 20;
            tutorial.SetTutorial(currentChatCount, rea.transform);

            nextCallBack = Chat_15;

            firstStart = true;
        }
    }

    void Chat_15()
    {
        // The same firstStart guard as in Chat_11, here for bigGold: index 21 is set on rea only
        // after helping has started and then stopped.
        if(!bigGold.GetHelping() && !firstStart)
        {
            tutorial.TutoTalkEnd();
            currentChatCount = 21;
            tutorial.SetTutorial(currentChatCount, rea.transform);
        }
        else if(bigGold.GetHelping() && tutorial.GetTutoOn())
        {
            tutorial.TutoTalkEnd();
            if (firstStart)
            {
                firstStart = false;
            } 
        } 

        // Once bigGold is deactivated, index 22 is set and the portal hidden in Chat_11 is turned
        // back on.
        if(!bigGold.gameObject.activeSelf)
        {
            tutorial.TutoTalkEnd();
            currentChatCount = 22;
            tutorial.SetTutorial(currentChatCount, rea.transform);

            portal.gameObject.SetActive(true);
            nextCallBack = Chat_16;
        }
    }

    void Chat_16()
    {
        if(portal.GetClear())
        {
            tutorialPlay.EndTuto();

            nextCallBack = Chat_17;

            fade.waitTime = 0;

            // Marks entry 13 of the achievement list as met and saves it before the fade starts.
            Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[13].condition = 1;
            Singleton<AchieveMentManager>._instence.SaveAchieveMent();
            fade.ChangeFade();
        }
    }

    void Chat_17()
    {
        // Switches scene once the fade reports it is no longer on.
        if (!fade.GetOn())
            SingletonOBJ<SceneSystem>._instence.OverNextScene();

    }
}
