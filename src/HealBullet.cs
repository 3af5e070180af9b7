/*
 * A heal projectile that spawns at its owner and lasts one second, showing a heal effect on each
 * collider of its own side's layer that it enters.
 */
using UnityEngine;

public class HealBullet : AttackDamage
{
	Vector3 currentPosition;
	SkillePool effectPool;
	float delay;
	int layer;
	// Update is called once per frame
	void Update()
	{
		delay += Time.deltaTime;
		if (delay > 1f)
		{
			gameObject.SetActive(false);
		}
	}

	public void SetPosition(string _tag)
	{
		currentPosition = GetOwner().transform.position;
		transform.localEulerAngles = GetOwner().transform.eulerAngles;
		transform.position = GetOwner().transform.position;
		delay = 0;
		// "Bullet" maps to the player side and "EnemyBullet" to the enemy side; any other tag
		// keeps the previous tag and layer.
		if (_tag == "Bullet")
		{
			gameObject.tag = "Heal";
			layer = (int)LayerNumber.Player;
		}
		else if (_tag == "EnemyBullet")
		{
			gameObject.tag = "E_Heal";
			layer = (int)LayerNumber.Enemy;
		}
	}

	public void SetEffect(SkillePool _effectPool)
	{
		effectPool = _effectPool;
	}

	void EffectOn(Vector3 pt)
	{
		// SetEffect must have been called first.
		GameObject effect = effectPool.Pop_HealEffect();
		if (effect == null)
		{
			return;
		}
		effect.transform.position = pt;
		effect.gameObject.SetActive(true);
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject.layer == layer)
		{
			EffectOn(collision.transform.position);
		}
	}
}
