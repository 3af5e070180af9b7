/*
 * Turns off 2D physics collisions between the Player and Hand layers when this object awakes.
 */
using UnityEngine;

public class Head : MonoBehaviour
{
	private void Awake()
	{
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Player, (int)LayerNumber.Hand);
	}
}
