/*
 * Controls an animated object used in a cutscene. SetReaAni sets the "AilienRea" integer on a
 * child's Animator. SetAni plays a fade, and five seconds later Update asks SceneSystem to start
 * the play scene.
 */
using UnityEngine;

public class Ailien : MonoBehaviour
{
    public GameObject ailienRea;
    private Animator animator;

    private bool on;
    private float delay;

    void Awake()
    {
        animator = ailienRea.GetComponent<Animator>();
    }

    void Update()
    {
        if (on)
        {
            // The delay grows only after SetAni has set on.
            delay += Time.deltaTime;

            if (delay > 5.0f)
            {
                SceneSystem._instence.GoPlayScene();
            }
        }
    }

    public void SetReaAni(int num)
    {
        // The Animator is looked up again here in case this runs before Awake has.
        if (animator == null)
        {
            animator = ailienRea.GetComponent<Animator>();
        }
        animator.SetInteger("AilienRea", num);
    }

    public void SetAni()
    {
        animator.Play("A_Fade");
        on = true;
    }

    public bool GetOn()
    {
        return on;
    }
}
