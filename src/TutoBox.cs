/*
 * Trigger zone that reports its number to TutorialAction and hides itself once a collider whose
 * object name matches tagName stays inside.
 */
using UnityEngine;

public class TutoBox : MonoBehaviour
{
    public string tagName;
    public int num;

    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.name == tagName)
        {
            TutorialAction._instence.SetPlayCount(num);

            gameObject.SetActive(false);
            return;
        }
    }
}
