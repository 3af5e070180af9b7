/*
 * A barrel that bullets from either side can destroy. Each hit subtracts the bullet's damage and
 * knocks the barrel back. Once hp falls below zero, the barrel hides child 0, fires its BoomOBJ
 * (child 1, 100 damage) at its own position, and disables itself a second later. A touching boss
 * pushes the barrel whatever its hp.
 */
using UnityEngine;

public class DrumOBJ : OBJFunction
{
    public float hp;
    private bool destructible;
    private BoomOBJ boomObj;
    private float delay;
    private bool on;
    
    void Start ()
    {
        boomObj = transform.GetChild(1).GetComponent<BoomOBJ>();
        // A barrel starting with hp of 0 or less is never destructible, so it never reacts to
        // bullets.
        if (hp > 0)
            destructible = true;
        boomObj.SetDamage(100);
        boomObj.SetKnockBackValue(1);
    }
	
	void Update ()
    {
		if(on)
        {
            delay += Time.deltaTime;
            // Holds the explosion at zero rotation on every frame while the barrel is exploding.
            boomObj.transform.eulerAngles = Vector3.zero;
            if (delay > 1)
                this.gameObject.SetActive(false);
        }
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (destructible)
            if (other.CompareTag("Bullet") || other.CompareTag("EnemyBullet"))
            {
                d = other.GetComponent<AttackDamage>().GetDamage(false);
                hp -= d;
                KnockBack(other.transform, d);
                if (other.gameObject.layer != (int)LayerNumber.Skilles)
                    other.gameObject.SetActive(false);
                // The check is strictly below zero: a barrel with hp 100 hit for 100 sits at 0 and
                // survives until the next hit.
                if(hp < 0)
                {
                    SetEffect(other.transform.right);
                    destructible = false;
                    on = true;
                    transform.GetChild(0).gameObject.SetActive(false);
                    boomObj.transform.position = this.transform.position;
                    boomObj.gameObject.SetActive(true);
                }
            }
        if (other.CompareTag("Boss"))
            KnockBackBoss(other.transform.right);
    }
}
