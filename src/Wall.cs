/*
 * Pushes a Player-layer body that hits the wall back with an impulse equal to its relative
 * velocity, with x reversed and y dropped.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
    public Vector2 impactPower;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == (int)LayerNumber.Player)
        {
            impactPower = collision.relativeVelocity;
            // 반대방향
            impactPower.x *= -1f;
            impactPower.y = 0f;
            collision.rigidbody.AddForce(impactPower, ForceMode2D.Impulse);
        }
    }
}
