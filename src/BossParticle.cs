/*
 * Spawns a burst of BossParticlePiece objects taken from a BossBulletPool, then deactivates
 * itself. The spawn point is jittered once, and each piece gets the caller's x direction with a
 * random upward y, so the pieces fan out at different heights.
 */
using UnityEngine;

public class BossParticle : MonoBehaviour
{
    public Material[] material;    

    private BossBulletPool effectPool;    

    private Vector3 pt;
    private Vector3 dir;
    private float dis;

    private float time;
    private float speed;

    public void SetPool(BossBulletPool _effectPool)
    {
        effectPool = _effectPool;
    }

    public void SetPosition(Vector3 _pt, Color _color, Vector2 _dir, int count, float scaleSize)
    {
        // The point is jittered by up to ±0.02 on x and y, and z is forced to 0.
        _pt.Set(_pt.x + Random.Range(-0.02f, 0.02f), _pt.y + Random.Range(-0.02f, 0.02f), 0.0f);
        
        for (int i = 0; i < count; i++)
        {            
            pt = _pt;
            // The y value is redrawn from 0 to 2 for each piece, while x stays as the caller
            // passed it.
            _dir.y = Random.Range(0.0f, 2.0f);
            dir = _dir;

            CreatePiece(pt, i%2, scaleSize, _color);
        }
        this.gameObject.SetActive(false);        
    }

    private void CreatePiece(Vector3 pt, int num, float scaleSize, Color _color)
    {


        BossParticlePiece _effectPop = effectPool.Pop_BeShot2Piece();
        // If the pool has no piece to give, this one is skipped and the loop still tries the rest.
        if (_effectPop == null)
            return;

        _effectPop.transform.position = pt;
        dis = Random.Range(1.0f, 2.5f);
        time = Random.Range(3.0f, 4.0f);
        speed = dis / time;
        
        _effectPop.SetPosition(_color, scaleSize, dir);
    }
    
}
