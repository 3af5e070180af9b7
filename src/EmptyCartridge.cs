/*
 * A spent cartridge case. SetPosition places, rotates and activates it, kicks it with an impulse
 * of 3 to 4 along dir with y replaced by 0 to 0.5, and adds a spin torque of 5. Update hides it
 * after 2 seconds.
 */
using UnityEngine;

public class EmptyCartridge : MonoBehaviour
{
    private Rigidbody2D _rigidbody2D;
    private float delay;

    private void Awake()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
    }

    void Update ()
    {
        delay += Time.deltaTime;
        if (delay > 2)
        {
            delay = 0;
            this.gameObject.SetActive(false);
        }
    }

    public void SetPosition(Vector3 pt, Vector3 rt, Vector3 dir)
    {
        this.transform.eulerAngles = rt;
        this.transform.position = pt;
        this.gameObject.SetActive(true);
        dir.y = Random.Range(0f, 0.5f);
        _rigidbody2D.AddForce(dir * Random.Range(3f, 4f), ForceMode2D.Impulse);
        _rigidbody2D.AddTorque(5, ForceMode2D.Impulse);
    }
}
