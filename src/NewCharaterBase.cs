/*
 * Shared character base that finds the child objects (gun, life, foot, body), keeps its own
 * UnitData copy and runs health, ammo, skill, movement, jump and landing logic for subclasses.
 * Awake resolves children by fixed index. SetAttackElement supplies the GunLocker and SkilleZip
 * that firing and skills call into, and must run before SetData, which reads skilleZip for the
 * cooldown. SetGaugeImage supplies the bar UI used by MyHP, DamageCheck and ReRoad. skilleState
 * ties the skill system together: -1 cooling down, 0 ready, 1 rushing, 4 invincible.
 */
using UnityEngine;
using UnityEngine.UI;

//캐릭터
public class NewCharaterBase : UnitBase
{
    /// <summary>
    /// A fresh instance created in SetData and filled from the passed data; SetLevel scales this
    /// instance.
    /// </summary>
    [SerializeField] UnitData unitData;

    public UnitData Data
    {
        get
        {
            return unitData;
        }
    }

    [SerializeField]
    protected CharacterType characterType;
    public CharacterType CharacterType
    {
        get
        {
            return characterType;
        }
    }

    [SerializeField]
    protected TypeOfGun typeOfGun;
    public TypeOfGun GunType
    {
        get
        {
            return typeOfGun;
        }
    }

    /// <summary>
    /// Set by subclasses together with their own state machine; GetCurrentState returns it as an
    /// int.
    /// </summary>
    protected CurrentState currentState;

    private GunLocker gunLocker;
    internal SkilleZip skilleZip;

    private CapsuleCollider2D _capsuleCollider2D;//발판용
    private BoxCollider2D _boxCollider2D;//몸통용
    private Transform barImage;
    public Transform Bar
    {
        get
        {
            return barImage;
        }
    }

    public Vector3 GunPosition
    {
        get
        {
            return shootPosition.position;
        }
    }

    public Vector2 Direction
    {
        get
        {
            return dir;
        }
    }

    public int GetCurrentBulletCount
    {
        get
        {
            return currentBullet;
        }
    }

    public bool Death
    {
        get
        {
            return death;
        }
    }

    private Transform gunPosition;
    private Transform shootPosition;
    private Transform foot;//보카보카
    private ParticleSystem zenEffect;

    private Image myBulletGauge;
    private Image mySkillebar;
    private Transform reRoadImage;

    private Vector2 colSize;
    private Vector3 bulletAngle;
    private Vector3 currentPosition;


    /// <summary>
    /// Heading for Movement and DieMove, which add dir × moveSpeed × deltaTime each frame, so the
    /// length of dir scales speed.
    /// </summary>
    internal Vector3 dir;
    /// <summary>
    /// Counts up only while the magazine is empty and drives the reload gauge until it passes
    /// reRoadTime.
    /// </summary>
    private float reRoadDelay = 0; // 재장전 딜레이
    public int currentBullet; // 현재 총알 개수
    private float moveDelay = 0;
    private float skilleTime;
    /// <summary>
    /// Time charged toward skilleTime while skilleState is -1; it is reset when the skill becomes
    /// ready.
    /// </summary>
    internal float skilleDelay;
    /// <summary>
    /// One timer shared by the rush, invincibility and teleport skills; each resets it when it
    /// finishes.
    /// </summary>
    private float activeSkilleDelay;

    /// <summary>
    /// -1 cooldown, 0 ready for CreateSkille, 1 rush active, 4 invincible; SetSCheck can set any
    /// other value.
    /// </summary>
    internal int skilleState = 0;

    private float noFireDelay;//안쏜시간 딜레이/탄창초기화 딜레이
    private float zenEffectDelay;//해당 딜레이만큼있어야 힐 문구를 띄움
    private float healDelay;//보라색 이펙트 게이지 보여준 후 체력을 채워가기위한 딜레이
    private bool hitMeDamage;//자신에게 데미지가 들어왔는지 중복작동 방지
    private bool death = false;

    public string gender;
    public bool seeCheck = false;
    public bool targetCheck = false;
    public float reviveTime = 0;
    public LayerMask groundLayer;
    public LayerMask objLayer;
    public LayerMask attackLayer;

    private Vector2 b_gaugePosition;
    public float delayTime = 0;

    //중복사욯 했던거 넣어둠
    private GameObject bodys;
    public bool healing = false;
    public bool gunReadyOn = false;

    public bool hpZenOff = false;

    //보스 최대 거리
    public float maxDistance = 0;
    /// <summary>
    /// Teleport chooses an x between -mapSize + 1 and mapSize - 1.
    /// </summary>
    public float mapSize;
    /// <summary>
    /// Set once hp is above 20% and cleared when the medic line plays, so the line plays once per
    /// drop below 20%.
    /// </summary>
    bool medicSoundCheck = false;
    public NewCharaterBase unit;

    public float bulletHp = 0;//총알 한발이 가질 체력
    Vector3 telePosition;

    ////////////////////////////////////////// 재설정 //////////////////////////////////////////


    protected override void Awake()
    {
        base.Awake();

        #region 캐릭터 오브젝트 설정
        // Children are found by index: 0 is the gun pivot with the muzzle as its first child, 1
        // the life object with the heal particle first, 2 the foot and 3 the body. Prefabs must
        // keep this order.
        gunPosition = transform.GetChild(0);
        shootPosition = gunPosition.GetChild(0);
        lifeObj = transform.GetChild(1);
        zenEffect = lifeObj.transform.GetChild(0).GetComponent<ParticleSystem>();
        foot = transform.GetChild(2);
        bodys = transform.GetChild(3).gameObject;
        #endregion 캐릭터 오브젝트 설정

        #region 콜라이더 설정
        // The root box is the body hit box. The foot capsule is the collider that lands on ground,
        // and it becomes a trigger during jumps and knockback.
        _boxCollider2D = GetComponent<BoxCollider2D>();
        _capsuleCollider2D = foot.GetComponent<CapsuleCollider2D>();
        groundLayer = LayerMask.GetMask("Ground");
        objLayer = LayerMask.GetMask("OBJ");
        attackLayer = LayerMask.GetMask("Attack");
        #endregion 콜라이더 설정
    }
    ////////////////////////////////////////// 재설정 //////////////////////////////////////////

    protected override void Start()
    {
        base.Start();

        // characterType is also an index into GameInfo.commdersName; only values up to 5 get a
        // name and number.
        if ((int)characterType <= 5)
        {
            myName = GameInfo.commdersName[(int)characterType];
            //이지스제외 5명
            myNumber = (int)characterType;
        }

        // The parity of the type index chooses between two death sound names.
        gender = "E_DiePeople" + ((int)characterType % 2);
        moveDelay = 0.3f;
        zenEffect.Stop();
        SetDamageCheck(true);
    }

    public override void SetData<T>(T data)
    {
        base.SetData(data);

        if ((int)characterType <= 5)
        {
            myName2 = GameInfo.commdersName[(int)characterType];
            //이지스제외 5명
            myNumber = (int)characterType;
        }

        unitData = new UnitData();
        unitData.SetData(data as UnitData);

        // hp and ammo start full. moveSpeed is scaled by 0.02 here and again in Movement, which
        // recomputes it.
        hp = unitData.maxHp;
        currentBullet = unitData.maxBullet;

        Rigid2D.mass = unitData.mass;

        moveSpeed = unitData.moveSpeed * 0.02f;
        typeOfGun = (TypeOfGun)unitData.gunType;

        // skilleType indexes skilleZip.SkilleDelay for the cooldown length. Starting at -1 makes
        // the first skill wait a full cooldown.
        skilleTime = skilleZip.SkilleDelay[unitData.skilleType];
        skilleState = -1;

        reviveTime = 20f;
    }

    //총 파츠 체크
    public override void SetDamageCheck(bool on)
    {
        base.SetDamageCheck(on);
        // The gun hides whenever damage is disabled, as it is during death and rush.
        gunPosition.gameObject.SetActive(on);
    }

    public void SetLevel(int level)
    {
        unitData.level = level;
        // Factor (level+20)/20 adds 5% per level, so level 10 multiplies maxHp and both damages by
        // 1.5. Reload time is divided by (100+level)/100, so 2 s becomes about 1.82 s at level 10.
        // A second call compounds on the already scaled values.
        unitData.maxHp *= (level + 20) / 20f;
        unitData.minDamage *= (level + 20) / 20f;
        unitData.maxDamage *= (level + 20) / 20f;
        unitData.reRoadTime = (unitData.reRoadTime / (100 + level)) * 100f;
        hp = unitData.maxHp;


    }
    public void SetAttackElement(GunLocker _gunLocker, SkilleZip _skilleZip)
    {
        gunLocker = _gunLocker;
        skilleZip = _skilleZip;
    }

    public void SetGaugeImage(Transform hpBarImage)
    {
        barImage = hpBarImage;
        // Bar children by index: 0 HP fill, 1 ammo gauge, 2 reload icon, 3 skill fill.
        myHpbar = hpBarImage.GetChild(0).GetComponent<Image>();
        mySkillebar = hpBarImage.GetChild(3).GetComponent<Image>();
        myBulletGauge = hpBarImage.GetChild(1).GetComponent<Image>();
        reRoadImage = hpBarImage.GetChild(2);
        myHpbar.gameObject.SetActive(true);
        barImage.gameObject.SetActive(true);


    }

    public void CommanderVoiceSound(string soundName)
    {
        if ((int)characterType <= 5)
        {
            // The clip name is myName2 plus the suffix, such as _damage or _medic; types above 5
            // play nothing.
            SoundSystem._instence.PlayCommanderVoiceSound(myName2 + soundName, this.transform.position);
        }
    }

    public virtual int GetCurrentState()
    {
        return (int)currentState;
    }

    /// <summary>
    /// Empty hook; subclasses map the integer onto their own states.
    /// </summary>
    public virtual void SetState(int state)
    {

    }

    ////////////////////////////////////////// 재설정 //////////////////////////////////////////
    //힐링
    public void SetHealingLife(bool on)
    {
        healing = on;
    }
    public bool GetHealingLife()
    {
        return healing;
    }
    public BoxCollider2D BCol()
    {
        return _boxCollider2D;
    }
    public CapsuleCollider2D FCCol()
    {
        return _capsuleCollider2D;
    }
    ////////////////////////////////////////// 재설정 //////////////////////////////////////////

    //아래점프
    public void DownJump()
    {
        // Moves the unit 0.05 down in place without touching its velocity.
        currentPosition = transform.position;
        currentPosition.y -= 0.05f;
        transform.position = currentPosition;
    }

    //바디 온/오프
    public void BodyOn(bool on)
    {
        bodys.SetActive(on);
    }
    //점프
    public void SetJump()
    {
        // Queues a jump (1) only from the grounded value 0, or from 2 once vertical speed is
        // exactly zero. Knockback's value 3 cannot queue one, and the impulse itself comes later
        // from Jump.
        if (jumping == 0 || (jumping == 2 && Rigid2D.velocity.y == 0))
        {
            jumping = 1;
        }
    }

    //리셋 HP
    public void ResetHp()
    {
        // Brings the unit back at 30% of maxHp. DamageCheck with 0 refreshes the bar, and because
        // 0 counts as damage it also restarts the regen wait.
        hp = unitData.maxHp * 0.3f;
        DamageCheck(0,transform.position);
        death = false;
        gunPosition.gameObject.SetActive(true);
    }

    public void MyHP()
    {
        // The bar follows 0.26 above the unit on every call.
        hpPosition = transform.position;
        hpPosition.y += 0.26f;
        barImage.position = hpPosition;

        // Regeneration happens only below half health. After a hit, hitMeDamage holds it off until
        // 5 s pass with no new hit; then particles start and each full second adds 5% of maxHp.
        // With maxHp 200 and hp 60, four ticks of 10 reach 100 and stop.
        if (!hpZenOff && hp < unitData.maxHp * 0.5f)
        {
            if (!hitMeDamage)
            {
                healDelay += Time.deltaTime;
                if (healDelay > 1f)
                {
                    DamageCheck(unitData.maxHp * 0.05f, transform.position);//5
                    healDelay = 0f;
                }

                if (hp >= unitData.maxHp * 0.5f)
                {
                    zenEffect.Stop();
                }
            }
            else if (hitMeDamage && !death)
            {
                zenEffectDelay += Time.deltaTime;

                if (zenEffectDelay > 5f)
                {
                    zenEffect.Play();

                    hitMeDamage = false;
                    zenEffectDelay = 0f;
                    healDelay = 0f;
                }
            }
        }

        // Death is detected here, not in DamageCheck, so hp at or below zero takes effect on the
        // next MyHP call.
        if (hp <= 0)
        {
            gunPosition.gameObject.SetActive(false);            
            death = true;
            BodyOn(false);
            damageCheck = false;
        }
    }

    //죽는 모션
    //리스폰 모션
    public void ResetFade()
    {
        BodyOn(true);
        death = false;

        gunPosition.gameObject.SetActive(true);


        Bar.gameObject.SetActive(true);
        lifeObj.gameObject.SetActive(true);

        SetFade();

    }

    public bool GetDie()
    {
        return death;
    }

    public void DamageCheck(float _damage, Vector3 pt)
    {
        // Uses hp from before this call's change: the medic line plays when hp is at or below 20%
        // after having been above it.
        if (medicSoundCheck)
        {
            if (hp <= unitData.maxHp * 0.2f)
            {
                CommanderVoiceSound("_medic");
                medicSoundCheck = false;
            }
        }
        else if (!medicSoundCheck)
        {
            if (hp > unitData.maxHp * 0.2f)
            {
                medicSoundCheck = true;
            }
        }

        // Zero counts as damage here, so a call with 0 also restarts the 5 s regen wait and stops
        // the particles.
        if (_damage <= 0) //데미지가 닳을때만 지연을 초기화, 회복할때는 하지않게끔
        {
            zenEffectDelay = 0f;
            hitMeDamage = true;
            zenEffect.Stop();
        }

        // While invincible (skilleState 4), incoming damage is cut to a tenth, so -50 becomes -5.
        if(skilleState == 4 && _damage <= 0)
        {
            _damage *= 0.1f;
        }
        DamageTextPool._instence.ShowDamage(_damage, pt);

        hp += _damage;
        // Healing is capped at maxHp. hp may drop below zero, and MyHP treats that as death.
        if (hp > unitData.maxHp)
        {
            hp = unitData.maxHp;
        }

        myHpbar.fillAmount = hp / unitData.maxHp;
    }
    public void KnockBack(Transform collision, float unitDamage)
    {
        Rigid2D.velocity = Vector2.zero;
        // Pushes along the attacker's facing with strength 15·d/(d+maxHp)+3. Damage 50 against
        // maxHp 100 gives 15·50/150 + 3 = 8.
        Rigid2D.AddForce(collision.transform.right * (((unitDamage) / (unitDamage + unitData.maxHp)) * 15 + 3), ForceMode2D.Impulse);
    }

    public void SuperKnockBack(Transform collision, float knockBackValue)
    {
        // The foot becomes a trigger so the unit passes through colliders while thrown. jumping 3
        // stops SetJump from queuing a jump until DropCheck lands and sets 0.
        FCCol().isTrigger = true;
        Rigid2D.velocity = Vector3.zero;
        power.Set((transform.position - collision.transform.position).normalized.x, Random.Range(1f, 1f));
        // Force is the horizontal part of the unit vector away from the source and 1 upward, times
        // an integer of 16 or 17, times knockBackValue.
        Rigid2D.AddForce(power * Random.Range(16, 18) * knockBackValue, ForceMode2D.Impulse);
        jumping = 3;
    }

    //게임 정보
    public void SetAngle()
    {
        // Copies the body's y rotation into the gun so the aim flips with the facing; z keeps the
        // last angle set by SetGun.
        bulletAngle.y = transform.eulerAngles.y;
        gunPosition.transform.eulerAngles = bulletAngle;
    }

    //위치 설정
    public void SetGun(float _r)
    {
        bulletAngle.z = _r;

        // When the body faces y = 180, the given angle is negated before it is applied.
        if (180 == transform.eulerAngles.y)
        {
            bulletAngle.z = _r * -1;
        }

        gunPosition.transform.eulerAngles = bulletAngle;
    }

    //총알 개수
    public int GetBulletCount()
    {
        return currentBullet;
    }

    public void SetGunReady(bool _on)
    {
        gunReadyOn = _on;
    }

    public bool GetGunReady()
    {
        return gunReadyOn;
    }
    //총쏨
    public void CreateBullet(string _tag)
    {
        // Sniper fire stops the run animation. moveDelay is reset below, so Movement restarts
        // running only after 0.3 s.
        if (typeOfGun == TypeOfGun.SNIPERRIFLE)
        {
            Ani.SetBool("Run", false);
        }
        SoundSystem._instence.PlayEffectSound("E_Gun" + (int)typeOfGun, this.transform);
        // The projectile is spawned with the current gun angle and muzzle position, and _tag is
        // passed through to GunLocker.
        gunLocker.CreateBullet(typeOfGun, this, bulletAngle, GunPosition, unitData.bulletDistance, unitData.bulletSpeed, unitData.maxDamage, unitData.minDamage, unitData.errorAngle, _tag, bulletHp);
        currentBullet -= 1;
        noFireDelay = 0;

        // The gauge shows the remaining share; 3 of 10 rounds gives 0.3.
        myBulletGauge.fillAmount = (float)currentBullet / (float)unitData.maxBullet;

        moveDelay = 0;
        gunReadyOn = false;
    }

    //움직임
    public void Movement()
    {
        // Moving against the facing direction drops speed to 70% of normal.
        if (transform.right.x > 0 && dir.x < 0 || (transform.right.x < 0 && dir.x > 0))
        {
            this.moveSpeed = unitData.moveSpeed * 0.02f * 0.7f;
        }
        else
        {
            this.moveSpeed = unitData.moveSpeed * 0.02f;
        }


        // A sniper with a seen target and targetCheck walks only once 0.3 s have passed since its
        // last shot. A light machine gun with a target moves at half speed.
        if (typeOfGun == TypeOfGun.SNIPERRIFLE && TargetOn() && targetCheck)
        {
            moveDelay += Time.deltaTime;
            if (moveDelay > 0.3f)
            {
                if (!Ani.GetBool("Run"))
                {
                    Ani.SetBool("Run", true);
                }

                transform.position += dir * Time.deltaTime * moveSpeed;
            }
        }
        else if (typeOfGun == TypeOfGun.LIGHTMACHINEGUN && TargetOn()) // 경기관총
        {
            transform.position += dir * Time.deltaTime * (moveSpeed * 0.5f);
        }
        else
        {
            transform.position += dir * Time.deltaTime * moveSpeed;
        }
    }

    //움직임
    public void DieMove()
    {

        transform.position += dir * Time.deltaTime * moveSpeed;

    }

    //점프
    public void Jump(float jValue = 0)
    {
        // Without a power, the call is ignored in the grounded state 0, so the queued 1 from
        // SetJump is needed. An explicit power always jumps.
        if (jumping == 0 && jValue == 0)
            return;
        jValue = jValue == 0 ? unitData.jumpPower : jValue;
        // The foot turns into a trigger to pass through colliders while rising. Clearing velocity
        // first gives each jump the same impulse.
        FCCol().isTrigger = true;
        SoundSystem._instence.PlayEffectSound("E_Jump", this.transform);
        Rigid2D.velocity = Vector2.zero;
        Rigid2D.AddForce(Vector2.up * jValue, ForceMode2D.Impulse);
        jumping = 2;
    }

    //재장전
    public void ReRoad()
    {
        // Two reload paths: an idle top-up once reRoadTime passes without a shot, and a forced
        // reload whose gauge fills while the magazine is empty.
        noFireDelay += Time.deltaTime; // 안쏜시간 카운팅

        // On the idle path the gauge appears full after reRoadTime and the magazine refills 0.1 s
        // later; with reRoadTime 2, that is about 2.1 s without firing.
        if (currentBullet != unitData.maxBullet && noFireDelay > unitData.reRoadTime)
        {
            // ui 총알카운팅이 없고 카운팅이 0이 아니면
            if (!myBulletGauge.gameObject.activeInHierarchy && myBulletGauge.fillAmount != 1f)
            {
                myBulletGauge.gameObject.SetActive(true);
                SoundSystem._instence.PlayEffectSound("E_ReRoad" + (int)typeOfGun, this.transform);
                myBulletGauge.fillAmount = 1f;
                reRoadImage.gameObject.SetActive(true);
            }

            if (noFireDelay > unitData.reRoadTime + 0.1f)
            {
                currentBullet = unitData.maxBullet;
                myBulletGauge.gameObject.SetActive(false);
                reRoadImage.gameObject.SetActive(false);

                noFireDelay = 0; // 안쏜 시간 초기화
            }
        }

        // 현재 탄창의 개수가 0이면
        if(GetBulletCount() <= 0)
        {
            // gauge ui가 비활성화 상태면 활성화상태로 변경
            if (!myBulletGauge.gameObject.activeInHierarchy)
            {
                myBulletGauge.gameObject.SetActive(true);
            }

            // Fill is reRoadDelay / reRoadTime, so 1 s into a 2 s reload shows 0.5.
            reRoadDelay += Time.deltaTime; // 재장전 딜레이
            myBulletGauge.fillAmount = reRoadDelay / unitData.reRoadTime; // 게이지에 시간표현

            // 재장전 딜레이가 재장전시간보다 높아지면
            if (reRoadDelay > unitData.reRoadTime)
            {
                reRoadImage.gameObject.SetActive(true);
                SoundSystem._instence.PlayEffectSound("E_ReRoad" + (int)typeOfGun, this.transform);
                reRoadDelay = 0;
                currentBullet = unitData.maxBullet;
                myBulletGauge.fillAmount = 1f;
                myBulletGauge.gameObject.SetActive(false);

                noFireDelay = 0; // 안쏜 시간 초기화
            }
        }

        


        // The skill cooldown is ticked inside ReRoad, so skills recharge only on frames where
        // ReRoad is called.
        if (skilleState == -1)
        {
            skilleDelay += Time.deltaTime;
            mySkillebar.fillAmount = skilleDelay / skilleTime;
            if (skilleDelay > skilleTime)
            {
                skilleState = 0;
                skilleDelay = 0;
            }
        }
    }

    //시야
    public bool TargetOn()
    {
        return seeCheck;
    }
    public void SetTargetOn(bool on)
    {
        seeCheck = on;
    }

    public float GetReviveTime()
    {
        // Inversely proportional to speed: moveSpeed 50 gives 2.
        return 100f / unitData.moveSpeed;
    }

    public void Revive()
    {
        BodyOn(true);
        ResetHp();
        MyHP();

        // Setting None and then FreezeRotation clears any position locks and keeps only rotation
        // locked.
        Rigid2D.isKinematic = false;
        Rigid2D.constraints = RigidbodyConstraints2D.None;
        Rigid2D.constraints = RigidbodyConstraints2D.FreezeRotation;

        Bar.gameObject.SetActive(true);
        Ani.SetBool("Death", false);
        // The unit stands still until something sets a new heading.
        dir = Vector3.zero;
    }

    public void SetSCheck(int num)
    {
        skilleState = num;
    }

    //스킬
    public void RuSh()
    {
        transform.position += transform.right * 6 * Time.deltaTime;
    }

    
    public void CreateSkille(string _tag)
    {
        // Acts only when ready (0). Jump-dependent skills do nothing in the wrong jump state and
        // stay ready until the next call.
        if (skilleState == 0 || ((int)TypeOfSkille.M_TELEPORT == unitData.skilleType && skilleState == 0))
        {
            switch ((TypeOfSkille)unitData.skilleType)
            {
                case TypeOfSkille.BOOM:
                    SoundSystem._instence.PlayEffectSound("E_ThrowBomb", this.transform);
                    // Bomb damage is maxDamage / attackSpeed; the heal below uses four times that.
                    skilleZip.BOOM(this, unitData.maxDamage / unitData.attackSpeed, _tag);
                    skilleState = -1;
                    break;
                case TypeOfSkille.RUSH:

                    if (jumping == 0)
                    {
                        SoundSystem._instence.PlayEffectSound("E_Dash", this.transform);
                        // Rush turns off damage and the gun; ActiveSkille moves the unit and
                        // restores both after 0.1 s.
                        SetDamageCheck(false);
                        skilleState = 1;
                        skilleZip.RushEffect(transform, SpriteRender.sprite);
                    }
                    break;
                case TypeOfSkille.SHIELD:
                    SoundSystem._instence.PlayEffectSound("E_Wall", this.transform);
                    skilleZip.SHIELD(transform, _tag);
                    skilleState = -1;
                    break;
                case TypeOfSkille.DOUBLEJUMP:
                    // Unlike M_DOUBLEJUMP, this skill also works from the ground state 0 and
                    // leaves jumping at 1 instead of 2.
                    if (jumping == 2 || jumping == 0)
                    {
                        Jump(unitData.jumpPower);
                        jumping = 1;
                        skilleZip.JumpEffect(transform, SpriteRender.sprite);
                        skilleState = -1;
                    }
                    break;
                case TypeOfSkille.INVINCIBILITY:
                    SoundSystem._instence.PlayEffectSound("E_Shield", this.transform);
                    skilleZip.INVINCIBLE(transform, 10f);
                    skilleState = 4;
                    break;
                case TypeOfSkille.HEAL:
                    SoundSystem._instence.PlayEffectSound("E_Heal", this.transform);
                    skilleZip.HEAL(this, unitData.maxDamage * 2 * 2 / unitData.attackSpeed, _tag);
                    skilleState = -1;
                    break;
                case TypeOfSkille.M_BOOM:
                    SoundSystem._instence.PlayEffectSound("E_ThrowBomb", this.transform);
                    skilleZip.BOOM(this, unitData.maxDamage / unitData.attackSpeed, _tag);
                    skilleState = -1;
                    break;
                case TypeOfSkille.M_RUSH:
                    if (jumping == 0)
                    {
                        SoundSystem._instence.PlayEffectSound("E_Dash", this.transform);
                        SetDamageCheck(false);
                        skilleState = 1;
                        skilleZip.RushEffect(transform, SpriteRender.sprite);
                    }
                    break;
                case TypeOfSkille.M_SHIELD:
                    SoundSystem._instence.PlayEffectSound("E_Wall", this.transform);
                    skilleZip.SHIELD(transform, _tag);
                    skilleState = -1;
                    break;
                case TypeOfSkille.M_DOUBLEJUMP:
                    if (jumping == 2)
                    {
                        Jump(unitData.jumpPower);
                        skilleZip.JumpEffect(transform, SpriteRender.sprite);
                        skilleState = -1;
                    }
                    break;
                case TypeOfSkille.M_INVINCIBILITY:
                    SoundSystem._instence.PlayEffectSound("E_Shield", this.transform);
                    skilleZip.INVINCIBLE(transform, 10f);
                    skilleState = 4;
                    break;
                case TypeOfSkille.M_HEAL:
                    SoundSystem._instence.PlayEffectSound("E_Heal", this.transform);
                    skilleZip.HEAL(this, unitData.maxDamage * 2 * 2 / unitData.attackSpeed, _tag);
                    skilleState = -1;
                    break;
                case TypeOfSkille.M_TELEPORT:
                    // activeSkilleDelay grows every frame for this skill type. After 10 s the
                    // teleport effect starts; after 11.5 s the unit moves to a random x inside the
                    // map and the timer restarts. Each time this case runs, it ends by throwing a
                    // bomb of five times maxDamage and going into cooldown.
                    if (activeSkilleDelay > 10f)
                    {
                        if (!skilleZip.teleportOn)
                        {
                            skilleZip.TelePort(this);
                            skilleZip.teleportOn = true;
                        }
                        if (activeSkilleDelay > 11.5f)
                        {
                            skilleZip.teleportOn = false;
                            skilleZip.TelePort(this);

                            telePosition = transform.position;
                            telePosition.x = Random.Range(-mapSize + 1, mapSize - 1);//맵 사이즈를 받아와서 range
                            transform.position = telePosition;


                            activeSkilleDelay = 0f;

                        }
                    }

                    SoundSystem._instence.PlayEffectSound("E_ThrowBomb", this.transform);
                    skilleZip.BOOM(this, unitData.maxDamage * 5, _tag);
                    skilleState = -1;
                    break;

            }
        }
    }

    public void ActiveSkille()
    {
        // Rush moves 6 units per second along the facing for about 0.1 s, roughly 0.6 units, then
        // goes into cooldown.
        if (skilleState == 1)
        {
            activeSkilleDelay += Time.deltaTime;
            if (activeSkilleDelay <= 0.1f)
            {
                RuSh();
            }
            else if (activeSkilleDelay > 0.1f)
            {
                skilleState = -1;
                activeSkilleDelay = 0;
                SetDamageCheck(true);
            }
            skilleZip.DustRushEffect(transform, foot.position);
        }
        // Invincibility lasts until this timer reaches 10 s, then the cooldown starts.
        if (skilleState == 4)
        {
            activeSkilleDelay += Time.deltaTime;
            if (activeSkilleDelay >= 10f)
            {
                skilleState = -1;
                activeSkilleDelay = 0f;
            }
        }

        if (unitData.skilleType == (int)TypeOfSkille.M_TELEPORT)
        {
            activeSkilleDelay += Time.deltaTime;
        }
    }

    public bool GetDamageCheck()
    {
        return damageCheck;
    }

    public void DropCheck()
    {
        // Looks ahead by the distance the fall covers this frame. A hit on a Col-tagged ground
        // object snaps the unit onto it, stops it and sets jumping to 0.
        maxDistance = Rigid2D.velocity.y * Time.deltaTime * -1;
        colSize = _capsuleCollider2D.size;
        RaycastHit2D rayHit = Physics2D.CapsuleCast(foot.position, colSize, CapsuleDirection2D.Horizontal, 0, Vector2.down, maxDistance, groundLayer);

        if (rayHit.transform != null)
        {
            if (rayHit.transform.CompareTag("Col"))
            {
                SoundSystem._instence.PlayEffectSound("E_Landing", this.transform);
                // Subtracting the foot's local offset places the root so that the foot sits on the
                // contact point.
                transform.position = rayHit.point + (Vector2)foot.localPosition * -1;
                Rigid2D.velocity = Vector2.zero;
                jumping = 0;
            }
        }
    }
}
