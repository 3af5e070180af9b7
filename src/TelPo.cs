/*
 * Parents this effect 1.47 units above a given transform, shows it with its "start" animation, and
 * hides it again after 1.4 seconds. SetOner also stores another Animator and counts its own calls,
 * and PlayAni plays "Fade" on that Animator only after an odd number of them.
 */
using UnityEngine;

public class TelPo : MonoBehaviour
{
    float delay;

    UnitBase unitBase;

    Animator myAni;
    Animator _animator;

    int num;
    void Awake()
    {
        myAni = GetComponent<Animator>();
    }

    void Start()
    {
        
    }

    void Update()
    {

        delay += Time.deltaTime;

        if (delay > 1.4f)
        {
            delay = 0;
            gameObject.SetActive(false);
        }
    }

    public void SetOner(Animator __animator, Transform t)
    {
        // SetOner can run before Awake while the object is inactive, so the Animator may still
        // need fetching.
        if (myAni == null)
        {
            myAni = GetComponent<Animator>();
        }

        _animator = __animator;

        transform.parent = t;
        transform.localPosition = Vector2.up * 1.47f;

        gameObject.SetActive(true);
        myAni.Play("start");

        num++;
    }

    public void PlayAni()
    {
        // First SetOner gives num 1, so Fade plays; after a second call num is 2 and it is
        // skipped.
        if (num % 2 == 1)
        {
            _animator.Play("Fade");
        }
    }


}
