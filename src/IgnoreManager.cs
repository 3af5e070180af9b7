/*
 * At scene start, disables 2D physics contacts between pairs of layers.
 * Physics2D.IgnoreLayerCollision changes the project-wide layer matrix, so each pair holds for
 * every collider on those layers.
 */
using UnityEngine;

public class IgnoreManager : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		// Attack colliders pass through hands, feet and both boss layers.
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Attack, (int)LayerNumber.Hand);
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Attack, (int)LayerNumber.Boss);
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Attack, (int)LayerNumber.BossFoot);
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Attack, (int)LayerNumber.Foot);
		// Head, hand and foot colliders ignore each other and their own layer, and heads and hands
		// also ignore the ground.
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Head, (int)LayerNumber.Foot);
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Head, (int)LayerNumber.Head);
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Hand, (int)LayerNumber.Hand);
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Head, (int)LayerNumber.Ground);
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Hand, (int)LayerNumber.Ground);
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Hand, (int)LayerNumber.Foot);
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Hand, (int)LayerNumber.Head);
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Foot, (int)LayerNumber.Foot);
		// Feet, heads and hands ignore Shield, and heads also ignore OBJ.
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Foot, (int)LayerNumber.Shield);
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Head, (int)LayerNumber.Shield);
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Hand, (int)LayerNumber.Shield);
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Head, (int)LayerNumber.OBJ);
		// Skilles colliders ignore the body-part and boss layers.
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Skilles, (int)LayerNumber.Foot);
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Skilles, (int)LayerNumber.Head);
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Skilles, (int)LayerNumber.Hand);
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Skilles, (int)LayerNumber.Boss);
		Physics2D.IgnoreLayerCollision((int)LayerNumber.Skilles, (int)LayerNumber.BossFoot);
	}
}
