/*
 * Runs a mercenary shop of ten offer slots stored in the user's shopData. Start builds one
 * SHopChoice per slot; if the renewal flag is set, it first regenerates each slot's level, type
 * and name number, and ReSetStore does the same regeneration on demand. A price depends on the
 * slot's level and on how many owned mercenaries share its type. Prices are refreshed on enable,
 * after each purchase attempt and after a reset. SetChoice records the chosen slot and its price
 * through ShowState, and PurChase charges that price only while the owned count stays below a
 * hiring limit derived from team member levels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    public Sprite[] sprite;
    /// <summary>
    /// -1 means no slot has been chosen yet, so the first SetChoice never matches it.
    /// </summary>
    int currentNum = -1;
    public SHopChoice product;
    List<SHopChoice> products;
    UnitData unitData;

    public Text statusExplanation;

    Image choiceImage;

    int choiceNum;
    int charType;
    int imageNum;
    float cmLevelResult;
    int highCmLevel;

    Transform unitState;

    public Text priceText;
    /// <summary>
    /// Price of the last slot shown by ShowState; PurChase charges this value.
    /// </summary>
    int price;

    public Sprite[] gratSprite;
    public Text myGold;

    public ObjActiveOff notBuyMessage;
    public Text notBuyText;
    public GameObject notification;
    int possessMercenaryCount;

    public Text memberName;

    void Awake()
    {
        choiceImage = transform.GetChild(0).GetComponent<Image>();
        unitState = transform.GetChild(2);
        // Overwrites any inspector value with the Text under notBuyMessage's first grandchild.
        notBuyText = notBuyMessage.transform.GetChild(0).GetChild(0).GetComponent<Text>();
        unitData = new UnitData();
    }
    void Start()
    {
        Singleton<LanguageManager>._instence.GetFont(statusExplanation);
        Singleton<LanguageManager>._instence.GetFont(notBuyText);
        Singleton<LanguageManager>._instence.GetFont(myGold);
        Singleton<LanguageManager>._instence.GetFont(priceText);
        Singleton<LanguageManager>._instence.GetFont(memberName);

        // A cmCount above -1 marks an owned team member; only those add to the hiring limit.
        // OnEnable has already counted it once, so the count starts again from 0.
        possessMercenaryCount = 0;
        for ( int i = 0; i < 6; i ++)
        {
            if (Singleton<UserData>._instence.customerData.cmData[i].cmCount > -1)
                possessMercenaryCount += SetHold(Singleton<UserData>._instence.customerData.cmData[i].cmLevel);
        }
        // Example: owned members at levels 5 and 15 give SetHold values 3 + 5 = 8, so the limit is
        // 24 mercenaries.
        possessMercenaryCount *= 3;

        products = new List<SHopChoice>();

        #region 처음 시작시 상점 정보 갱신
        // Runs only while the renewal flag is set, and clears the flag at the end, so later Starts
        // keep the saved offers.
        if (Singleton<UserData>._instence.customerData.renewal)
        {
            // Slots 0 and 1 are always level 1, which the price formula turns into a price of 0.
            Singleton<UserData>._instence.customerData.shopData[0].level = 1;
            Singleton<UserData>._instence.customerData.shopData[1].level = 1;

            for (int i = 0; i < 6; i++)
            {
                cmLevelResult += Singleton<UserData>._instence.customerData.cmData[i].cmLevel;
                if (highCmLevel < Singleton<UserData>._instence.customerData.cmData[i].cmLevel)
                    highCmLevel = Singleton<UserData>._instence.customerData.cmData[i].cmLevel;
            }
            // Average of all six team member levels; highCmLevel holds the highest of them.
            cmLevelResult /= 6;

            for (int i = 0; i < 10; i++)
            {
                if (i > 1 && i < 5)
                {
                    // Slots 2 to 4 scale with the average. An average of 5 at slot 2 gives (int)(5
                    // * 3 * 0.2) = 3, and any result below 2 becomes 2.
                    Singleton<UserData>._instence.customerData.shopData[i].level = (int)(cmLevelResult * (i + 1) * 0.2f);

                    if (i >= 2 && Singleton<UserData>._instence.customerData.shopData[i].level < 2)
                    {

                        Singleton<UserData>._instence.customerData.shopData[i].level = 2;
                    }

                }
                else if (i > 4)
                {
                    // Slots 5 to 9 scale with the highest level. A highest level of 10 at slot 9
                    // gives (int)(10 * 10 * 0.1) = 10, again with a floor of 2.
                    Singleton<UserData>._instence.customerData.shopData[i].level = (int)(highCmLevel * (i + 1) * 0.1f);
                    if (Singleton<UserData>._instence.customerData.shopData[i].level < 2)
                        Singleton<UserData>._instence.customerData.shopData[i].level = 2;
                }
                Singleton<UserData>._instence.customerData.shopData[i].soldOut = false;
                // Integer Random.Range excludes its upper bound, so types run from 0 to 5 and name
                // numbers from 0 to 231.
                Singleton<UserData>._instence.customerData.shopData[i].type = Random.Range(0, 6);
                Singleton<UserData>._instence.customerData.shopData[i].nameNumber = Random.Range(0, 232);
            }
            Singleton<UserData>._instence.customerData.renewal = false;
        }
        #endregion
        #region 리스트 생성
        for (int i = 0; i < 10; i++)
        {
            SHopChoice _product = Instantiate(product, transform.GetChild(1));
            float sameTypeCount = 0;
            for (int k = 0; k < Singleton<UserData>._instence.customerData.msData.Count; k ++)
            {
                // sameTypeCount counts owned mercenaries of the same type, so each duplicate raises the
                // price.
                if (Singleton<UserData>._instence.customerData.shopData[i].type == Singleton<UserData>._instence.customerData.msData[k].msCount)
                    sameTypeCount++;
            }

            // Example: level 3 with one owned mercenary of the same type gives 20 * 2 + (int)(2 *
            // 5 * 1.5) = 55.
            price = 20 * (Singleton<UserData>._instence.customerData.shopData[i].level-1) + (int)((Singleton<UserData>._instence.customerData.shopData[i].level-1) * 5 * (1 + sameTypeCount * 0.5f)); 

            // Both sprite arrays are indexed by type, so each needs at least six entries.
            _product.SetNum(Singleton<UserData>._instence.customerData.shopData[i].type,
                GetComponent<Shop>(),
                sprite[Singleton<UserData>._instence.customerData.shopData[i].type],
                i,
                Singleton<UserData>._instence.customerData.shopData[i].soldOut,
                gratSprite[Singleton<UserData>._instence.customerData.shopData[i].type],
                price);


            _product.SetLevel(Singleton<UserData>._instence.customerData.shopData[i].level.ToString());
            products.Add(_product);
        }
        #endregion

        // The detail panel and the selection marker start hidden until SetChoice opens them.
        unitState.gameObject.SetActive(false);
        choiceImage.gameObject.SetActive(false);

        int soldOutCount = 0;
        int mySoldCount = 0;
        for ( int i = 0; i < 10; i ++)
        {
            // soldOutCount counts unbought slots the player cannot afford; mySoldCount counts the
            // bought ones.
            if (!products[i].GetBuy() && products[i].GetPrice() > Singleton<UserData>._instence.customerData.gold)
                soldOutCount++;

            if (products[i].GetBuy())
                mySoldCount++;
        }

        // The notification shows only when the player is under the hiring limit, can afford every
        // unbought slot and has not bought all ten. It hides when any slot is unaffordable or all
        // ten are bought, and otherwise keeps its current state.
        if (Singleton<UserData>._instence.customerData.msData.Count < possessMercenaryCount && soldOutCount == 0 && mySoldCount != 10)
            notification.SetActive(true);
        else if (soldOutCount != 0 || mySoldCount == 10)
            notification.SetActive(false);

        notBuyText.text = Singleton<LanguageManager>._instence.GetLocalizedValue("NotBuy");

    }

    /// <summary>
    /// Recomputes the hiring limit and the prices each time the shop is enabled. On the first
    /// enable this runs before Start, so products is still null and SetPrice does nothing.
    /// </summary>
    void OnEnable()
    {
        possessMercenaryCount = 0;
        for (int i = 0; i < 6; i++)
        {
            if (Singleton<UserData>._instence.customerData.cmData[i].cmCount > -1)
                possessMercenaryCount += SetHold(Singleton<UserData>._instence.customerData.cmData[i].cmLevel);
        }
        possessMercenaryCount *= 3;
        SetPrice();
    }

    void SetPrice()
    {
        if (products != null)
        {
            for (int i = 0; i < 10; i++)
            {
                float sameTypeCount = 0;
                for (int k = 0; k < Singleton<UserData>._instence.customerData.msData.Count; k++)
                {
                    if (Singleton<UserData>._instence.customerData.shopData[i].type == Singleton<UserData>._instence.customerData.msData[k].msCount)
                        sameTypeCount++;
                }

                // A local price, so the selected slot's price that PurChase charges is kept.
                int price = 20 * (Singleton<UserData>._instence.customerData.shopData[i].level-1) + (int)((Singleton<UserData>._instence.customerData.shopData[i].level-1) * 5 * (1 + sameTypeCount * 0.5f));

                products[i].SetPrice(price);
            }
        }
    }
    void OnDisable()
    {
        // Hides the message and the selection, so the shop reopens with no details showing.
        notBuyMessage.gameObject.SetActive(false);
        unitState.gameObject.SetActive(false);
        choiceImage.gameObject.SetActive(false);

    }

    public void SetChoice(Vector3 pt, int num, int type)
    {
        // Tapping the open slot again closes the panel, and tapping while it is closed opens it.
        // Tapping another slot while it is open keeps it open and switches the details.
        if (unitState.gameObject.activeInHierarchy && currentNum == num)
        {
            unitState.gameObject.SetActive(false);
            choiceImage.gameObject.SetActive(false);

        }
        else if(!unitState.gameObject.activeInHierarchy)
        {
           
            unitState.gameObject.SetActive(true);
            choiceImage.gameObject.SetActive(true);

        }


        // The marker moves and ShowState runs even when the panel closes, so choiceNum and price
        // always follow the last tapped slot.
        choiceImage.transform.position = pt;


        ShowState(num,type);

        currentNum = num;
    }

    void ShowState(int num, int type)
    {

        choiceNum = num;
        charType = type;

        // The shop's unit templates start six entries into unitDatas, so type 0 reads entry 6.
        unitData.SetData(Singleton<DataManager>._instence.unitDatas[type+6]);

        // Health and damage are scaled by (level + 20) / 20. Level 10 gives 1.5, so a max health
        // of 200 shows as 300. Speed and jump power are shown unscaled.
        statusExplanation.text = 
            Singleton<LanguageManager>._instence.GetLocalizedValue("Jop" + ((unitData.skilleType%6)+1)) + System.Environment.NewLine +
            ((int)(unitData.maxHp * ((Singleton<UserData>._instence.customerData.shopData[choiceNum].level + 20) / 20.0f))).ToString() + System.Environment.NewLine +
            Singleton<LanguageManager>._instence.GetLocalizedValue("Gun" + unitData.gunType) + System.Environment.NewLine +
            ((int)(unitData.minDamage * ((Singleton<UserData>._instence.customerData.shopData[choiceNum].level + 20) / 20.0f))).ToString() + "-" + 
            ((int)(unitData.maxDamage * ((Singleton<UserData>._instence.customerData.shopData[choiceNum].level + 20) / 20.0f))).ToString() 
            + System.Environment.NewLine +
            ((int)unitData.moveSpeed).ToString() + System.Environment.NewLine +
            ((int)unitData.jumpPower).ToString() + System.Environment.NewLine +
            Singleton<LanguageManager>._instence.GetLocalizedValue("Skilles" + ((unitData.skilleType % 6)+1));


        // The first GetNames argument is type % 2, so types 0, 2 and 4 share one value and types
        // 1, 3 and 5 share the other.
        memberName.text = Singleton<LanguageManager>._instence.GetNames(Singleton<UserData>._instence.customerData.shopData[choiceNum].type % 2
            ,Singleton<UserData>._instence.customerData.shopData[choiceNum].nameNumber);

        float sameTypeCount = 0;
        for (int k = 0; k < Singleton<UserData>._instence.customerData.msData.Count; k++)
        {
            if (type == Singleton<UserData>._instence.customerData.msData[k].msCount)
                sameTypeCount++;
        }

       

        // Uses the same formula as Start and SetPrice, but stores the result in the field, so
        // PurChase charges what priceText shows.
        price = 20 * (Singleton<UserData>._instence.customerData.shopData[choiceNum].level-1) 
            + (int)((Singleton<UserData>._instence.customerData.shopData[choiceNum].level-1)*5* (1 + sameTypeCount * 0.5f));

        priceText.text = price.ToString();

    }

    /// <summary>
    /// Rerolls all ten offers the same way as the renewal block in Start, then refreshes each
    /// existing entry and saves. It leaves the renewal flag alone. It uses products, so Start must
    /// have run first.
    /// </summary>
    public void ReSetStore()
    {
        Singleton<UserData>._instence.customerData.shopData[0].level = 1;
        Singleton<UserData>._instence.customerData.shopData[1].level = 1;

        cmLevelResult = 0f;
        for (int i = 0; i < 6; i++)
        {
            cmLevelResult += Singleton<UserData>._instence.customerData.cmData[i].cmLevel;
            if (highCmLevel < Singleton<UserData>._instence.customerData.cmData[i].cmLevel)
                highCmLevel = Singleton<UserData>._instence.customerData.cmData[i].cmLevel;
        }
        cmLevelResult /= 6;

        for (int i = 0; i < 10; i++)
        {
            if (i > 1 && i < 5)
            {
                Singleton<UserData>._instence.customerData.shopData[i].level = (int)(cmLevelResult * (i + 1) * 0.2f);

                if (i >= 2 && Singleton<UserData>._instence.customerData.shopData[i].level < 2)
                {

                    Singleton<UserData>._instence.customerData.shopData[i].level = 2;
                }

            }
            else if (i > 4)
            {
                Singleton<UserData>._instence.customerData.shopData[i].level = (int)(highCmLevel * (i + 1) * 0.1f); 
                if (Singleton<UserData>._instence.customerData.shopData[i].level < 2)
                    Singleton<UserData>._instence.customerData.shopData[i].level = 2;

            }
            Singleton<UserData>._instence.customerData.shopData[i].soldOut = false;
            Singleton<UserData>._instence.customerData.shopData[i].type = Random.Range(0, 6);
            Singleton<UserData>._instence.customerData.shopData[i].nameNumber = Random.Range(0, 232);
        }
        for(int i = 0; i< 10; i++)
        {
            // The reset price uses (level-1)*level*45, a different formula from SetPrice; SetPrice
            // below overwrites it with the price that is charged.
            int price = (Singleton<UserData>._instence.customerData.shopData[i].level -1) * Singleton<UserData>._instence.customerData.shopData[i].level * 45;
            products[i].SetReSet(Singleton<UserData>._instence.customerData.shopData[i].type,
                sprite[Singleton<UserData>._instence.customerData.shopData[i].type], i,
                price, gratSprite[Singleton<UserData>._instence.customerData.shopData[i].type]);

            products[i].SetLevel(Singleton<UserData>._instence.customerData.shopData[i].level.ToString());
        }
        SetPrice();
        Singleton<UserData>._instence.SaveCustom(Singleton<GameInfo>._instence.currentGameInfo);

    }

    /// <summary>
    /// Buys the slot last shown by SetChoice. A purchase needs enough gold and an owned count below
    /// the hiring limit. It marks the slot sold, deducts the gold and adds a mercenary with the
    /// slot's name number, type and level. It then saves, closes the details and refreshes the gold
    /// text and the notification.
    /// </summary>
    public void PurChase()
    {
        if (Singleton<UserData>._instence.customerData.gold >= price && possessMercenaryCount >  Singleton<UserData>._instence.customerData.msData.Count)
        {
            MercenaryData msData = new MercenaryData();
            Singleton<UserData>._instence.customerData.shopData[choiceNum].soldOut = true;
            products[choiceNum].SetPurchase();
            Singleton<UserData>._instence.customerData.gold -= price;
            msData.nameNumber = Singleton<UserData>._instence.customerData.shopData[choiceNum].nameNumber;
            // The slot type is stored as msCount, the field that the price loops compare against
            // when they count duplicates.
            msData.msCount = Singleton<UserData>._instence.customerData.shopData[choiceNum].type;
            msData.msLevel = Singleton<UserData>._instence.customerData.shopData[choiceNum].level;
            Singleton<UserData>._instence.customerData.msData.Add(msData);


            Singleton<UserData>._instence.SaveCustom(Singleton<GameInfo>._instence.currentGameInfo);

            unitState.gameObject.SetActive(false);
            choiceImage.gameObject.SetActive(false);
            myGold.text = Singleton<LanguageManager>._instence.GetLocalizedValue("Gold") + " : " + Singleton<UserData>._instence.customerData.gold.ToString();

            int soldOutCount = 0;
            int mySoldCount = 0;
            for (int i = 0; i < 10; i++)
            {
                if (!products[i].GetBuy() && products[i].GetPrice() > Singleton<UserData>._instence.customerData.gold)
                    soldOutCount++;

                if (products[i].GetBuy())
                    mySoldCount++;
            }

            if (Singleton<UserData>._instence.customerData.msData.Count < possessMercenaryCount && soldOutCount == 0 && mySoldCount != 10)
                notification.SetActive(true);
            else if (soldOutCount != 0 || possessMercenaryCount >= Singleton<UserData>._instence.customerData.msData.Count)
                notification.SetActive(false);
        }
        else
        {
            notBuyText.text = Singleton<LanguageManager>._instence.GetLocalizedValue("NotBuy");
            // On failure nothing is charged or saved; the not-buy message is handed to SetOff.
            notBuyMessage.SetOff();
        }

        // Runs on success and on failure. After a purchase, the new duplicate raises the price of
        // every slot with the same type.
        SetPrice();
    }

    /// <summary>
    /// Maps a team member's level to the hiring slots it adds before the ×3: levels up to 2 give 2,
    /// 3 to 6 give 3, 7 to 12 give 4, 13 to 20 give 5, and 21 or more give 6.
    /// </summary>
    int SetHold(int cLevel)
    {
        int valueNum = 2;

        if (cLevel <= 2)
        {
            valueNum = 2;
        }
        else if (cLevel >= 3 && cLevel <= 6)
        {
            valueNum = 3;
  
        }
        else if (cLevel >= 7 && cLevel <= 12)
        {
            valueNum = 4;
   
        }
        else if (cLevel >= 13 && cLevel <= 20)
        {
            valueNum = 5;
        }
        else if (cLevel >= 21)
        {
            valueNum = 6;
     
        }
        return valueNum;
    }
}
