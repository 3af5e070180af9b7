/*
 * Sets the 2D physics rules for the boss layers and reports whether every boss under this object
 * is gone. Start turns off collisions between the Boss, BossAttack and BossFoot layers and the
 * player body-part layers, ground, objects, shields and each other; ClearCheck then walks this
 * object's children.
 */
using UnityEngine;

public class CreateBoss : MonoBehaviour
{
    public BossPool bossPool;
    private Vector3 pt;
    private bool clearCheck;
    public BossName name1;
    public BossName name2;
    public bool selfChoiceBoss;
    int checkCount;
    // Start is called before the first frame update
    void Start()
    {
        // These calls change the global Physics2D layer collision matrix, so they affect every
        // object on these layers, not just this one.
        Physics2D.IgnoreLayerCollision((int)LayerNumber.Boss, (int)LayerNumber.Ground);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.Boss, (int)LayerNumber.OBJ);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.Boss, (int)LayerNumber.Shield);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.Boss, (int)LayerNumber.Head);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.Boss, (int)LayerNumber.Foot);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.Boss, (int)LayerNumber.Hand);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.Boss, (int)LayerNumber.Boss);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.BossAttack, (int)LayerNumber.Foot);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.BossAttack, (int)LayerNumber.Hand);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.BossAttack, (int)LayerNumber.Head);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.BossAttack, (int)LayerNumber.Boss);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.BossAttack, (int)LayerNumber.BossFoot);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.BossAttack, (int)LayerNumber.BossAttack);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.BossFoot, (int)LayerNumber.Foot);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.BossFoot, (int)LayerNumber.Hand);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.BossFoot, (int)LayerNumber.Head);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.BossFoot, (int)LayerNumber.BossFoot);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.BossFoot, (int)LayerNumber.Boss);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.BossFoot, (int)LayerNumber.OBJ);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.BossFoot, (int)LayerNumber.Shield);
        // clearCheck becomes true only here, so ClearCheck counts children only after Start has
        // run.
        clearCheck = true;
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Returns true when no child has its second child (index 1) active in the hierarchy; each
    /// child needs at least two children, since GetChild(1) throws otherwise. Example: index-1
    /// objects active, inactive, active give checkCount 2 and false. Before Start the loop is
    /// skipped and the result is true.
    /// </summary>
    public bool ClearCheck()
    {
        checkCount = 0;
        if(clearCheck)
        {
            for(int i=0;i< transform.childCount;i++)
            {
                if(transform.GetChild(i).GetChild(1).gameObject.activeInHierarchy)
                {
                    checkCount++;
                }
            }
        }
        if(checkCount==0)
        {
            return true;
        }
        return false;
    }
}
