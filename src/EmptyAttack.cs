/*
 * An AttackDamage hitbox under a BossBase parent, whose collider shape can be set at runtime.
 */
using UnityEngine;
using UnityEngine.Events;

public class EmptyAttack : AttackDamage
{
    private BossBase boss;
    

    private Vector3 currentPosition;
    public BoxCollider2D _boxCollider2D;
    public CircleCollider2D _circleCollider2D;
    private void Awake()
    {
        currentPosition = transform.localPosition;
        boss = transform.parent.GetComponent<BossBase>();
    }
    void Update()
    {
        // Rewrites the local position cached in Awake every frame, keeping the hitbox at the same
        // spot relative to its parent.
        this.transform.localPosition = currentPosition;
    }
    public void SetBoxColSize(Vector2 oxy,Vector2 sxy)
    {
        if(_boxCollider2D==null)
        {
            _boxCollider2D = GetComponent<BoxCollider2D>();
        }
        // The collider is fetched on first use if none was assigned.
        _boxCollider2D.offset = oxy;
        _boxCollider2D.size = sxy;

    }
    public void SetCircleColSize(Vector2 oxy, Vector2 sxy)
    {
        if (_circleCollider2D== null)
        {
            _circleCollider2D = GetComponent<CircleCollider2D>();
        }

    }
}
