using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static BattleScene;
using static GameTest;

/// <summary>
/// The battle scene ("Stage"/"SubMission") as the engine loads it: its objects with their inspector values, and
/// the prefabs they instantiate (made with PlayerLoop.NewAsset, children in the order the classes read them).
/// Pick() leaves GameInfo as the world map, leader pick and troop pick do; Build() loads the scene (Awake and
/// OnEnable run); frames then run Start and the game. Its pieces (soldiers, pools, squad, pause menu, enemies, bosses,
/// rescue) are built here for every test that makes part of a battle.
/// </summary>
internal static class BattleScene
{
    internal class Battle
    {
        public MissionCreate mission;
        public MapCreate map;
        public PlayersManager squad;
        public PCInput pc;
        public GameUI ui;
        public CameraMove cam;
        public CreateEnemy createEnemy;
        public EnemyPool enemyPool;
        public CreateBoss createBoss;
        public BossPool bossPool;
        public RescueManager rescue;
        public BigGoldBar gold;
        public Portal portal;
        public SkilleZip skills;
        public GunLocker guns;
        public Transform hpCanvas;
        public Transform touch;
        public Player Player { get { return (Player)squad.squds[0]; } }
        public T Touch<T>() where T : Component { return touch.GetComponentInChildren<T>(true); }
        /// <summary>Shows the touch controls with pad layout <paramref name="layout"/> in place of the mouse and keys,
        /// as the mobile build has them.</summary>
        public void UseTouch(int layout)
        {
            pc.gameObject.SetActive(false);
            for (int i = 0; i < 4; i++) touch.GetChild(3 + i).gameObject.SetActive(i == layout);
            touch.gameObject.SetActive(true);
        }
    }

    /// <summary>Mission kind and city as the world map picks them, leaders (-1 for none) and hired troop types
    /// (owned troops of level 1, added to the save as the shop does) as the pick scenes leave them.</summary>
    internal static void Pick(int kind, int city, int leader0, int leader1, params int[] hires)
    {
        GameInfo info = Singleton<GameInfo>._instence;
        CustomerData save = Singleton<UserData>._instence.customerData;
        info.missionInfo[0] = kind;
        info.city = city;
        info.attendLeader[0] = leader0;
        info.attendLeader[1] = leader1;
        info.cmCount = (leader0 >= 0 ? 1 : 0) + (leader1 >= 0 ? 1 : 0);
        for (int i = 0; i < 6; i++)
        {
            info.mercenaryChoiceinfo[i] = new MercenaryChoiceInfo { type = -1, num = -1 };
            if (i >= hires.Length || hires[i] < 0) continue;
            save.msData.Add(new MercenaryData { msCount = hires[i], msLevel = 1, nameNumber = i });
            info.mercenaryChoiceinfo[i] = new MercenaryChoiceInfo { type = hires[i], num = save.msData.Count - 1, life = true };
            info.msCount++;
        }
    }

    static T Add<T>(GameObject go, string field, object value) where T : Component
    {
        T c = go.GetComponent<T>() ?? go.AddComponent<T>();
        Inspector.Set(c, field, value);
        return c;
    }

    /// <summary>A fill bar as the hp prefabs hold it: 0 HP fill, 1 bullet gauge, 2 reload icon, 3 skill fill.</summary>
    internal static GameObject Bar(GameObject bar)
    {
        foreach (string part in new[] { "Hp", "Bullet", "ReRoad", "Skille" }) Child(bar, part, typeof(RectTransform), typeof(Image));
        return bar;
    }

    /// <summary>A help circle: child 1 is the fill Image with the Text as its child 0.</summary>
    internal static GameObject Circle(GameObject circle)
    {
        Child(circle, "Back", typeof(Image));
        Child(Child(circle, "Fill", typeof(Image)), "Text", typeof(Text));
        return circle;
    }

    /// <summary>A soldier as NewCharaterBase reads it: 0 gun pivot (its child 0 the muzzle), 1 life (its child 0
    /// the heal particle), 2 foot capsule, 3 body.</summary>
    internal static T Unit<T>(GameObject go, CharacterType type, string tag, string layer) where T : NewCharaterBase
    {
        go.tag = tag;
        go.layer = LayerMask.NameToLayer(layer);
        foreach (Type t in new[] { typeof(Animator), typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(BoxCollider2D) }) go.AddComponent(t);
        Child(Child(go, "Gun"), "Muzzle");
        Child(Child(go, "Life"), "Zen", typeof(ParticleSystem));
        Child(go, "Foot", typeof(CapsuleCollider2D)).transform.localPosition = new Vector3(0f, -0.2f, 0f);
        Child(go, "Body");
        T unit = go.AddComponent<T>();
        Inspector.Set(unit, "characterType", type);
        return unit;
    }

    internal static T UnitPrefab<T>(CharacterType type, string tag, string layer) where T : NewCharaterBase { return Unit<T>(Asset(type.ToString()), type, tag, layer); }

    /// <summary>The main camera with its audio listener child and the grey filter; it shows the red bar (hidden,
    /// under <paramref name="canvas"/>) as it shakes.</summary>
    internal static CameraMove MainCamera(GameObject canvas)
    {
        GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(CameraFilterPack_Color_GrayScale)) { tag = "MainCamera" };
        Child(camera, "Listener");
        CameraMove move = camera.AddComponent<CameraMove>();
        move.redBar = Hidden(canvas, "RedBar", typeof(Animator), typeof(ObjActiveOff)).GetComponent<ObjActiveOff>();
        return move;
    }

    /// <summary>The boss classes by BossName.</summary>
    internal static readonly Type[] BossKinds =
    {
        typeof(Boss_Mole), typeof(Boss_Chick), typeof(Boss_Sheep), typeof(Boss_Hedgehog), typeof(Boss_Shark), typeof(Boss_Husky),
        typeof(Boss_Diestrammena), typeof(Boss_Rabbit), typeof(Boss_Starfish), typeof(Boss_Mantis), typeof(Boss_Armadillo), typeof(Boss_HermitCrab),
    };

    /// <summary>A boss prefab: the body with its collider, then the children BossBase reads (0 weak spot, 1 life,
    /// 2 foot, 3 attack box) and the extra ones each boss reads.</summary>
    internal static BossBase Boss(BossName name)
    {
        GameObject go = Asset(name.ToString(), typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D));
        go.tag = "Boss";
        go.layer = LayerMask.NameToLayer("Boss");
        Child(go, "WeakSpot", typeof(BoxCollider2D), typeof(BossWeakNess));
        Child(go, "Life");
        Child(go, "Foot", typeof(BoxCollider2D));
        if (name == BossName.Chick)
        {
            Child(go, "Dust");
            Child(go, "Rush", typeof(BoxCollider2D), typeof(EmptyAttack));
            Child(go, "Peak", typeof(BoxCollider2D), typeof(EmptyAttack));
        }
        else Child(go, "Attack", typeof(BoxCollider2D), typeof(EmptyAttack));
        if (name == BossName.Shark) Child(go, "WeakSpot2", typeof(BoxCollider2D), typeof(BossWeakNess));
        if (name == BossName.Sheep || name == BossName.Mantis) Child(go, "Attack2", typeof(BoxCollider2D), typeof(EmptyAttack));
        if (name == BossName.Armadillo) Child(go, "CircleFoot", typeof(CircleCollider2D));
        if (name == BossName.HermitCrab) Child(go, "Shell", typeof(BoxCollider2D));
        BossBase boss = (BossBase)go.AddComponent(BossKinds[(int)name]);
        boss.bossName = name;
        return boss;
    }

    /// <summary>The bosses' pool: every boss, going under <paramref name="bossZip"/> as they spawn; the boss bullet pool
    /// with every projectile; the bosses' hp bars on the hp canvas; the boss portrait (hidden) and hp fill on
    /// <paramref name="canvas"/>.</summary>
    internal static BossPool Bosses(GameObject canvas, DamageTextPool texts, EffectPool effects, Transform bossZip)
    {
        BossBulletPool bullets = new GameObject("BossBulletPool").AddComponent<BossBulletPool>();
        bullets.effectPool = effects;
        bullets.bullet_size = 10;
        bullets.obj_moleStone = Asset<Mole_Stone>("Stone", typeof(Rigidbody2D));
        bullets.obj_needle = Asset<Hedgehog_Needle>("Needle");
        bullets.obj_bone = Asset<Husky_Bone>("Bone", typeof(Rigidbody2D));
        bullets.obj_knife = Asset<Mantis_Knife>("Knife");
        bullets.obj_water = Asset<HermitCrab_Water>("Water");
        bullets.obj_beShot = Asset<BossBeShot>("BeShot");
        bullets.obj_beShot2 = Asset<BossParticle>("Particle");
        bullets.obj_beShot2Piece = Asset<BossParticlePiece>("Piece", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CapsuleCollider2D));
        bullets.obj_dustEffect = Asset<DustEffect>("Dust", typeof(SpriteRenderer));
        bullets.dustImage = Sprites(3);
        bullets.particleImage = Sprites(4);
        BossPool pool = new GameObject("BossPool").AddComponent<BossPool>();
        pool.bulletPool = bullets;
        pool.damageTextPool = texts;
        pool.showBoss = Hidden(canvas, "ShowBossHp", typeof(RectTransform), typeof(ShowBossHp)).GetComponent<ShowBossHp>();
        pool.showBoss.bossHead = Child(pool.showBoss.gameObject, "Head", typeof(Image)).GetComponent<Image>();
        pool.showBoss.bossImages = Sprites(13, "Boss");
        pool.showHp = Child(canvas, "ShowHp", typeof(Image)).GetComponent<Image>();
        pool.bossHpCanvas = texts.transform.parent;
        pool.bossHp = Asset("BossHp", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        pool.bossZip = bossZip;
        pool.obj_boss = Enumerable.Range(0, BossKinds.Length).Select(n => Boss((BossName)n)).ToArray();
        return pool;
    }

    /// <summary>A building as BuildingCol and FloorCol read it, its pivot at the left edge of the roof: walls on the
    /// Building layer at both sides, 0 the body, 1-2 cover, 3 the floors, each an edge with a probe at either end.</summary>
    static BuildingCol Building(int n, float width)
    {
        GameObject go = Asset("Building" + n);
        go.layer = 20;
        foreach (float x in new[] { 0f, width })
        {
            BoxCollider2D wall = go.AddComponent<BoxCollider2D>();
            wall.offset = new Vector2(x, -1.5f);
            wall.size = new Vector2(0.02f, 3f);
        }
        BoxCollider2D body = Child(go, "Body", typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
        body.offset = new Vector2(width / 2f, -1.5f);
        body.size = new Vector2(width, 3f);
        for (int i = 1; i < 3; i++) Child(go, "Schanze", typeof(BoxCollider2D)).tag = "Schanze";
        GameObject floors = Child(go, "Floors");
        for (int f = 0; f < 2; f++)
        {
            GameObject floor = Child(floors, "Floor" + f, typeof(EdgeCollider2D), typeof(FloorCol));
            floor.tag = "Col";
            floor.layer = 8;
            floor.transform.localPosition = new Vector3(0f, -0.6f * f, 0f);
            floor.GetComponent<EdgeCollider2D>().points = new[] { new Vector2(0f, 0f), new Vector2(width, 0f) };
            Child(floor, "Left", typeof(BuildingCheck));
            Child(floor, "Right", typeof(BuildingCheck)).transform.localPosition = new Vector3(width, 0f, 0f);
        }
        return go.AddComponent<BuildingCol>();
    }

    static Bullet BulletAsset(int n)
    {
        GameObject go = Asset("Bullet" + n, typeof(BoxCollider2D));
        go.layer = LayerMask.NameToLayer("Attack");
        Child(go, "Sprite", typeof(SpriteRenderer));
        Child(go, "Effect", typeof(SpriteRenderer));
        return go.AddComponent<Bullet>();
    }

    /// <summary>The hp canvas the bars go on, holding the damage numbers' pool.</summary>
    internal static DamageTextPool HpCanvas()
    {
        DamageTextPool texts = Child(new GameObject("HpCanvas", typeof(RectTransform)), "DamageTextPool").AddComponent<DamageTextPool>();
        Inspector.Set(texts, "obj_text", Asset("DamageText", typeof(RectTransform), typeof(Text), typeof(DamageText)).GetComponent<Text>());
        return texts;
    }

    internal static EffectPool Effects(GameObject parent)
    {
        EffectPool effects = Child(parent, "EffectPool").AddComponent<EffectPool>();
        effects.obj_damageEffect = Asset<DamageEffect>("DamageEffect");
        effects.obj_damageEffect.material = new[] { new Material(), new Material() };
        effects.obj_damagePiece = Asset<DamagePiece>("DamagePiece", typeof(SpriteRenderer));
        effects.obj_fireEffect = Asset("FireEffect", typeof(SpriteRenderer));
        effects.obj_size = 5;
        return effects;
    }

    /// <summary>The guns: child 0 the bullet pool, child 1 the effect pool.</summary>
    internal static GunLocker Guns()
    {
        GameObject guns = new GameObject("GunLocker");
        BulletPool bullets = Child(guns, "BulletPool").AddComponent<BulletPool>();
        bullets.obj_bullet1 = BulletAsset(1);
        bullets.obj_bullet2 = BulletAsset(2);
        bullets.obj_bullet3 = BulletAsset(3);
        bullets.obj_bullet4 = BulletAsset(4);
        bullets.bullet_size = 5;
        bullets.obj_EmptyCartridge = Asset<EmptyCartridge>("EmptyCartridge", typeof(Rigidbody2D), typeof(SpriteRenderer));
        bullets.emptyCartridge_size = 5;
        Effects(guns);
        GunLocker locker = guns.AddComponent<GunLocker>();
        locker.gunSprite = Sprites(8);
        locker.gunEffect = Sprites(4);
        return locker;
    }

    /// <summary>The pool of splinters broken props throw (two, fewer than a prop may throw).</summary>
    internal static OBJDestroidPool Splinters(GameObject parent)
    {
        OBJDestroidPool splinters = Child(parent, "OBJDestroidPool").AddComponent<OBJDestroidPool>();
        splinters.obj = Asset<OBJSplinter>("Splinter", typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(CapsuleCollider2D));
        splinters.objImage = Sprites(4);
        splinters.obj_Size = 2;
        return splinters;
    }

    /// <summary>The skills: child 0 the skill pool; the teleport ufo and the prop splinters.</summary>
    internal static SkilleZip Skills(OBJDestroidPool splinters)
    {
        GameObject skills = new GameObject("SkilleZip");
        SkillePool pool = Child(skills, "SkillePool").AddComponent<SkillePool>();
        pool.boom_size = 2;
        pool.obj_boom = Asset<Boom>("Boom", typeof(Rigidbody2D), typeof(CircleCollider2D));
        GameObject barrier = Asset("Barrier", typeof(Rigidbody2D), typeof(BoxCollider2D));
        barrier.layer = LayerMask.NameToLayer("Shield");
        Child(barrier, "Sprite", typeof(SpriteRenderer));
        pool.obj_barrier = barrier.AddComponent<Barrier>();
        pool.obj_healBullet = Asset<HealBullet>("HealBullet", typeof(CircleCollider2D));
        pool.obj_boomEffect = Asset<BoomOBJ>("BoomOBJ", typeof(CircleCollider2D));
        pool.obj_boomEffect2 = Asset<BoomEffect>("BoomEffect", typeof(CircleCollider2D));
        pool.obj_healEffect = Asset("HealEffect", typeof(ParticleSystem));
        pool.obj_invincible = Asset<Invincible>("Invincible", typeof(SpriteRenderer));
        pool.obj_rushEffect = Asset<RushEffect>("RushEffect", typeof(SpriteRenderer));
        pool.obj_jumpEffect = Asset<JumpEffect>("JumpEffect", typeof(SpriteRenderer));
        pool.obj_dustEffect = Asset<DustEffect>("DustEffect", typeof(SpriteRenderer));
        pool.dustImage = Sprites(3);
        SkilleZip zip = skills.AddComponent<SkilleZip>();
        zip.shiledImage = Sprites(2);
        zip.ufo = Hidden(null, "Ufo", typeof(Animator), typeof(TelPo)).GetComponent<TelPo>();
        zip.oBJDestroidPool = splinters;
        return zip;
    }

    /// <summary>The revive zones' pool, the safe-life keeper on it; the help circles go under <paramref name="circleCase"/>.</summary>
    internal static SafeLife Lives(Transform circleCase)
    {
        LifePool lives = new GameObject("LifePool").AddComponent<LifePool>();
        lives.obj_zone = Asset<LifeZone>("LifeZone", typeof(BoxCollider2D));
        lives.obj_circle = Circle(Asset("LifeCircle", typeof(RectTransform), typeof(Animator), typeof(ObjActiveOff))).GetComponent<ObjActiveOff>();
        lives.circleCase = circleCase;
        lives.obj_helpArrow = Asset<HelpArrow>("HelpArrow", typeof(Animator));
        lives.obj_size = 2;
        SafeLife safeLife = lives.gameObject.AddComponent<SafeLife>();
        safeLife.lifePool = lives;
        return safeLife;
    }

    /// <summary>The pause menu (GameUI) on <paramref name="canvas"/>: the two control schemes (hidden until shown), the
    /// scheme picture, the volume sliders, the hidden menu with its continue button and the hidden give-up question.</summary>
    internal static GameUI PauseMenu(GameObject canvas)
    {
        GameUI ui = canvas.AddComponent<GameUI>();
        ui.uis = UI("Uis", canvas.transform).GetComponent<RectTransform>();
        Hidden(ui.uis.gameObject, "Scheme0", typeof(RectTransform));
        Hidden(ui.uis.gameObject, "Scheme1", typeof(RectTransform));
        ui.ui_Image = new[] { new Sprite("Keyboard"), new Sprite("Pad") };
        ui.showUI = Child(canvas, "ShowUI", typeof(Image)).GetComponent<Image>();
        ui.back = Child(canvas, "Bgm", typeof(Slider)).GetComponent<Slider>();
        ui.effect = Child(canvas, "Effect", typeof(Slider)).GetComponent<Slider>();
        ui.beShotEffect = UI("BeShot", canvas.transform).GetComponent<RectTransform>();
        ui.showButtonInfo = Child(canvas, "ShowButtonInfo");
        ui.buttonInfo = Child(canvas, "ButtonInfo");
        ui.menu = Hidden(canvas, "Menu");
        ui.btns = new[] { UI("Continue", ui.menu.transform, typeof(Image), typeof(Button)).GetComponent<Button>() };
        ui.btns[0].transform.position = new Vector3(960f, 540f, 0f);
        ui.CheckGiveMassage = Hidden(canvas, "GiveUp");
        return ui;
    }

    /// <summary>The squad's children: 0 and 1 the two leader seats (six leaders each, by leader number, hidden until
    /// picked: the players, then the commanders), 2 the troops.</summary>
    internal static void Seats(GameObject players, SafeLife safeLife)
    {
        Transform autoTarget = Hidden(null, "AutoTarget", typeof(SpriteRenderer)).transform;
        for (int seat = 0; seat < 2; seat++)
        {
            GameObject leaders = Child(players, "Seat" + seat);
            for (int n = 0; n < 6; n++)
            {
                GameObject leader = Hidden(leaders, GameInfo.commdersName[n]);
                if (seat == 0)
                {
                    Player p = Unit<Player>(leader, (CharacterType)n, "Player", "Player");
                    p.safeLife = safeLife;
                    p.autoTarget = autoTarget;
                }
                else Unit<Commander>(leader, (CharacterType)n, "Commander", "Player").safeLife = safeLife;
            }
        }
        Child(players, "Troops");
    }

    /// <summary>The squad (PlayersManager on <paramref name="players"/>, its seats and troops); the leaders' bars, the
    /// hires' pool and life icons, and on <paramref name="canvas"/> the pause menu and the input schemes under uiSelect
    /// (0 mouse and keys, 1 gamepad), which the squad turns on.</summary>
    internal static PlayersManager Squad(GameObject players, GameObject canvas, DamageTextPool texts, GunLocker guns, SkilleZip skills, SafeLife safeLife, CameraMove cam)
    {
        Seats(players, safeLife);
        Transform hpCanvas = texts.transform.parent;
        PlayersManager squad = players.AddComponent<PlayersManager>();
        squad.hpBar = Enumerable.Range(0, 2).Select(i => Bar(UI("Bar", Child(hpCanvas.gameObject, "Bar" + i).transform)).transform.parent.gameObject).ToArray();
        Inspector.Set(squad, "gunLocker", guns);
        Inspector.Set(squad, "skilleZip", skills);
        squad._camera = cam;
        squad.damageTextPool = texts;
        GameObject life = Asset("InGameLife", typeof(RectTransform), typeof(Image));
        Child(life, "Unit", typeof(Image));
        squad.unitLifeObj = life.AddComponent<InGameLife>();
        squad.unitLife = UI("UnitLife", canvas.transform).transform;
        squad.unitLifeImage = Sprites(12);
        MercenaryPool hires = squad.mercenaryPool = new GameObject("MercenaryPool").AddComponent<MercenaryPool>();
        hires.hpCanvas = hpCanvas;
        hires.obj_mercenary = Enumerable.Range(0, 6).Select(t => UnitPrefab<Mercenary>(CharacterType.RIFLEMAN + t, "Mercenary", "Player")).ToArray();
        foreach (Mercenary m in hires.obj_mercenary) m.safeLife = safeLife;
        hires.gunLocker = guns;
        hires.skilleZip = skills;
        hires.barImage = Bar(Asset("TroopBar", typeof(RectTransform))).transform;
        hires.damageTextPool = texts;
        hires.safeLife = safeLife;
        squad.uis = PauseMenu(canvas);
        squad.uis.enabled = false;
        squad.uiSelect = Child(canvas, "UiSelect").transform;
        squad.pCInput = Hidden(squad.uiSelect.gameObject, "PC").AddComponent<PCInput>();
        squad.pCInput.menu = squad.uis;
        squad.pCInput.players = players.transform;
        InputKebord pad = Hidden(squad.uiSelect.gameObject, "Pad").AddComponent<InputKebord>();
        pad.menu = squad.uis;
        pad.players = players.transform;
        return squad;
    }

    /// <summary>The soldiers' spawner with its pool (child 0): soldiers of <paramref name="kinds"/> kinds (the pool
    /// draws among six at random), the enemy leaders by number, their bars on <paramref name="hpCanvas"/>.</summary>
    internal static CreateEnemy Enemies(Transform hpCanvas, GunLocker guns, SkilleZip skills, int kinds, params CharacterType[] leaders)
    {
        GameObject createEnemy = new GameObject("CreateEnemy");
        EnemyPool pool = Child(createEnemy, "EnemyPool").AddComponent<EnemyPool>();
        Inspector.Set(pool, "gunLocker", guns);
        Inspector.Set(pool, "skilleZip", skills);
        Inspector.Set(pool, "obj_hp", Bar(Asset("EnemyBar", typeof(RectTransform), typeof(Image))).GetComponent<Image>());
        Inspector.Set(pool, "hpCanvas", hpCanvas);
        Inspector.Set(pool, "obj_enemy", Enumerable.Range(0, 6).Select(t => UnitPrefab<Enemy>(CharacterType.E_RIFLEMAN + t % kinds, "Enemy", "Enemy")).ToArray());
        Inspector.Set(pool, "obj_enemyCommander", leaders.Select(t => UnitPrefab<Enemy>(t, "Enemy", "Enemy")).ToArray());
        CreateEnemy create = createEnemy.AddComponent<CreateEnemy>();
        create.enemyPool = pool;
        return create;
    }

    /// <summary>The rescue manager (off until a rescue mission turns it on) with the captives' pool, the gold-bar stack
    /// and the exit portal (both hidden), their circles and texts on <paramref name="canvas"/>.</summary>
    internal static RescueManager Rescue(GameObject canvas, PlayersManager squad)
    {
        BigGoldBar gold = Hidden(null, "BigGoldBar", typeof(BoxCollider2D)).AddComponent<BigGoldBar>();
        RescuePool rescues = new GameObject("RescuePool").AddComponent<RescuePool>();
        GameObject captive = Asset("Captive", typeof(SpriteRenderer));
        Child(captive, "Help", typeof(SpriteRenderer));
        rescues.obj_rescue = captive.AddComponent<RescuePlayer>();
        rescues.obj_circle = Circle(Asset("GoldCircle", typeof(RectTransform), typeof(Image))).GetComponent<Image>();
        rescues.obj_circle2 = Circle(Asset("HelpCircle", typeof(RectTransform), typeof(Animator), typeof(ObjActiveOff))).GetComponent<ObjActiveOff>();
        rescues.circleCase = UI("RescueCircles", canvas.transform).transform;
        rescues.rescuePlayers = Sprites(12);
        rescues.bigGoldBar = gold;
        rescues.obj_goldBar = Asset("GoldBar", typeof(SpriteRenderer)).transform;
        RescueManager rescue = Hidden(null, "RescueManager").AddComponent<RescueManager>();
        rescue.rescuePool = rescues;
        rescue.bigGold = gold;
        rescue.playersManager = squad;
        rescue.escape = Hidden(canvas, "Escape");
        rescue.currentMember = Child(canvas, "CurrentMember", typeof(Text)).GetComponent<Text>();
        rescue.escape_Arrow = Child(canvas, "EscapeArrow");
        rescue.portal = Hidden(null, "Portal", typeof(BoxCollider2D)).AddComponent<Portal>();
        gold.rescueManager = rescue;
        return rescue;
    }

    /// <summary>Loads the battle scene for what Pick() left in GameInfo; nothing runs Start until a frame.</summary>
    internal static Battle Build()
    {
        Battle b = new Battle();
        PlayerLoop.Load(() =>
        {
            new GameObject("EventSystem", typeof(EventSystem));
            DamageTextPool texts = HpCanvas();
            GameObject hpCanvas = texts.transform.parent.gameObject;
            b.hpCanvas = hpCanvas.transform;
            b.guns = Guns();
            EffectPool effects = b.guns.GetComponentInChildren<EffectPool>();

            // The map: child 0 the splinter pool (the skills' too); buildings, props, ground with its two edge markers.
            GameObject map = new GameObject("MapCreate");
            b.skills = Skills(Splinters(map));
            GameObject ground = new GameObject("Ground", typeof(BoxCollider2D));
            ground.tag = "Ground";
            ground.layer = 8;
            Child(ground, "Floor");
            Child(ground, "LeftEdge").transform.localPosition = new Vector3(-1f, 0f, 0f);
            Child(ground, "RightEdge").transform.localPosition = new Vector3(1f, 0f, 0f);
            GameObject players = new GameObject("PlayersManager");
            GameObject bg = new GameObject("BgBuilding");
            // Props: fifteen kinds (one a drum that blows up), as MapCreate's height table lists them.
            OBJFunction Prop(int kind)
            {
                GameObject prop = Asset("Prop" + kind, typeof(Rigidbody2D), typeof(BoxCollider2D));
                prop.layer = 14;
                if (kind != 5) return Add<NormalOBJ>(prop, "hp", 50f);
                Child(prop, "Sprite", typeof(SpriteRenderer));
                GameObject blast = Child(prop, "Boom", typeof(CircleCollider2D), typeof(BoomOBJ));
                blast.tag = "BOOMOBJ";
                blast.SetActive(false);
                return Add<DrumOBJ>(prop, "hp", 30f);
            }
            b.map = map.AddComponent<MapCreate>();
            b.map.building = new[] { 180, 200, 160, 220, 240, 260, 280, 300, 320, 400 }.Select((w, i) => Building(i, w * 0.01f).transform).ToArray();
            b.map.obj = Enumerable.Range(0, 15).Select(Prop).ToArray();
            b.map.ground = ground.transform;
            b.map.players = players.transform;
            b.map.bgBuilding = bg.transform;
            b.map.bgBuildings = Enumerable.Range(0, 8).Select(i => Asset("BG" + i, typeof(SpriteRenderer))).ToArray();

            // The canvas, the camera (enabled by the squad), the revive zones, the squad with its pause menu, the cursor.
            GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(GraphicRaycaster)) { tag = "Canvas" };
            b.cam = MainCamera(canvas);
            b.cam.enabled = false;
            b.cam.map = b.map;
            SafeLife safeLife = Lives(Child(canvas, "Circles", typeof(RectTransform)).transform);
            b.squad = Squad(players, canvas, texts, b.guns, b.skills, safeLife, b.cam);
            b.ui = b.squad.uis;
            b.ui.btns[0].onClick.AddListener(() => b.ui.ShowMenu(false));
            b.pc = b.squad.pCInput;
            GameObject cursor = Child(canvas, "Cursor", typeof(RectTransform), typeof(JoyStick_UI));
            cursor.transform.position = new Vector3(960f, 540f, 0f);
            cursor.GetComponent<JoyStick_UI>().moveSpeed = 10f;

            // The touch controls: the jump, skill and drop buttons, and four layouts of pads (0 slide pad and aim
            // slider, 1 pad with fire button, 2 pad and aiming stick, 3 auto fire), one shown at a time.
            GameObject touch = Child(canvas, "Touch", typeof(RectTransform));
            touch.SetActive(false);
            b.touch = touch.transform;
            GameObject downJump = Child(touch, "DownJump", typeof(RectTransform), typeof(Image));
            void TouchButton(GameObject go, int setCount)
            {
                ButtonInput button = go.AddComponent<ButtonInput>();
                button.setCount = setCount;
                button.aniButton = Child(go, "Ani", typeof(Animator)).transform;
            }
            TouchButton(Child(touch, "Jump", typeof(RectTransform), typeof(Image)), 0);
            TouchButton(Child(touch, "Skille", typeof(RectTransform), typeof(Image)), 1);
            TouchButton(downJump, 2);
            GameObject[] layouts = Enumerable.Range(0, 4).Select(i => Child(touch, "Layout" + i, typeof(RectTransform))).ToArray();
            foreach (GameObject layout in layouts) layout.SetActive(false);
            RectTransform Handle(GameObject pad) { return Child(pad, "Handle", typeof(RectTransform)).GetComponent<RectTransform>(); }
            GameObject move = Child(layouts[0], "Move", typeof(RectTransform));
            Child(move, "Left", typeof(Animator));
            Child(move, "Right", typeof(Animator));
            move.AddComponent<MoveInPut>().downJump = downJump;
            GameObject aim = Child(layouts[0], "Aim", typeof(RectTransform));
            Child(aim, "Track", typeof(RectTransform)).GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 200f);
            ShootInPut shoot = aim.AddComponent<ShootInPut>();
            shoot.handle = Handle(aim);
            shoot.aniButton = Child(aim, "Ani", typeof(Animator)).transform;
            GameObject fire = Child(layouts[1], "Fire", typeof(RectTransform));
            ShootInPutPad firePad = fire.AddComponent<ShootInPutPad>();
            firePad.aniButton = Child(fire, "Ani", typeof(Animator)).transform;
            PadMoveInPut padAim = Child(layouts[1], "PadMoveInPut", typeof(RectTransform)).AddComponent<PadMoveInPut>();
            padAim.handle = Handle(padAim.gameObject);
            padAim.shootInPutPad = firePad;
            padAim.downJump = downJump;
            PadMove padMove = Child(layouts[2], "PadMove", typeof(RectTransform)).AddComponent<PadMove>();
            padMove.handle = Handle(padMove.gameObject);
            padMove.downJump = downJump;
            ShootStick stick = Child(layouts[2], "Stick", typeof(RectTransform)).AddComponent<ShootStick>();
            stick.handle = Handle(stick.gameObject);
            GameObject auto = Child(layouts[3], "AutoShoot", typeof(RectTransform));
            auto.AddComponent<AutoShootInPut>().aniButton = Child(auto, "Ani", typeof(Animator)).transform;

            // Enemies: pools of soldiers (six kinds) and leaders (six and the big one), hp bars on the hp canvas.
            b.createEnemy = Enemies(hpCanvas.transform, b.guns, b.skills, 6, CharacterType.TONY, CharacterType.AMILLY, CharacterType.JIN,
                CharacterType.TEONA, CharacterType.KAZ, CharacterType.ALLICE, CharacterType.BIGTONY);
            b.enemyPool = b.createEnemy.enemyPool;

            // Bosses go under CreateBoss (bossZip), whose ClearCheck reads each one's life child.
            GameObject createBoss = new GameObject("CreateBoss");
            b.bossPool = Bosses(canvas, texts, effects, createBoss.transform);
            Inspector.Set(b.enemyPool, "showBoss", b.bossPool.showBoss);
            Inspector.Set(b.enemyPool, "showHp", b.bossPool.showHp);
            b.createBoss = createBoss.AddComponent<CreateBoss>();
            b.createBoss.bossPool = b.bossPool;

            b.rescue = Rescue(canvas, b.squad);
            b.gold = b.rescue.bigGold;
            b.portal = b.rescue.portal;

            b.mission = new GameObject("MissionCreate").AddComponent<MissionCreate>();
            b.mission.createBoss = b.createBoss;
            b.mission.createEnemy = b.createEnemy;
            b.mission.rescueManager = b.rescue;
            b.mission.map = b.map;
            b.mission.portal = b.portal;
            b.bossPool.missionCreate = b.mission;
            new GameObject("InGameEvent").AddComponent<InGameEvent>();
        });
        return b;
    }
}

/// <summary>
/// The parts of a battle scene that units, pools and props read, made as the scene holds them: prefabs are assets
/// with their children in the order the code reads them, scene objects are made in one load.
/// </summary>
public abstract class BattleTest : GameTest
{
    protected GunLocker gunLocker;
    protected SkilleZip skilleZip;
    protected OBJDestroidPool splinters;
    protected SafeLife safeLife;
    protected MercenaryPool mercenaryPool;
    protected PlayersManager playersManager;
    protected EnemyPool enemyPool;
    protected CreateEnemy createEnemy;
    protected CameraMove cameraMove;
    protected Player leader;
    protected Transform hpCanvas;
    protected GameObject canvas;

    /// <summary>Boots, then makes the battle scene's camera, pools, squad (its first leader deployed, players[0]) and enemy pool.</summary>
    protected void Battle(Vector3 leaderAt = default)
    {
        Boot();
        PlayerLoop.Load(() =>
        {
            cameraMove = MainCamera(null);
            Pools();
            leader = playersManager.transform.GetChild(0).GetChild(0).GetComponent<Player>();
            leader.gameObject.SetActive(true);
        });
        leader.transform.position = leaderAt;
        Deploy(leader);
    }

    /// <summary>The pools and the squad a fight scene has (made inside a scene load).</summary>
    protected void Pools()
    {
        DamageTextPool texts = HpCanvas();
        hpCanvas = texts.transform.parent;
        gunLocker = Guns();
        splinters = Splinters(null);
        skilleZip = Skills(splinters);
        safeLife = Lives(hpCanvas);
        canvas = new GameObject("Canvas", typeof(RectTransform), typeof(GraphicRaycaster)) { tag = "Canvas" };
        playersManager = Squad(new GameObject("PlayersManager"), canvas, texts, gunLocker, skilleZip, safeLife, cameraMove);
        playersManager.enabled = false; // its deploy (Start) is the set-up's; this scene deploys by hand
        mercenaryPool = playersManager.mercenaryPool;
        createEnemy = Enemies(hpCanvas, gunLocker, skilleZip, 1, CharacterType.BIGTONY);
        enemyPool = createEnemy.enemyPool;
    }

    /// <summary>Deploys a leader as PlayersManager.Start does.</summary>
    protected void Deploy(NewCharaterBase unit)
    {
        unit.SetGaugeImage(UnityEngine.Object.Instantiate(mercenaryPool.barImage, hpCanvas));
        unit.SetAttackElement(gunLocker, skilleZip);
        unit.SetData<UnitData>(Singleton<DataManager>._instence.unitDatas[(int)unit.CharacterType]);
        unit.SetLevel(1);
        Singleton<UnitManager>._instence.players.Add(unit);
        Singleton<UnitManager>._instence.character.Add(unit);
        unit.SetAdversary(Singleton<UnitManager>._instence.enemys);
    }

    /// <summary>Hires a mercenary as PlayersManager.Start does: a saved member, deployed through the pool.</summary>
    protected Mercenary Hire(Vector3 at)
    {
        Singleton<UserData>._instence.customerData.msData.Add(new MercenaryData { msLevel = 1 });
        mercenaryPool.Mercenary_Create(0, playersManager.transform.GetChild(2), Singleton<UnitManager>._instence.players, Singleton<UserData>._instence.customerData.msData.Count - 1, playersManager, new GameObject("LifeIcon").AddComponent<Image>());
        Mercenary m = (Mercenary)Singleton<UnitManager>._instence.players.Last();
        m.transform.position = at;
        return m;
    }

    /// <summary>Spawns a soldier as CreateEnemy does for a reinforcement.</summary>
    protected Enemy Spawn(Vector3 at)
    {
        createEnemy.SpawnEnemy(1f, at, true);
        return (Enemy)Singleton<UnitManager>._instence.enemys.Last();
    }

    protected static float Stat(NewCharaterBase unit, string field) { return Convert.ToSingle(Get(unit.Data, field)); }

    /// <summary>Delivers the contact of a shot tagged <paramref name="tag"/> from <paramref name="owner"/> to <paramref name="target"/>.</summary>
    protected static GameObject Hit(Component target, UnitBase owner, float damage, string tag = "EnemyBullet", string name = "Shot")
    {
        GameObject shot = new GameObject(name, typeof(BoxCollider2D), typeof(AttackDamage)) { tag = tag };
        shot.GetComponent<AttackDamage>().SetDamage(owner, damage, damage);
        shot.transform.position = target.transform.position;
        target.SendMessage("OnTriggerEnter2D", shot.GetComponent<Collider2D>());
        return shot;
    }

    protected static int Achievement(int index) { return Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[index].condition; }

    /// <summary>Places a prop as MapCreate does.</summary>
    protected T Prop<T>(T prefab, Vector3 at) where T : OBJFunction
    {
        T prop = null;
        PlayerLoop.Load(() => prop = UnityEngine.Object.Instantiate(prefab));
        prop.SetSplinter(splinters);
        prop.transform.position = at;
        Singleton<UnitManager>._instence.attributes.Add(prop.transform);
        return prop;
    }

    protected static int Active<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>().Length; }

    /// <summary>The rescue manager with its pool, gold-bar stack, exit and portal, inactive until a mission turns it on.</summary>
    protected RescueManager Rescue(Vector3 portalAt)
    {
        RescueManager manager = null;
        PlayerLoop.Load(() => manager = BattleScene.Rescue(canvas, playersManager));
        manager.portal.transform.position = portalAt;
        return manager;
    }
}
