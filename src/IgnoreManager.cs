using UnityEngine;

/// <summary>
/// Turns off collisions between the layer pairs below for the whole project; the order makes no
/// difference.
/// </summary>
public class IgnoreManager : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		Physics2D.IgnoreLayerCollision(21, 12);
		Physics2D.IgnoreLayerCollision(21, 16);
		Physics2D.IgnoreLayerCollision(21, 18);
		Physics2D.IgnoreLayerCollision(21, 13);
		Physics2D.IgnoreLayerCollision(11, 13);
		Physics2D.IgnoreLayerCollision(11, 11);
		Physics2D.IgnoreLayerCollision(12, 12);
		Physics2D.IgnoreLayerCollision(11, 8);
		Physics2D.IgnoreLayerCollision(12, 8);
		Physics2D.IgnoreLayerCollision(12, 13);
		Physics2D.IgnoreLayerCollision(12, 11);
		Physics2D.IgnoreLayerCollision(13, 13);
		Physics2D.IgnoreLayerCollision(13, 15);
		Physics2D.IgnoreLayerCollision(11, 15);
		Physics2D.IgnoreLayerCollision(12, 15);
		Physics2D.IgnoreLayerCollision(11, 14);
		Physics2D.IgnoreLayerCollision(19, 13);
		Physics2D.IgnoreLayerCollision(19, 11);
		Physics2D.IgnoreLayerCollision(19, 12);
		Physics2D.IgnoreLayerCollision(19, 16);
		Physics2D.IgnoreLayerCollision(19, 18);
	}
}
