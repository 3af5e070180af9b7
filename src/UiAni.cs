/*
 * Drives an animated info panel inside its parent mission panel; the panel starts collapsed to
 * zero width.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiAni : MonoBehaviour
{
    GameObject info;
    GameObject missions;
    Animator animator;

    private void Awake()
    {
       
        missions = transform.parent.gameObject;
        
        animator = GetComponent<Animator>();
        info = transform.GetChild(1).gameObject;

        // startScale is (0, 1, 1): zero width, so the panel stays invisible until an animation
        // widens it.
        startScale.Set(0, 1, 1);
        transform.localScale = startScale;
    }

    public void PlayAni(string _name)
    {
        animator.SetBool(_name, true);
    }

    public void Open()
    {
        info.SetActive(true);
        animator.SetBool("Open", false);

        
    }

    Vector3 startScale;
    public void ResetScale()
    {
        transform.localScale = startScale;
    }

    public void Close()
    {
        info.SetActive(false);
    }

    /// <summary>
    /// 0 shows the panel and its parent; 1 hides both, collapses the width and clears Close; any
    /// other value does nothing.
    /// </summary>
    public void SetActive(int on)
    {
        if(on == 0)
        {
            gameObject.SetActive(true);
            missions.SetActive(true);
        }
        else if(on == 1)
        {
            gameObject.SetActive(false);
            ResetScale();
            missions.SetActive(false);
            animator.SetBool("Close", false);
        }

  
        
    }
}
