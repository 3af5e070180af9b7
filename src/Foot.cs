/*
 * Resets the parent character's jumping to 0 when the foot's collider or trigger touches something
 * that counts as footing, always excluding Bullet and EnemyBullet tags. While jumping is 3, the
 * accepted set adds the Attribute tag and the Shield layer and drops the Player and Enemy layers.
 * The trigger path also requires low or downward vertical velocity.
 */
using UnityEngine;

public class Foot : MonoBehaviour
{
    NewCharaterBase charOBj;

    private void Awake()
    {
        // The parent object must carry NewCharaterBase; every callback below reads it.
        charOBj = transform.parent.GetComponent<NewCharaterBase>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(charOBj.jumping != 3){
            // Footing here is the Ground tag or the Head, Ground, OBJ, Player or Enemy layer.
            if ((collision.transform.CompareTag("Ground") || collision.gameObject.layer == (int)LayerNumber.Head || collision.gameObject.layer == (int)LayerNumber.Ground || collision.gameObject.layer == (int)LayerNumber.OBJ|| collision.gameObject.layer == (int)LayerNumber.Player || collision.gameObject.layer == (int)LayerNumber.Enemy) && (!collision.transform.CompareTag("Bullet")) && !collision.transform.CompareTag("EnemyBullet"))
            {
                charOBj.jumping = 0;
            }
        }else if(charOBj.jumping == 3)
        {
            if (collision.transform.CompareTag("Ground") || collision.transform.CompareTag("Attribute") || collision.gameObject.layer == (int)LayerNumber.Head
                || collision.gameObject.layer == (int)LayerNumber.Ground || collision.gameObject.layer == (int)LayerNumber.OBJ || collision.gameObject.layer == (int)LayerNumber.Shield)
            {
                if (!collision.transform.CompareTag("Bullet") && !collision.transform.CompareTag("EnemyBullet"))
                {
                    charOBj.jumping = 0;
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(charOBj.jumping != 3){
            // The trigger version also needs y velocity at or below 0, so rising through a trigger
            // does not reset the jump.
            if ((collision.transform.CompareTag("Ground") || collision.gameObject.layer == (int)LayerNumber.Head || collision.gameObject.layer == (int)LayerNumber.Ground
                 || collision.gameObject.layer == (int)LayerNumber.Player || collision.gameObject.layer == (int)LayerNumber.Enemy || collision.gameObject.layer == (int)LayerNumber.OBJ) && (charOBj.Rigid2D.velocity.y <= 0f &&  !collision.transform.CompareTag("Bullet"))
                    && !collision.transform.CompareTag("EnemyBullet"))
            {
                charOBj.jumping = 0;
            }
        }else if(charOBj.jumping == 3)
        {
            if (collision.transform.CompareTag("Ground") || collision.transform.CompareTag("Attribute") || collision.gameObject.layer == (int)LayerNumber.Head 
            || collision.gameObject.layer == (int)LayerNumber.Ground || collision.gameObject.layer == (int)LayerNumber.OBJ || collision.gameObject.layer == (int)LayerNumber.Shield)
            {
                // In state 3 the limit is 1, so a slight upward speed such as 0.5 still counts as
                // landing.
                if (charOBj.Rigid2D.velocity.y <= 1f && !collision.transform.CompareTag("Bullet") && !collision.transform.CompareTag("EnemyBullet"))
                {
                    charOBj.jumping = 0;
                }
            }
        }
    }
}
