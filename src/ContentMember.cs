/*
 * Builds a list of mercenary slots from UserData and updates it each time the object is enabled.
 * Capacity is the SetHold sum over the six cmData entries, times three. The slot count is that
 * capacity or the msData count, whichever is larger. Owned entries get sprites, use state and
 * level, and the remaining slots stay empty. BuubleSort then moves the filled slots to the top in
 * descending level order, and possessCount shows owned over capacity.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContentMember : MonoBehaviour
{
    public Sprite[] sprite;
    public OwnChoiceMember mercenary;
    public Sprite empty;
    public OwnSqudMember choiceData;
    private Vector2 arrLv;
    public List<Vector2> arrLevel;
    public Text possessCount;

    private List<OwnChoiceMember> m_Case;
    private int size;
    private int possessMercenaryCount;
    private int previoisPossess;
    private int previousSize;

    private void Awake()
    {
        // Only entries with cmCount above -1 count. For example, levels 5 and 14 give 3 + 5 = 8,
        // and times 3 that is 24.
        for (int i = 0; i < 6; ++i)
            if (Singleton<UserData>._instence.customerData.cmData[i].cmCount > -1)
            possessMercenaryCount += SetHold(Singleton<UserData>._instence.customerData.cmData[i].cmLevel);
        possessMercenaryCount *= 3;
        // This is read before capacity is raised to size, so the label shows the real capacity
        // even when more mercenaries are owned.
        previoisPossess = possessMercenaryCount;

        m_Case = new List<OwnChoiceMember>();
        size = Singleton<UserData>._instence.customerData.msData.Count;
        previousSize = size;
        if (size > possessMercenaryCount)
            possessMercenaryCount = size;
        arrLevel = new List<Vector2>();
        for (int i = 0; i < possessMercenaryCount; ++i)
        {
            OwnChoiceMember m_Object = Instantiate(mercenary, this.transform);
            m_Object.SetScroll(this.transform);
            m_Object.SetEmpty();
            m_Case.Add(m_Object);
        }
        for (int i = 0; i < size; ++i)
        {
            // SetNum reads sprite[msCount] and sprite[msCount + 6], so the sprite array must reach
            // past every msCount + 6 as well as index 12.
            m_Case[i].SetSlot(sprite[12]);
            m_Case[i].SetOwnSqud(choiceData);
            m_Case[i].SetNum(i, sprite[Singleton<UserData>._instence.customerData.msData[i].msCount], Singleton<UserData>._instence.customerData.msData[i].msCount, Singleton<UserData>._instence.customerData.msData[i].use, sprite[Singleton<UserData>._instence.customerData.msData[i].msCount + 6]);
            m_Case[i].SetImage(Color.white);
            m_Case[i].SetLevel(Singleton<UserData>._instence.customerData.msData[i].msLevel);
        }

        for(int i = 0; i < size; ++i)
        {
            arrLv.y = i;
            arrLv.x = Singleton<UserData>._instence.customerData.msData[i].msLevel;
            arrLevel.Add(arrLv);
        }
        
        BuubleSort();

        possessCount.text = previousSize + "/" + previoisPossess;
    }

    private void OnEnable()
    {
        // OnEnable also runs right after Awake on the first enable. At that point previousSize
        // equals size and m_Case is already full, so only the counts and the order are worked out
        // again.
        possessMercenaryCount = 0;
        for (int i = 0; i < 6; ++i)
            if (Singleton<UserData>._instence.customerData.cmData[i].cmCount > -1)
                possessMercenaryCount += SetHold(Singleton<UserData>._instence.customerData.cmData[i].cmLevel);
        possessMercenaryCount *= 3;

        size = Singleton<UserData>._instence.customerData.msData.Count;

        // Only slots beyond those already made are added, up to the capacity or the owned count if
        // larger; existing slots are reused, and the list never shrinks when capacity drops.
        for (int i = m_Case.Count; i < Mathf.Max(possessMercenaryCount, size); ++i)
        {
            OwnChoiceMember m_Object = Instantiate(mercenary, this.transform);
            m_Object.SetScroll(this.transform);
            m_Object.SetEmpty();
            m_Case.Add(m_Object);
        }

        // Only entries added since the last refresh are filled in. Slots below previousSize do not
        // get SetNum or SetLevel again.
        for (int i = previousSize; i < size; ++i)
        {
            m_Case[i].SetSlot(sprite[12]);
            m_Case[i].SetOwnSqud(choiceData);
            m_Case[i].SetNum(i, sprite[Singleton<UserData>._instence.customerData.msData[i].msCount], Singleton<UserData>._instence.customerData.msData[i].msCount, Singleton<UserData>._instence.customerData.msData[i].use, sprite[Singleton<UserData>._instence.customerData.msData[i].msCount + 6]);
            m_Case[i].SetImage(Color.white);
            m_Case[i].SetLevel(Singleton<UserData>._instence.customerData.msData[i].msLevel);
        }

        arrLevel.Clear();
        for (int i = 0; i < size; ++i)
        {
            arrLv.y = i;
            arrLv.x = Singleton<UserData>._instence.customerData.msData[i].msLevel;
            arrLevel.Add(arrLv);
        }

        BuubleSort();

        previousSize = size;
        previoisPossess = possessMercenaryCount;
        possessCount.text = previousSize + "/" + previoisPossess;
    }

    /// <summary>
    /// Sorts arrLevel by level, highest first. The strict &lt; swaps only when levels differ, so
    /// equal levels keep their index order. Walking back from the end and making each slot first
    /// sibling leaves arrLevel[0] on top. For example, levels [3, 5, 1] give slot order 1, 0, 2.
    /// Empty slots are never moved, so they stay below.
    /// </summary>
    private void BuubleSort()
    {
        Vector2 temp;
        for (int i = 0; i < size; ++i)
        {
            for(int j = 0; j < size - 1; ++j)
            {
                if (arrLevel[j].x < arrLevel[j + 1].x)
                {
                    temp = arrLevel[j];
                    arrLevel[j] = arrLevel[j + 1];
                    arrLevel[j + 1] = temp;
                }
            }
        }
        
        for(int i = size - 1; i >= 0; --i)
        {
            m_Case[(int)arrLevel[i].y].gameObject.transform.SetAsFirstSibling();
        }
    }

    /// <summary>
    /// Levels up to 2 give 2, 3 to 6 give 3, 7 to 12 give 4, 13 to 20 give 5, and 21 and above give
    /// 6.
    /// </summary>
    private int SetHold(int cLevel)
    {
        int Limit = 2;


        if (cLevel <= 2)
        {
            Limit = 2;
        }
        else if (cLevel >= 3 && cLevel <= 6)
        {
            Limit = 3;
        }
        else if (cLevel >= 7 && cLevel <= 12)
        {
            Limit = 4;
        }
        else if (cLevel >= 13 && cLevel <= 20)
        {
            Limit = 5;
        }
        else if (cLevel >= 21)
        {
            Limit = 6;
        }
        return Limit;
    }
}
