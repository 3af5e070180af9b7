/*
 * Shows a boss portrait that hides itself once three seconds pass without a GetBossHp call.
 * GetBossHp restarts that timer and returns true only when the boss number differs from the last
 * one, telling the caller when to call SetBossHp.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowBossHp : MonoBehaviour
{
    public Sprite[] bossImages;
    public Image bossHead;

    int currentBossNumber;
    bool check;
    float delay;

    void Awake()
    {
        // Set to -1 so the first GetBossHp call with a non-negative number reports a change.
        currentBossNumber = -1;
    }
    void OnEnable()
    {
        delay = 0f;
    }

    void Update()
    {
        delay += Time.deltaTime;

        if (delay > 3.0f)
        {
            delay = 0f;
            gameObject.SetActive(false);
        }
    }

    public bool GetBossHp(int num)
    {
        delay = 0f;
        check = false;

        if (currentBossNumber != num)
        {
            currentBossNumber = num;
            check = true;
        }

        return check;
    }


    public void SetBossHp(int type)
    {
        bossHead.sprite = bossImages[type];
        bossHead.SetNativeSize();
    }
}
