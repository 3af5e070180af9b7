/*
 * Sends tagged characters and attribute objects that enter this 2D trigger back to one fixed
 * point.
 */
using UnityEngine;

public class ResetPosition : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") || collision.CompareTag("Boss") ||
            collision.CompareTag("Enemy") || collision.CompareTag("Commander") ||
            collision.CompareTag("Mercenary") || collision.CompareTag("Attribute"))
        {
            // Vector2.up * 5 is (0, 5), and z becomes 0.
            collision.transform.position = Vector2.up * 5;
        }
    }
}
