/*
 * Shared physics behaviour for map props: impulse knockback from bullets and bosses, a damage
 * value taken from the body's own motion, and breaking into pooled splinters.
 */
using UnityEngine;

public class OBJFunction : MonoBehaviour 
{
    public Rigidbody2D _rigidbody2D;
    public int num;
    public float d;

    public int effectCount;

    public OBJDestroidPool oBJDestroidPool;

    private void Awake()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
    }
    public void KnockBack(Transform collision,float damage)
    {
        _rigidbody2D.velocity = Vector2.zero;
        _rigidbody2D.AddForce(collision.transform.right, ForceMode2D.Impulse);
    }
    public void KnockBackBoss(Vector3 dir)
    {
        dir.y = Random.Range(0f, 2f);
        // The impulse scales with 2 to 3 times the mass, so heavy and light props get the same
        // range of speed change, and the torque spins against dir.x.
        _rigidbody2D.AddForce(dir*Random.Range(_rigidbody2D.mass*2, _rigidbody2D.mass*3), ForceMode2D.Impulse);
        _rigidbody2D.AddTorque(-dir.x * _rigidbody2D.mass * 0.1f, ForceMode2D.Impulse);
    }

    public void SetSplinter(OBJDestroidPool _oBJDestroidPool)
    {
        oBJDestroidPool = _oBJDestroidPool;
    }
    public float GetDamage()
    {
        // For example, mass 4 moving at -3 on x gives 2 * 3 * 5 = 30.
        return Mathf.Sqrt(_rigidbody2D.mass) *
            Mathf.Abs(_rigidbody2D.velocity.x) * 5f;
    }

    public void SetEffect(Vector3 dir)
    {

        // num / 4 is integer division, so num 0 to 3 plays the sound ending in 1 and num 4 to 7
        // plays the one ending in 2.
        SingletonOBJ<SoundSystem>._instence.PlayEffectSound("E_ObjDestroy"+(num/4+1).ToString(), transform.position);
       
        for (int i = 0; i < effectCount; i++)
        {
            //num에 랜덤 값을 넣기
            if (oBJDestroidPool.Pop_OBJSplinter(UnityEngine.Random.Range(0,4)+num, transform.position, transform.eulerAngles, dir) == null)
            {
                oBJDestroidPool.Pop_CreateOBJSplinter(UnityEngine.Random.Range(0,4)+num, transform.position, transform.eulerAngles, dir);
            }
        }
    }

}
