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
        // Sets which layer pairs Physics2D ignores; these settings are global and last after this
        // object is gone. Pairs like 16 with 16 stop objects on the same layer from hitting each
        // other.
        Physics2D.IgnoreLayerCollision(16, 8);
        Physics2D.IgnoreLayerCollision(16, 14);
        Physics2D.IgnoreLayerCollision(16, 15);
        Physics2D.IgnoreLayerCollision(16, 11);
        Physics2D.IgnoreLayerCollision(16, 13);
        Physics2D.IgnoreLayerCollision(16, 12);
        Physics2D.IgnoreLayerCollision(16, 16);
        Physics2D.IgnoreLayerCollision(17, 13);
        Physics2D.IgnoreLayerCollision(17, 12);
        Physics2D.IgnoreLayerCollision(17, 11);
        Physics2D.IgnoreLayerCollision(17, 16);
        Physics2D.IgnoreLayerCollision(17, 18);
        Physics2D.IgnoreLayerCollision(17, 17);
        Physics2D.IgnoreLayerCollision(18, 13);
        Physics2D.IgnoreLayerCollision(18, 12);
        Physics2D.IgnoreLayerCollision(18, 11);
        Physics2D.IgnoreLayerCollision(18, 18);
        Physics2D.IgnoreLayerCollision(18, 16);
        Physics2D.IgnoreLayerCollision(18, 14);
        Physics2D.IgnoreLayerCollision(18, 15);
        // Until Start has run, clearCheck is false, so ClearCheck counts nothing and reports
        // clear.
        clearCheck = true;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public bool ClearCheck()
    {
        checkCount = 0;
        if(clearCheck)
        {
            for(int i=0;i< transform.childCount;i++)
            {
                // Each child must have at least two children; the second one being active counts
                // that boss as alive. A child with fewer throws.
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
