/*
 * Drives each boss through spawning, state changes, hits, splitting, death and its projectiles.
 * Battle boots and builds the pools, a mission, a player, one bullet, the ground and a wall into
 * fields the tests share, so it must run before Spawn, Shoot or Kill. Spawn goes through
 * BossPool.CreateBoss and UnitManager.PlayGame and returns the newest boss. Trigger and collision
 * entries, SetState and animation events are sent with SendMessage instead of waiting for physics
 * or animation, and private state is read by reflection through Get and StateOf.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static BattleScene;

public class BossTests : GameTest
{
    // The state number each boss's Death animation event sends, by BossName.
    static readonly int[] DeathState = { 6, 8, 7, 7, 5, 7, 6, 6, 7, 7, 6, 6 };

    BossPool pool;
    BossBulletPool bullets;
    MissionCreate mission;
    UnitBase player;
    Bullet bullet;
    Collider2D ground, wall;

    // Boots, then makes what a battle scene holds for its bosses: the pools with their prefabs, the boss hp
    // portrait, a mission, a player, one of its bullets, the ground and a wall.
    void Battle(float playerX = -5f)
    {
        Boot();
        PlayerLoop.Load(() =>
        {
            pool = Bosses(UI("Canvas", null), HpCanvas(), Effects(null), new GameObject("BossZip").transform);
            bullets = pool.bulletPool;
            mission = new GameObject("MissionCreate").AddComponent<MissionCreate>();
            // A disabled component gets no Update from Unity, so the mission spawns nothing
            // itself; it serves as the pool's missionCreate, whose targetSize the split test
            // reads.
            mission.enabled = false;
            pool.missionCreate = mission;

            player = new GameObject("Player", typeof(SpriteRenderer), typeof(UnitBase)).GetComponent<UnitBase>();
            player.tag = "Player";
            player.myName2 = "mark";
            player.transform.position = new Vector3(playerX, 0f, 0f);
            new GameObject("Body").transform.SetParent(player.transform);
            new GameObject("Life").transform.SetParent(player.transform);
            // Switching off the player's second child, Life, puts the player down, as the shark
            // test does.
            Singleton<UnitManager>._instence.players.Add(player);

            // Shoot reuses this one bullet for every hit, so its collider is what each
            // OnTriggerEnter2D receives.
            bullet = new GameObject("Bullet", typeof(BoxCollider2D), typeof(Bullet)).GetComponent<Bullet>();
            bullet.tag = "Bullet";
            new GameObject("Sprite", typeof(SpriteRenderer)).transform.SetParent(bullet.transform);
            new GameObject("Sprite2", typeof(SpriteRenderer)).transform.SetParent(bullet.transform);

            ground = new GameObject("Ground", typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
            ground.tag = "Ground";
            wall = new GameObject("Wall", typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
            wall.tag = "Wall";
        });
    }

    // Spawns as MissionCreate does, then lets the game play.
    BossBase Spawn(BossName name, int scale, float x = 0f)
    {
        pool.CreateBoss(scale, new Vector3(x, 0f, 0f), (int)name);
        // PlayGame(true) and one frame start the new boss, which is then taken as the last entry
        // of UnitManager.boss.
        Singleton<UnitManager>._instence.PlayGame(true);
        PlayerLoop.Frame();
        return Singleton<UnitManager>._instence.boss.Last();
    }

    static string StateOf(BossBase boss)
    {
        object machine = Get(boss, "stateMachine");
        // Reads the private stateMachine, then its current_State field, and returns that state's
        // class name, such as Idle or Death.
        return machine.GetType().GetField("current_State").GetValue(machine).GetType().Name;
    }

    // The player's bullet enters the body (or the weak spot) as the engine reports it.
    void Shoot(GameObject part, float damage)
    {
        // A hit switches the bullet off, so it is switched on again before each shot.
        bullet.gameObject.SetActive(true);
        bullet.SetDamage(player, damage, damage);
        // part is either the boss itself (its body) or its first child (the weak spot).
        part.SendMessage("OnTriggerEnter2D", bullet.GetComponent<Collider2D>());
    }

    // Kills with one shot on the weak spot, then plays the Death animation's event.
    void Kill(BossBase boss)
    {
        // A million on the weak spot exceeds every HP used here, such as 7200 for a tier-3 mole.
        Shoot(boss.transform.GetChild(0).gameObject, 1000000f);
        boss.gameObject.SendMessage("SetState", DeathState[(int)boss.bossName]);
    }

    [Theory]
    [InlineData(BossName.Mole)]
    [InlineData(BossName.Chick)]
    [InlineData(BossName.Sheep)]
    [InlineData(BossName.Hedgehog)]
    [InlineData(BossName.Shark)]
    [InlineData(BossName.Husky)]
    [InlineData(BossName.Diestrammena)]
    [InlineData(BossName.Rabbit)]
    [InlineData(BossName.StarFish)]
    [InlineData(BossName.Mantis)]
    [InlineData(BossName.Armadillo)]
    [InlineData(BossName.HermitCrab)]
    public void EachBossSpawnsChangesStateAndTakesAHit(BossName name)
    {
        Battle();
        BossBase boss = Spawn(name, 1);
        Assert.IsType(BossKinds[(int)name], boss);
        Assert.Equal(Get(Singleton<DataManager>._instence.bossDatas[(int)name], "maxHp"), boss.HP);

        string first = StateOf(boss);
        // Waits up to 1200 frames, stopping at the first state change.
        for (int i = 0; i < 1200 && StateOf(boss) == first; i++) PlayerLoop.Frame();
        Assert.NotEqual(first, StateOf(boss));

        float hp = boss.HP;
        Shoot(boss.gameObject, 100f);
        // 100 on the body removes a tenth, 10, compared to 3 decimal places; the hit also switches
        // the bullet off and puts this boss's image in the hp portrait.
        Assert.Equal(hp - 10f, boss.HP, 3);
        Assert.False(bullet.gameObject.activeSelf);
        Assert.Same(pool.showBoss.bossImages[(int)name], pool.showBoss.bossHead.sprite);
    }

    [Fact]
    public void TheMoleSurfacesLooksAroundAndDigsOn()
    {
        Battle();
        BossBase mole = Spawn(BossName.Mole, 1);
        var seen = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 600; i++)
        {
            string state = StateOf(mole);
            if (seen.LastOrDefault() != state) seen.Add(state);
            // SetAroudCount 1 is sent on every LookingAround frame; with it the expected cycle
            // fits inside the 600 frames.
            if (state == "LookingAround") mole.gameObject.SendMessage("SetAroudCount", 1);
            PlayerLoop.Frame();
        }
        // Consecutive repeats are recorded once, so the first six entries are one full cycle back
        // to BeforeAppear.
        Assert.Equal(new[] { "BeforeAppear", "Appear", "LookingAround", "Leave", "Move", "BeforeAppear" }, seen.Take(6));
    }

    [Theory]
    [InlineData(BossName.Chick, "CreateBullet", null, typeof(Mole_Stone))]
    [InlineData(BossName.Husky, "CreateBone", null, typeof(Husky_Bone))]
    [InlineData(BossName.HermitCrab, "CreateBullet", 1, typeof(HermitCrab_Water))]
    public void AnAttackEventThrowsAProjectileFromThePool(BossName name, string animationEvent, object value, Type projectile)
    {
        Battle();
        BossBase boss = Spawn(name, 1);
        // value is null for events without an argument; the hermit crab's takes 1.
        boss.gameObject.SendMessage(animationEvent, value);

        // Exactly one projectile must be in the bullet pool, of the expected class and with a
        // positive maximum damage.
        AttackDamage thrown = Assert.Single(bullets.GetComponentsInChildren<AttackDamage>());
        Assert.IsType(projectile, thrown);
        Assert.True(thrown.GetMaxDamage() > 0f);
    }

    [Fact]
    public void StatsAndPayoutScaleByTier()
    {
        Battle();
        BossBase boss = Spawn(BossName.Mole, 3);
        PlayerLoop.Frames(40); // the mole surfaces
        // At tier 3 the mole's HP is 800 × 9 = 7200, its damage 15 × 2 = 30, its mass 10 × 9 = 90,
        // its scale 3, and its kill pays 100 gold against 10 at tier 1.
        Assert.Equal(800f * 9f, boss.HP);
        Assert.Equal(15f * 2f, boss.Damage);
        Assert.Equal(10f * 9f, boss.Rigid2D.mass);
        Assert.Equal(3f, boss.transform.localScale.x);

        Kill(boss);
        Assert.Equal(100, Singleton<GameInfo>._instence.gold);
    }

    [Fact]
    public void BodyTakesATenthAndTheWeakSpotFullDamage()
    {
        Battle();
        BossBase boss = Spawn(BossName.Husky, 1);
        GameObject weakSpot = boss.transform.GetChild(0).gameObject;

        // Full damage on the weak spot: 900 − 50 = 850.
        Shoot(weakSpot, 50f);
        Assert.Equal(850f, boss.HP);
        // Sending the same bullet again, now inactive, does no damage, so a spent bullet cannot
        // hit twice.
        boss.gameObject.SendMessage("OnTriggerEnter2D", bullet.GetComponent<Collider2D>());
        Assert.Equal(850f, boss.HP);
        // The body takes a tenth of 50, leaving 845.
        Shoot(boss.gameObject, 50f);
        Assert.Equal(845f, boss.HP);
    }

    [Theory]
    [InlineData(BossName.Mole, 3, 1)]
    [InlineData(BossName.Rabbit, 3, 2)]
    [InlineData(BossName.Mole, 2, 0)]
    public void ALargeBossSplitsIntoMinisBelowItsThreshold(BossName name, int scale, int minis)
    {
        Battle();
        BossBase boss = Spawn(name, scale);
        PlayerLoop.Frames(40); // the mole surfaces
        // 30% of the current HP on the weak spot, e.g. 2160 of a tier-3 mole's 7200; the minis it
        // splits into are counted into targetSize and get scale minus 2.
        Shoot(boss.transform.GetChild(0).gameObject, boss.HP * 0.3f);

        BossBase[] made = Singleton<UnitManager>._instence.boss.Where(b => b != boss).ToArray();
        Assert.Equal(minis, made.Length);
        Assert.Equal(minis, mission.targetSize);
        Assert.All(made, mini => Assert.Equal(scale - 2, mini.myScale));
        Assert.All(made, mini => Assert.True(mini.playGame && mini.gameObject.activeSelf));
    }

    [Fact]
    public void AKillIsCountedAndPaidOnce()
    {
        Battle();
        BossBase boss = Spawn(BossName.Mole, 1);
        PlayerLoop.Frames(40); // the mole surfaces
        Kill(boss);
        // A frame passes and a second shot lands after death; gold and achievement 15 must still
        // read 10 and the kill count 1.
        PlayerLoop.Frame();
        Shoot(boss.transform.GetChild(0).gameObject, 100f);

        Assert.Equal(10, Singleton<GameInfo>._instence.gold);
        Assert.Equal(10, Singleton<AchieveMentManager>._instence.achieveMentInfo.achieveMentDatas[15].condition);
        Assert.Equal(1, Singleton<GameInfo>._instence.enemyDieCount);
        Assert.Equal("Death", StateOf(boss));
        Assert.False(boss.transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void ADeadBossBurstsInItsOwnColour()
    {
        Battle();
        BossBase boss = Spawn(BossName.Chick, 1);
        Kill(boss);

        // Each of the four pieces is tinted with the Chick entry of BossManager's private
        // bossColor array.
        BossParticlePiece[] pieces = bullets.GetComponentsInChildren<BossParticlePiece>();
        Assert.Equal(4, pieces.Length);
        Assert.All(pieces, p => Assert.Equal(((Color[])Get(Singleton<BossManager>._instence, "bossColor"))[(int)BossName.Chick], p.GetComponent<SpriteRenderer>().color));
    }

    [Fact]
    public void TheSharkTurnsTowardItsTargetFarFromTheOrigin()
    {
        Battle(-30f);
        BossBase shark = Spawn(BossName.Shark, 1, -20f);
        // Player at −30, shark at −20: within 30 frames the shark moves left, toward the player.
        float x = shark.transform.position.x;
        PlayerLoop.Frames(30);
        Assert.True(shark.transform.position.x < x);

        // With the player down and the shark far below its cruising height, each new move still aims
        // 4 to 8 units ahead (over 30 up, so at least a ninth sideways), not a fraction of that.
        player.transform.GetChild(1).gameObject.SetActive(false);
        shark.transform.position = new Vector3(0f, -30f, 0f);
        for (int i = 0; i < 3; i++) shark.gameObject.SendMessage("SetState", 0);
        Assert.True(Mathf.Abs(shark.dir.x) > 0.1f);
    }

    [Fact]
    public void TheStarfishSpinEndsWhenItLandsOnTheGround()
    {
        Battle();
        BossBase starfish = Spawn(BossName.StarFish, 1);
        starfish.transform.position = new Vector3(0f, 5f, 0f);
        // State 5 is set from 5 units up; the ground collision is built by hand and must end the
        // spin in Idle.
        starfish.gameObject.SendMessage("SetState", 5);
        PlayerLoop.Frames(80); // winds up, then spins down toward the player
        starfish.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(ground, starfish.BCol()));
        Assert.Equal("Idle", StateOf(starfish));
    }

    [Fact]
    public void ADeadSheepStaysDeadWhenItMeetsAWall()
    {
        Battle();
        BossBase sheep = Spawn(BossName.Sheep, 1);
        Kill(sheep);
        sheep.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(wall, sheep.BCol()));
        Assert.Equal("Death", StateOf(sheep));
    }

    [Fact]
    public void AThrownStoneBurstsIntoPiecesOnTheGround()
    {
        Battle();
        BossBase mole = Spawn(BossName.Mole, 1);
        mole.gameObject.SendMessage("CreateBullet");
        Mole_Stone stone = bullets.GetComponentsInChildren<Mole_Stone>().First();
        // The ground's collider arrives as the trigger; the stone switches off and leaves three
        // pieces in the bullet pool.
        stone.gameObject.SendMessage("OnTriggerEnter2D", ground);

        Assert.False(stone.gameObject.activeSelf);
        Assert.Equal(3, bullets.GetComponentsInChildren<BossParticlePiece>().Length);
    }

    [Fact]
    public void AHedgehogNeedleKeepsItsSpeedOnItsFirstFlight()
    {
        Battle();
        BossBase hedgehog = Spawn(BossName.Hedgehog, 1);
        // Waits up to 3600 frames for Attack2, notes the needles already out, and after 7 more
        // frames takes the single new one.
        for (int i = 0; i < 3600 && StateOf(hedgehog) != "Attack2"; i++) PlayerLoop.Frame();
        Hedgehog_Needle[] flying = bullets.GetComponentsInChildren<Hedgehog_Needle>();
        PlayerLoop.Frames(7);
        Hedgehog_Needle needle = bullets.GetComponentsInChildren<Hedgehog_Needle>().Except(flying).Single();
        Vector3 from = needle.transform.position;
        PlayerLoop.Frame(0.5f);
        // Over a 0.5 step the needle moves 160 × 0.02 × 0.5 = 1.6 units, to 3 decimal places.
        Assert.Equal(160f * 0.02f * 0.5f, Vector3.Distance(from, needle.transform.position), 3);
    }

    [Fact]
    public void TheDiestrammenaRecordsItsRunAway()
    {
        Battle();
        BossBase boss = Spawn(BossName.Diestrammena, 1);
        // 1000 on the body costs a tenth, 100 HP; state 5 and 15 frames must then give RunAway in
        // both the state machine and the private diestrammenaState.
        Shoot(boss.gameObject, 1000f);
        boss.gameObject.SendMessage("SetState", 5);
        PlayerLoop.Frames(15);
        Assert.Equal("RunAway", StateOf(boss));
        Assert.Equal("RunAway", Get(boss, "diestrammenaState").ToString());
    }
}
