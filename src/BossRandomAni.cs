/*
 * Plays a randomly chosen state from aniName every 1 to 1.5 seconds and draws a new interval after
 * each play. The integer Random.Range excludes Length, so every index can be picked.
 */
using UnityEngine;

public class BossRandomAni : MonoBehaviour
{
    Animator animator;
    public string[] aniName;

    float time;
    float waitTime;
    private void Awake()
    {
        animator = GetComponent<Animator>();
        waitTime = Random.Range(1f, 1.5f);
    }
    void Update()
    {
        time += Time.deltaTime;

        if (time > waitTime)
        {
            animator.Play(aniName[Random.Range(0, aniName.Length)]);
            time = 0f;
            waitTime = Random.Range(1f, 1.5f);
        }
    }
}
