/*
 * Shows a browsable catalogue of enemy portraits with a name and details, revealing an entry only
 * when the saved user data marks it unlocked. Awake caches the portrait Image and fills enemysInfo
 * with -1 for all 22 slots. Start then writes 1 at each unlocked enemy index and at each unlocked
 * boss index shifted by 6, and draws the first page. NextButton moves a wrapping cursor and calls
 * SetEnemyInfo, which paints the portrait and title and then hands off to HumanEnemyInfo for the
 * first six pages or to BossInfo for the rest. Those two methods swap which of showInfo[2] and
 * showInfo[3] is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyBook : MonoBehaviour
{
    public Sprite[] enemysImage;

    Image currentEnemyImage;
    int currentImageNumber;
    UnitData unitData;

    public Text[] showInfo;

    public int[] enemysInfo;

    private void Awake()
    {
        currentEnemyImage = transform.GetChild(1).GetChild(0).GetComponent<Image>();
        // -1 marks a locked entry; only the value 1 is ever treated as unlocked. The length of 22
        // bounds every index that Start may write.
        enemysInfo = new int[22] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1};
        unitData = new UnitData();
    }

    private void Start()
    {
        for(int i= 0; i<Singleton<UserData>._instence.customerData.unlockEnemy.Count; i++)
        {
           enemysInfo[Singleton<UserData>._instence.customerData.unlockEnemy[i]] = 1;
        }
        for (int i = 0; i < Singleton<UserData>._instence.customerData.unlockBoss.Count; i++)
        {
          // Boss ids are offset by 6, so boss 0 lands in slot 6, directly after the six regular
          // enemies in slots 0 to 5.
          enemysInfo[Singleton<UserData>._instence.customerData.unlockBoss[i] + 6] = 1;
        }
        // A step of 0 redraws the current page, which is index 0 at start, without moving the
        // cursor.
        NextButton(0);
        Singleton<LanguageManager>._instence.GetFont(showInfo[0]);
        Singleton<LanguageManager>._instence.GetFont(showInfo[1]);
        Singleton<LanguageManager>._instence.GetFont(showInfo[2]);
        Singleton<LanguageManager>._instence.GetFont(showInfo[3]);
    }

    /// <summary>
    /// Adds num to the cursor and wraps it at both ends. With 10 sprites, pressing -1 on page 0
    /// gives -1, which becomes 9; pressing +1 on page 9 gives 10, which becomes 0.
    /// </summary>
    public void NextButton(int num)
    {
        currentImageNumber += num;

        if(currentImageNumber < 0)
        {
            currentImageNumber = enemysImage.Length - 1;
        }else if( currentImageNumber > enemysImage.Length - 1)
        {
            currentImageNumber = 0;
        }

        SetEnemyInfo();
    }

    public void OnEnemyBook(bool on)
    {
        gameObject.SetActive(on);
    }

    void SetEnemyInfo()
    {
        currentEnemyImage.sprite = enemysImage[currentImageNumber];
        // The page label is 1-based, so index 0 shows "File no.1".
        showInfo[0].text ="File no." + (currentImageNumber + 1).ToString();

        // A locked entry shows its portrait as a black silhouette and hides its name behind
        // "????".
        if(enemysInfo[currentImageNumber] == 1)
        {
            currentEnemyImage.color = Color.white;
            showInfo[1].text = EnemyName(currentImageNumber);
        }
        else
        {
            currentEnemyImage.color = Color.black;
            showInfo[1].text = "????";
        }

        // Indexes 0 to 5 use the multi-line stat panel; every later index uses the single boss
        // description text.
        if (currentImageNumber < 6)
        {
            HumanEnemyInfo();
        }
        else
        {
            BossInfo();
        }
    }

    void HumanEnemyInfo()
    {
        if(enemysInfo[currentImageNumber] == 1)
        {
            // Makes the stat text showInfo[2] visible and hides the description showInfo[3]. The
            // swap only happens when the description is currently showing.
            if(showInfo[3].gameObject.activeSelf)
            {
                showInfo[2].gameObject.SetActive(true);
                showInfo[3].gameObject.SetActive(false);
            }

            // Stats are read from DataManager.unitDatas at an offset of 12, so page 0 reads entry
            // 12.
            unitData = Singleton<DataManager>._instence.unitDatas[currentImageNumber + 12];
            // Builds seven lines: job, hp, weapon, damage range, move speed, jump power and trait.
            // The job and trait keys use skilleType mod 6 plus 1, so a skilleType of 8 reads
            // "Jop3" and "Skilles3". The int casts truncate the float stats.
            showInfo[2].text = Singleton<LanguageManager>._instence.GetLocalizedValue("Jop" + ((unitData.skilleType % 6) + 1).ToString()) + System.Environment.NewLine + // 직업
            ((int)unitData.maxHp).ToString() + System.Environment.NewLine +// 체력
            Singleton<LanguageManager>._instence.GetLocalizedValue("Gun" + unitData.gunType.ToString()) + System.Environment.NewLine +// 무기
            ((int)unitData.minDamage).ToString() + "-" + ((int)unitData.maxDamage).ToString()+ System.Environment.NewLine +//총 데미지
            ((int)unitData.moveSpeed).ToString()+ System.Environment.NewLine+//이동속도
            ((int)unitData.jumpPower).ToString() + System.Environment.NewLine +//점프력
            Singleton<LanguageManager>._instence.GetLocalizedValue("Skilles"+((unitData.skilleType % 6) + 1).ToString());//특성  
        }
        else
        {
            if (!showInfo[3].gameObject.activeSelf)
            {
                showInfo[2].gameObject.SetActive(false);
                showInfo[3].gameObject.SetActive(true);
            }

            showInfo[3].text = "????";
        }

    }

    void BossInfo()
    {
        if (showInfo[2].gameObject.activeSelf)
        {
            showInfo[3].gameObject.SetActive(true);
            showInfo[2].gameObject.SetActive(false);
        }

        if(enemysInfo[currentImageNumber] == 1)
        {
            // Boss description keys are numbered from 1, so page 6 reads "BossInfo1".
            showInfo[3].text = Singleton<LanguageManager>._instence.GetLocalizedValue("BossInfo" + (currentImageNumber - 5).ToString());
        }
        else
        {
            showInfo[3].text = "????";
        }
    }

    /// <summary>
    /// Maps a page index to a localization key for the entry's name. Any index not listed here,
    /// meaning anything above 17, returns null.
    /// </summary>
    string EnemyName(int num)
    {

        string enemyName = null;
        if(num == 0)
        {
            enemyName = Singleton<LanguageManager>._instence.GetLocalizedValue("Tony");
        }
        else if(num == 1)
        {
            enemyName = Singleton<LanguageManager>._instence.GetLocalizedValue("Emily");
        }
        else if (num == 2)
        {
            enemyName = Singleton<LanguageManager>._instence.GetLocalizedValue("Jin");
        }
        else if (num == 3)
        {
            enemyName = Singleton<LanguageManager>._instence.GetLocalizedValue("Teona");
        }
        else if (num == 4)
        {
            enemyName = Singleton<LanguageManager>._instence.GetLocalizedValue("Kaz");
        }
        else if (num == 5)
        {
            enemyName = Singleton<LanguageManager>._instence.GetLocalizedValue("Alice");
        }
        else if (num == 6)
        {
            enemyName = Singleton<LanguageManager>._instence.GetLocalizedValue("Mole");
        }
        else if (num == 7)
        {
            enemyName = Singleton<LanguageManager>._instence.GetLocalizedValue("Chick");
        }
        else if (num == 8)
        {
            enemyName = Singleton<LanguageManager>._instence.GetLocalizedValue("Sheep");
        }
        else if (num == 9)
        {
            enemyName = Singleton<LanguageManager>._instence.GetLocalizedValue("Hedgehog");
        }
        else if (num == 10)
        {
            enemyName = Singleton<LanguageManager>._instence.GetLocalizedValue("Shark");
        }
        else if (num == 11)
        {
            enemyName = Singleton<LanguageManager>._instence.GetLocalizedValue("Husky");
        }
        else if (num == 12)
        {
            enemyName = Singleton<LanguageManager>._instence.GetLocalizedValue("Diestrammena");
        }else if(num == 13)
        {
            enemyName = Singleton<LanguageManager>._instence.GetLocalizedValue("Little Rabbit");
        }else if(num == 14)
        {
            enemyName = Singleton<LanguageManager>._instence.GetLocalizedValue("Starfish");
        }else if(num == 15)
        {
            enemyName = Singleton<LanguageManager>._instence.GetLocalizedValue("Mantis");
        }
        else if (num == 16)
        {
            enemyName = Singleton<LanguageManager>._instence.GetLocalizedValue("Armadillo");
        }
        else if (num == 17)
        {
            enemyName = Singleton<LanguageManager>._instence.GetLocalizedValue("HermitCrab");
        }

        return enemyName;
    }
}
