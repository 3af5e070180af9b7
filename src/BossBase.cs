/*
 * Drives a boss unit: SetMyInfo fixes its size tier, position and pools, then SetData scales the
 * base stats by BossManager tables for that tier and revives it. SetDamage is the central hit
 * path: it shows damage text, applies knockback, updates the floating bar and boss panel, and
 * spawns mini bosses at falling hp thresholds. On the killing hit it also pays rewards and plays
 * the death effects. Movement helpers keep dir and the sprite's facing in step, and Find retargets
 * the nearest visible adversary every three seconds. Effects come from the shared BossBulletPool,
 * and MyHP must run each frame to clear the red hit flash.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossBase : UnitBase
{
    private BossData2 bossData;
    private float maxHp;
    private float[] jumpPowers;
    private float[] speeds;
    private float damage;
    private BoxCollider2D _boxCollider2D;
    private BoxCollider2D foot_boxCollider2D;
    private GameObject weekNess;
    public BossBulletPool bulletPool;
    private BossPool bossPool;
    public BossType bossType;
    public BossName bossName;
    /// <summary>
    /// Size tier, also used as a 1-based index into the BossManager multiplier tables, so it must
    /// be at least 1 before SetData runs.
    /// </summary>
    public int myScale = 0;
    /// <summary>
    /// Hp level below which the next grounded hit spawns mini bosses; it drops by 40% of maxHp each
    /// time it fires.
    /// </summary>
    public float minienCall;
    public Vector3 dir;
    float lookDis;
    float viewDis;
    float targetDis;
    public Transform charObj;
    public int hitCount;
    LayerMask charLayer;
    GameObject life;
    float jumpMultiple;
    public bool setOn = false;
    public float knockBackValue = 0;
    public Color myColor;
    private ShowBossHp showObj;
    private Image showBossHp;
    /// <summary>
    /// Gates the death block in SetDamage and the boss panel update, so rewards apply once per
    /// life.
    /// </summary>
    private bool lifeOn = false;
    private bool activeOn = false;
    private Vector2 impactPower;
    private float delay = 0;

    private float delayBeShot = 0;
    private bool beShotOn = false;

    private int myMoney;

    public BossData2 Data
    {
        get
        {
            return bossData;
        }
    }

    public float[] JumpPower
    {
        get
        {
            return jumpPowers;
        }
    }

    public float[] Speed
    {
        get
        {
            return speeds;
        }
    }
    public float Damage
    {
        get
        {
            return damage;
        }
    }
    protected override void Awake()
    {
        base.Awake();
        weekNess = transform.GetChild(0).gameObject;
        _boxCollider2D = transform.GetComponent<BoxCollider2D>();
        life = transform.GetChild(1).gameObject;
        foot_boxCollider2D = transform.GetChild(2).GetComponent<BoxCollider2D>();
        charLayer =  LayerMask.GetMask("Player");
    }
    protected override void Start()
    {
        base.Start();
        moveSpeed = 10;
        dir = Vector3.left;
    }

    //---------- 박스 콜라이더 -------------
    public void SetBoxColSize(Vector2 oxy, Vector2 sxy)
    {
        BCol().offset = oxy;
        BCol().size = sxy;
    }
    public virtual void SetState(int num)
    {
        // Only nonzero states are checked against hp; state 0 never replays Death here.
        if (num != 0)
        {
            if (hp <= 0)// hp 0에서 곧바로 비활동화 할 때는 이거 때문에 애니메이션이 돌아감
            {
                Ani.Play("Death");
            }
        }
    }
    //---------- 발 먼지 이펙트 ------------
    //----------------------오브젝트 풀---------
    public void CreateDust(int _dir = 1)
    {
        DustEffect dustEffect = bulletPool.Pop_DustEffect();
        // Returns silently when every dust object is in use, because the pool never grows.
        if (dustEffect == null)
        {
            return;
        }
        dustEffect.transform.eulerAngles = transform.eulerAngles;
        // Vertical size grows with the tier while horizontal stays 0.5 to 1, so a tier 3 boss gets
        // ys between 0.9 and 2.4.
        float ys = Random.Range(0.3f, 0.8f) * myScale;
        float xs = Random.Range(0.5f, 1f);
        dustEffect.SetPosition(foot_boxCollider2D.transform.position, -transform.right * _dir, myScale, ys / xs, xs);
    }
    public void SetShowBoss(ShowBossHp _showObj, int num, Image _hp)
    {
        showObj = _showObj;
        showBossHp = _hp;
        myNumber = num;
    }

    void ShowBoss()
    {
        if (!showObj.gameObject.activeSelf)
        {
            showObj.gameObject.SetActive(true);
        }
        // The panel's boss type is set only when GetBossHp reports true for this boss's number,
        // but the fill amount is refreshed on every call.
        if (showObj.GetBossHp(myNumber))
        {
            showObj.SetBossHp((int)bossName); // type 확인 
        }
        showBossHp.fillAmount = hp / maxHp;
    }

    public void Landing()
    {
        // Ten pops alternating both directions; fewer appear if the dust pool runs out.
        for (int i = 0; i < 5; i++)
        {
            CreateDust(1);
            CreateDust(-1);
        }
    }

    public void ResetFade()
    {    
        SetFade();
    }

    public void MyHP()
    {
        hpPosition = transform.position;
        // The bar rises with size: tier 3 gives 0.076 + 0.3 = 0.376 above the boss position.
        hpPosition.y += 0.076f + myScale * 0.1f;
        myHpbar.transform.position = hpPosition;
        // The red flash started by BeShot2Effect only times out through this call, so MyHP must be
        // called every frame.
        if (beShotOn) BeShot3Effect();
    }
    public void SetHp(Image _hp,Vector3 sc)
    {
        myHpbar = _hp;
        // Adds to the current scale, so repeated calls accumulate.
        myHpbar.transform.localScale += sc;
    }

    public void GetMoney()
    {
        // The lifetime gold counter in achievement slot 15 is raised and saved first, and that
        // running total, not this boss's payout, is what goes to leaderboard 0.
        Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[15].condition += myMoney;
        Singleton<AchieveMentManager>._instence.SaveAchieveMent();

        Singleton<GameInfo>._instence.gold += myMoney;
        Singleton<SteamData>._instence.steamLeaderBoards[0].UpdateScore(Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[15].condition);
    }
    
    public void WeekNess(bool on)
    {
        weekNess.SetActive(on);
    }

    public BoxCollider2D BCol()
    {
        return _boxCollider2D;
    }

    public BoxCollider2D FCol()
    {
        return foot_boxCollider2D;
    }

    /** Set Data **/
    public override void SetDamageCheck(bool on)
    {
        base.SetDamageCheck(on);
    }
    public bool GetDamageCheck()
    {
        return damageCheck;
    }
    public void SetDie(bool on) // true는 생기기, false는 죽기. 
    {
        // A boss still airborne from Jump gets a horizontal shove through DieMove before its life
        // object toggles.
        if (jumping > 0)
        {
            DieMove();
        }
        life.SetActive(on);
        lifeOn = on;
    }

    public bool LifeCheck()
    {
        return lifeOn;
    }
    public override void SetData<T>(T data)
    {
        if (fadeOn) ResetFade();
        bossData = data as BossData2;

        // maxHp and mass both scale by the multipleMass table; every table here is indexed with
        // myScale - 1, so SetMyInfo must run first.
        maxHp = bossData.maxHp * Singleton<BossManager>._instence.multipleMass[myScale-1];
        damage = bossData.damage * Singleton<BossManager>._instence.multipleDamage[myScale - 1];
        Rigid2D.mass = bossData.mass * Singleton<BossManager>._instence.multipleMass[myScale - 1];
        knockBackValue = Singleton<BossManager>._instence.multipleKnockBack[myScale - 1];
        jumpMultiple = Singleton<BossManager>._instence.multipleJumpPower[myScale - 1];
        myMoney = Singleton<BossManager>._instence.money[myScale-1];

        hp = maxHp;
        minienCall = maxHp - maxHp * 0.6f;
        transform.localScale = Vector3.one * myScale;
        jumpPowers = bossData.jumpPower;
        speeds = bossData.speed;
        Rigid2D.gravityScale = bossData.gravity;
        gameObject.SetActive(true);
        SetDie(true); // 부활 혹은 계속 죽이기
        SetDamageCheck(true);
        myColor = Singleton<BossManager>._instence.bossColor[(int)bossName];
        // This later assignment is the one that holds: with maxHp 1000 the first mini-boss
        // threshold is 740.
        minienCall = maxHp - maxHp * 0.26f;
        transform.localScale = Vector3.one * myScale;
    }
    public void SetDirection(int num)
    {
        // Odd numbers face right and even numbers face left through rot; a negative odd number
        // gives -1 here, matches neither branch and leaves facing unchanged.
        if (num % 2 == 1)
        {
            transform.eulerAngles = Vector3.zero;
            dir.x = 1;
        }
        else if (num % 2 == 0)
        {
            transform.eulerAngles = rot;
            dir.x = -1;
        }
    }
    
    public void SetDie()
    {
        SetDamageCheck(false);
        WeekNess(false);
        GetComponent<BoxCollider2D>().enabled = false; // 생존 유무
    }

    public void SetDir()
    {
        // Snaps dir to a pure horizontal unit; a dir.x of exactly zero stays zero, so Movement
        // then has no horizontal motion.
        if(dir.x > 0)
        {
            dir.x = 1;
            transform.eulerAngles = Vector3.zero;
        }else if(dir.x < 0)
        {
            dir.x = -1;
            transform.eulerAngles = rot;
        }
        dir.y = 0;
    }
    public void SetDir(Vector3 target)
    {
        // Unlike SetDir(), this keeps the vertical component, so later Movement can be diagonal.
        dir = (target - transform.position).normalized;
        if (dir.x > 0)
        {
            transform.eulerAngles = Vector3.zero;
        }else if (dir.x < 0)
        {
            transform.eulerAngles = rot;
        }
    }
    public void SetMoveSpeed(float min, float max)
    {
        // Integer Random.Range excludes its upper bound, hence max + 1; min 50 and max 100 give
        // 1.00 to 2.00 in 0.02 steps, and fractional bounds are truncated first.
        moveSpeed = Random.Range((int)min,(int)max + 1) * 0.02f;
    }
    
    public void Movement()
    {
        transform.position += dir * moveSpeed * Time.deltaTime;
    }
    public void KnockBack(AttackDamage attackDamage, float unitDamage)
    {
        // The impulse is damage's share of maxHp plus 2.5: 100 damage on a 900 hp boss gives
        // 100/1000*10 + 2.5 = 3.5, and it stays below 12.5 however large the hit.
        Rigid2D.AddForce(attackDamage.transform.right * (unitDamage / (maxHp + unitDamage) * 10 + 2.5f), ForceMode2D.Impulse);
    }

    public void SetDamage(AttackDamage attackDamage, float d, Vector2 _dir, Vector3 _pt, bool weakNessDamaged=false )
    {
        SingletonOBJ<DamageTextPool>._instence.ShowDamage(-d, _pt, weakNessDamaged);
        KnockBack(attackDamage, d);
        hp -= d;
        // A dead boss's panel stays hidden when further hits land.
        if (lifeOn)
        {
            ShowBoss();
        }
        myHpbar.fillAmount = hp / maxHp;
        // Hits above 5% of maxHp cause a flinch only when the boss is grounded and alive.
        if (d > maxHp * 0.05f && jumping==0 && hp > 0)
        {
            Ani.Play("BeShot");
        }
        // One threshold is used per qualifying hit: with maxHp 1000 the thresholds are 740 then
        // 340, and the next one (-60) can never fire because hp must stay positive. A single hit
        // that drops past both still fires only once, and airborne hits leave the threshold for a
        // later hit.
        if (hp < minienCall && hp > 0 && jumping == 0)
        {
            minienCall -= maxHp * 0.4f;
            Ani.Play("BeShot");
            // Only tier 3 and above spawn minis, and Rabbit spawns two per wave.
            if (myScale > 2)
            {
                CreateMiniBoss();
                if (bossName == BossName.Rabbit) // 토끼는 np까지 미니소환.
                    CreateMiniBoss();
            }
        }


        // lifeOn gates this block, so kill counters and money are granted once even if hits keep
        // landing at hp <= 0.
        if (hp <= 0 && lifeOn)
        {
            if (myScale >= 3)
            {
                // Tier 3+ kills play a line voiced by adversary[0], chosen by the killing attack
                // owner's tag; other tags play nothing.
                if (attackDamage.GetOwner().tag == "Player")
                {
                    SingletonOBJ<SoundSystem>._instence.PlayEffectSound(adversary[0].myName2 + "_boast", adversary[0].transform.position);
                }
                else if (attackDamage.GetOwner().tag == "Commander" || attackDamage.GetOwner().tag == "Mercenary")
                {
                    SingletonOBJ<SoundSystem>._instence.PlayEffectSound(adversary[0].myName2 + "_praise", adversary[0].transform.position);
                }
            }
            showObj.gameObject.SetActive(false);
            lifeOn = false;
            Singleton<GameInfo>._instence.enemyDieCount++;
            Singleton<AchieveMentManager>._instence.GetKillBoss(myScale);
            GetMoney();
            CreateParticle(_dir);
            Ani.Play("Death"); // 죽는상태 투명화.
            myHpbar.gameObject.SetActive(false);
            // Hides the life object and clears lifeOn; the parameterless SetDie, which disables
            // the collider, is a separate call.
            SetDie(false);
            ResetColor();
        }
    }
    
    public void ResetColor()
    {
        SpriteRender.color = Color.white;
    }
    void CreateParticle(Vector2 _dir)
    {
        BossParticle particle = bulletPool.Pop_BeShot2();
        if (particle == null)
        {
            return;
        }
        particle.gameObject.SetActive(true);
        // Particle size grows with the square of the tier, so tier 3 passes 36.
        particle.SetPosition(transform.position, myColor, _dir, 4 * myScale * myScale, myScale);
    }

    public void SetMyInfo(int scale, Vector2 pt, BossPool _bossPool, BossBulletPool _bulletPool)
    {
        transform.position = pt;
        myScale = scale;
        bossPool = _bossPool;
        bulletPool = _bulletPool;
    }
    public bool GetFadeOn()
    {
        return fadeOn;
    }

    public bool GetActiveOn()
    {
        return activeOn;
    }

    public void AppearMini()
    {
        SetFade();
        fadeOn = false;
        activeOn = true;
        // Gives a random x in [-1, 1] and an upward y in [0.1, 1], scaled by 2 to 5 times mass, so
        // the launch velocity does not depend on the mini's mass.
        power.Set(Random.Range(-1.0f, 1.0f), Random.Range(0.1f,1f));
        Rigid2D.AddForce(power * Random.Range(Rigid2D.mass * 2, Rigid2D.mass * 5), ForceMode2D.Impulse); // 점프하며 폭팔.
    }

    public void CreateMiniBoss()
    {
        bossPool.CreateMiniBoss(myScale, transform.position, (int)bossName);
    }
    
    public void Jump(float force)
    {
        // Height scales with the tier's jump multiplier. Zeroing velocity first makes each jump
        // ignore prior motion, and jumping is set to 2 with the foot collider disabled.
        Vector2 jumpPower = new Vector2(0, force * jumpMultiple);
        FCol().enabled = false;
        Rigid2D.velocity = Vector2.zero;
        Rigid2D.AddForce(jumpPower, ForceMode2D.Impulse); // 점프하며 폭팔.
        jumping = 2;

        
    }
    public void DieMove()
    {
        // Uses moveSpeed as an impulse along the facing direction only.
        Vector2 speed = new Vector2(moveSpeed * dir.x,0);
        Rigid2D.velocity = Vector2.zero;
        Rigid2D.AddForce(speed, ForceMode2D.Impulse);
    }
    
    public void Bounce(Collision2D collision)
    {
        // Keeps the current vertical velocity but replaces x with the collided object's facing, so
        // the boss is pushed and turned the way that object faces.
        impactPower = Rigid2D.velocity;
        impactPower.x = collision.transform.right.x;
        dir.x = collision.transform.right.x;
        SetDir();
        Rigid2D.AddForce(impactPower * jumpMultiple, ForceMode2D.Impulse);
    }

    public void Find()
    {
        delay += Time.deltaTime;
        // delay accumulates frame time, so a search runs roughly every three seconds instead of
        // every frame.
        if(delay > 3)
        {
            FIndEnemy();
            delay = 0;
        }
    }
    public void FIndEnemy()
    {
        // 적 탐색
        lookDis = -1;
        // lookDis -1 means no target yet. Only adversaries within 120 units whose second child is
        // active count, and the closest one wins. charObj keeps its old target when none qualify,
        // and SetDir flattens the new dir to horizontal.
        viewDis = 120;
        for (int i = 0; i < adversary.Count; i++)
        {
            if (Vector2.Distance(adversary[i].transform.position, transform.position) < viewDis && adversary[i].transform.GetChild(1).gameObject.activeInHierarchy)
            {
                targetDis = Vector2.Distance(adversary[i].transform.position, transform.position);
                if (targetDis < lookDis || lookDis == -1)
                {
                    lookDis = targetDis;
                    charObj = adversary[i].transform;

                    dir = (charObj.position - transform.position).normalized;
                    SetDir();
                }
            }
        }
    }

    public bool CheckEnemy()
    {
        for (int i = 0; i < adversary.Count; i++)
        {
            // Uses the same visibility test as FIndEnemy with a fixed 3-unit radius, and returns
            // true on the first match.
            if (Vector2.Distance(adversary[i].transform.position, transform.position) < 3 && adversary[i].transform.GetChild(1).gameObject.activeInHierarchy)
            {
                return true;
            }
        }
        return false;
    }

    public void BeShotEffect(Vector3 pt, float scale = 1)
    {
        BossBeShot bullet = bulletPool.Pop_BeShot();
        if (bullet == null)
        {
            return;
        }
        // Pop does not activate the object, so it is activated here after positioning; the sound
        // plays only when the pool had a free object.
        bullet.SetPosition(pt,scale);
        bullet.gameObject.SetActive(true);
        SingletonOBJ<SoundSystem>._instence.PlayEffectSound("Boss_Defence", transform);
    }
    
    public void BeShot2Effect(Vector3 pt, float scale = 1)
    {
        DamageEffect bullet = bulletPool.effectPool.Pop_Effect();
        if (bullet == null)
        {
            return;
        }
        // The red tint and beShotOn start a flash that BeShot3Effect clears after 0.2 s of MyHP
        // calls; scale is truncated to int for SetPosition but applied as a float to localScale.
        SpriteRender.color = Color.red;
        beShotOn = true;
        bullet.SetPosition(pt, (int)scale);
        bullet.transform.localScale = scale * Vector2.one;
    }

    public void BeShot3Effect()
    {
        delayBeShot += Time.deltaTime;
        if(delayBeShot > 0.2f)
        {
            delayBeShot = 0;
            SpriteRender.color = Color.white;
            beShotOn = false;
        }
    }
}
