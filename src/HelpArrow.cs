/*
 * Shows an arrow pointing toward a target transform. If the target is off screen horizontally, the
 * arrow is pinned near the left or right screen edge. Otherwise it sits beside the target.
 * SetPosition must supply the target and player before Update runs.
 */
using UnityEngine;

public class HelpArrow : MonoBehaviour
{
    private Animator animator;

    private Vector3 pos;
    private Transform player;
    private Transform obj;
    private Vector3 pt;
    private float dirX;

    private void Awake()
    {
        foreach (Animator anim in GetComponentsInChildren<Animator>())
        {
            if (anim != null)
            {
                animator = anim;
                break;
            }
        }
    }

    private void OnEnable()
    {
        animator.Play("Empty");
    }

    // Update is called once per frame
    void Update()
    {
        // Only the viewport x and y are used, to test whether the target is on screen.
        pt = obj.position;
        pt.z = -10;
        pt = Camera.main.WorldToViewportPoint(pt);

        pos = (obj.position - player.position).normalized;

        // Restarts the left or right animation only when the rounded horizontal direction changes,
        // not every frame.
        if (dirX != Mathf.Round(pos.x))
        {
            dirX = Mathf.Round(pos.x);
            animator.Play((dirX < 0) ? "HelpArrow_L" : "HelpArrow_R");
        }

        if(pt.x >= 1 || pt.x <= 0)
        {
            // Keeps the viewport y from the target but clamps it into 0 to 1, so the arrow stays
            // on screen vertically.
            pos.y = (pt.y > 1 || pt.y < -0f) ? (pt.y > 1f)? 1 : 0 : pt.y;

            // Distance in front of the camera used by ViewportToWorldPoint.
            pos.z = 10;

            pos.x = (pos.x < 0) ? 0.15f : 0.85f;
            
            transform.position = Camera.main.ViewportToWorldPoint(pos);
        }
        else
        {
            // On screen, the arrow is offset by 0.8 of the unit direction, away from the player's
            // side of the target, at the target's height.
            pos.x *= -0.8f;
            pos.y = 0;

            transform.position = obj.position + pos;
        }
    }

    public void SetPosition(Transform _obj)
    {
        obj = _obj;
        player = Singleton<UnitManager>._instence.players[0].transform;

        gameObject.SetActive(true);
    }

    public void SetOff()
    {
        gameObject.SetActive(false);
    }
}
