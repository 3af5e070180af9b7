/*
 * Drives allies, enemies, props and rescue objects through a stripped-down battle scene and checks
 * what each one does. Each test builds the scene with Battle(), which deploys one leader at the
 * origin. It then places units with Hire, Spawn or Prop and starts play through
 * UnitManager.PlayGame. From there it steps frames with PlayerLoop, or sends collision and trigger
 * messages by hand. Shots come from BattleTest.Hit, a collider carrying AttackDamage that is
 * delivered through OnTriggerEnter2D to the target.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static BattleScene;

/// <summary>
/// The scene pieces come from BattleTest: leader, skilleZip and a splinter pool that holds two
/// splinters. Every test starts again from Battle(), so no state carries over between tests.
/// </summary>
public class AllyEnemyTests : BattleTest
{
    [Fact]
    public void MercenaryWaitsThenFollowsTheLeaderAndShootsTheNearestEnemy()
    {
        Battle();
        // The hire stands behind the leader at x = -1, and the two enemies stand ahead at x = 4
        // and x = 5.
        Mercenary mercenary = Hire(new Vector3(-1f, 0f));
        Enemy near = Spawn(new Vector3(4f, 0f)), far = Spawn(new Vector3(5f, 0f));
        Singleton<UnitManager>._instence.PlayGame(true);

        // The mercenary only starts acting after a wait. After 150 frames it should be active,
        // have moved past its starting x and have fired.
        PlayerLoop.Frames(150);

        Assert.True(mercenary.playOn);
        // The enemy at x = 4 is nearer than the one at x = 5, so it must be the one picked as the
        // target.
        Assert.Same(near, mercenary.charObj);
        Assert.True(mercenary.transform.position.x > -1f);
        Assert.True(mercenary.GetBulletCount() < Stat(mercenary, "maxBullet"));
    }
    [Fact]
    public void MercenaryInAFightThrowsItsBombOnceTheSkillIsReady()
    {
        Battle();
        Mercenary mercenary = Hire(new Vector3(-1f, 0f));
        Spawn(new Vector3(4f, 0f));
        Singleton<UnitManager>._instence.PlayGame(true);
        // The first check comes before the skill is ready: no bomb owned by the mercenary may
        // exist yet.
        PlayerLoop.Frames(220, 0.05f);
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Boom>(), b => b.GetOwner() == mercenary);

        PlayerLoop.Frames(40, 0.05f);

        // Exactly one bomb exists after the next 40 frames. It carries the player side's "Bullet"
        // tag.
        Boom bomb = Assert.Single(UnityEngine.Object.FindObjectsOfType<Boom>(), b => b.GetOwner() == mercenary);
        Assert.Equal("Bullet", bomb.tag);
        // Every bomb is set off with a Ground-tagged collider, the same contact that
        // ThrownBombBlowsUp uses.
        GameObject floor = new GameObject("Floor", typeof(BoxCollider2D)) { tag = "Ground" };
        foreach (Boom thrown in UnityEngine.Object.FindObjectsOfType<Boom>()) thrown.SendMessage("OnTriggerEnter2D", floor.GetComponent<Collider2D>());
    }

    /// <summary>
    /// Gives a mercenary knocked down near the leader (x = -1 against 0), with a second hire far
    /// off at x = 40. The hit uses Hit's default "EnemyBullet" tag and deals 10000 damage, more
    /// than any hp. The two frames afterwards let the revive zone appear.
    /// </summary>
    Mercenary DownedMercenary()
    {
        Battle();
        Mercenary mercenary = Hire(new Vector3(-1f, 0f));
        Hire(new Vector3(40f, 0f));
        Singleton<UnitManager>._instence.PlayGame(true);
        PlayerLoop.Frames(130);
        Hit(mercenary, leader, 10000f);
        PlayerLoop.Frames(2);
        return mercenary;
    }

    [Fact]
    public void DownedMercenaryIsRevivedWhileARescuerStaysInItsLifeZone()
    {
        Mercenary mercenary = DownedMercenary();
        LifeZone zone = UnityEngine.Object.FindObjectOfType<LifeZone>();
        Assert.Same(mercenary, zone.playerChar);
        Assert.Same(leader, mercenary.unit); // the nearest of the squad, not the hire far off

        // The leader entering the zone starts the revive timer. Sixty frames later the zone has
        // closed.
        zone.SendMessage("OnTriggerEnter2D", leader.BCol());
        PlayerLoop.Frames(60);
        Assert.False(zone.gameObject.activeSelf);
        zone.SendMessage("OnTriggerExit2D", leader.BCol()); // the engine's exit call as the zone goes off
        PlayerLoop.Frames(2);

        Assert.False(mercenary.GetDie());
        // A revived mercenary comes back with 30% of its maxHp. For example, with maxHp 100 it
        // would have 30.
        Assert.Equal(Stat(mercenary, "maxHp") * 0.3f, mercenary.HP, 3);
        Assert.NotEqual((int)CurrentState.DIE, mercenary.GetCurrentState());
        Assert.True(mercenary.Life.activeSelf);
    }

    [Fact]
    public void DownedMercenaryWhoseRescuerLeavesBleedsOutFadesAndCountsOnce()
    {
        Mercenary mercenary = DownedMercenary();
        LifeZone zone = UnityEngine.Object.FindObjectOfType<LifeZone>();
        zone.SendMessage("OnTriggerEnter2D", leader.BCol());
        PlayerLoop.Frames(20);
        zone.SendMessage("OnTriggerExit2D", leader.BCol());
        // Leaving the zone resets its timer to zero, so an unfinished revive gives no partial
        // credit.
        Assert.Equal(0f, zone.time);

        PlayerLoop.Frames(460, 0.05f);

        Assert.False(mercenary.gameObject.activeSelf);
        Assert.False(zone.gameObject.activeSelf);
        // Achievement 11 counts the loss, and it must count once rather than on every frame of the
        // fade.
        Assert.Equal(1, Achievement(11));
    }

    [Fact]
    public void DownedCommanderBleedsOutAndFades()
    {
        Battle();
        Commander commander = null;
        // The commander is built under seat 1, the commanders' seat. A fresh UnitPrefab has no
        // safeLife, so it is set by hand before Deploy.
        PlayerLoop.Load(() => commander = UnityEngine.Object.Instantiate(UnitPrefab<Commander>(CharacterType.KATE, "Commander", "Player"), playersManager.transform.GetChild(1)));
        commander.safeLife = safeLife;
        commander.transform.position = new Vector3(-1f, 0f);
        Deploy(commander);
        Singleton<UnitManager>._instence.PlayGame(true);
        PlayerLoop.Frames(130);
        Hit(commander, leader, 10000f);

        PlayerLoop.Frames(460, 0.05f);

        Assert.False(commander.gameObject.activeSelf);
    }
    [Fact]
    public void EnemyTargetsTheLeaderShootsAndDiesPayingGold()
    {
        Battle();
        Enemy enemy = Spawn(new Vector3(3f, 0f));
        Singleton<UnitManager>._instence.PlayGame(true);
        PlayerLoop.Frames(60);
        // With no other player in the scene, the enemy's target must be the leader.
        Assert.Same(leader, enemy.charObj);
        Assert.True(enemy.GetBulletCount() < Stat(enemy, "maxBullet"));

        string log = Log(() =>
        {
            // A "Bullet" tag marks a player shot. Log captures what is written while it lands.
            Hit(enemy, leader, 10000f, "Bullet");
            PlayerLoop.Frames(2);
        });

        Assert.True(enemy.GetDie());
        // The kill pays 3 gold. Achievement 15 tracks the same total, and the score upload is
        // logged.
        Assert.Equal(3, Singleton<GameInfo>._instence.gold);
        Assert.Equal(3, Achievement(15));
        Assert.Contains("Gold Rank Score 3 Upload Success", log);
        PlayerLoop.Frames(60, 0.05f);
        Assert.False(enemy.gameObject.activeSelf);
    }

    [Fact]
    public void EnemyHitAgainAsItDiesPaysOnce()
    {
        Battle();
        Enemy enemy = Spawn(new Vector3(3f, 0f));
        PlayerLoop.Frames(2);
        // Several hits reach the dying enemy: a shot, a "BOOM" blast in the same frame and another
        // shot two frames later. The gold must still be 3, paid once.
        Hit(enemy, leader, 10000f, "Bullet");
        Hit(enemy, leader, 10000f, "Bullet", "BOOM");
        PlayerLoop.Frames(2);
        Hit(enemy, leader, 10000f, "Bullet");
        PlayerLoop.Frames(30);

        Assert.Equal(3, Singleton<GameInfo>._instence.gold);
    }

    [Theory]
    [InlineData("Bullet", "Shot", -70f, false)]
    [InlineData("Bullet", "BOOM", -70f, true)]
    [InlineData("E_Heal", "Heal", -30f, false)]
    public void EnemyTakesBulletsBombsAndHeals(string tag, string name, float hpChange, bool knockedDown)
    {
        Battle();
        // The enemy stands at x = 20, far enough that it neither targets nor is targeted during
        // the two frames.
        Enemy enemy = Spawn(new Vector3(20f, 0f));
        PlayerLoop.Frames(2);
        float full = enemy.HP;
        // The shot takes 50 first, so each case starts below full hp. A bullet adds -20 for -70 in
        // total, and a blast also adds -20 for -70. A heal gives back 20, so -50 + 20 = -30.
        Hit(enemy, leader, 50f, "Bullet");
        Hit(enemy, leader, 20f, tag, name);

        Assert.Equal(full + hpChange, enemy.HP, 3);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<DamageText>(), t => t.GetComponent<Text>().text == (tag == "E_Heal" ? "20" : "-20"));
        // Only the "BOOM" blast knocks the enemy into BESHOT.
        Assert.Equal(knockedDown, enemy.GetCurrentState() == (int)CurrentState.BESHOT);
    }

    [Theory]
    [InlineData(1f, 0f)]
    [InlineData(3f, 15f)]
    public void PropThrownIntoAnEnemyHurtsAboveTwoUnitsASecond(float speed, float damage)
    {
        Battle();
        Enemy enemy = Spawn(new Vector3(20f, 0f));
        NormalOBJ crate = Prop(Asset("Crate", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(NormalOBJ)).GetComponent<NormalOBJ>(), new Vector3(19f, 0f));
        crate.gameObject.layer = LayerMask.NameToLayer("OBJ");
        // Speed 1 deals no damage and speed 3 deals 15. This puts the threshold between those two
        // speeds.
        crate._rigidbody2D.velocity = new Vector2(speed, 0f);
        float full = enemy.HP;

        // The Collision2D is built with the crate as the other collider and the enemy's body as
        // its own.
        enemy.SendMessage("OnCollisionEnter2D", new Collision2D(crate.GetComponent<Collider2D>(), enemy.BCol()));

        Assert.Equal(full - damage, enemy.HP, 3);
    }

    /// <summary>
    /// The drum's child 1 is its blast, kept off until the drum breaks, and child 0 is its sprite.
    /// Its hp of 10 lets a single 20-damage shot break it.
    /// </summary>
    DrumOBJ DrumPrefab()
    {
        GameObject drum = Asset("Drum", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(DrumOBJ));
        Child(drum, "Sprite", typeof(SpriteRenderer));
        Child(drum, "Blast", typeof(CircleCollider2D), typeof(BoomOBJ)).SetActive(false);
        DrumOBJ d = drum.GetComponent<DrumOBJ>();
        d.hp = 10f;
        d.effectCount = 2;
        return d;
    }

    [Fact]
    public void ShotDrumBlowsUpIntoSplintersAndGoesAway()
    {
        Battle();
        DrumOBJ drum = Prop(DrumPrefab(), new Vector3(2f, 0f));
        PlayerLoop.Frames(2);

        // The shot comes from the leader at x = 0 toward the drum at x = 2, so the drum is pushed
        // in +x.
        GameObject shot = Hit(drum, leader, 20f, "Bullet");

        BoomOBJ blast = drum.transform.GetChild(1).GetComponent<BoomOBJ>();
        Assert.True(blast.gameObject.activeSelf);
        Assert.Equal(100f, blast.GetMaxDamage());
        Assert.False(shot.activeSelf);
        // The drum throws two splinters, exactly what the pool of two holds.
        Assert.Equal(2, Active<OBJSplinter>());
        Assert.True(drum._rigidbody2D.velocity.x > 0f);
        PlayerLoop.Frames(70);
        Assert.False(drum.gameObject.activeSelf);
    }

    [Fact]
    public void PropBrokenIntoMoreSplintersThanThePoolHoldsShowsThemAll()
    {
        Battle();
        NormalOBJ crate = Asset("Crate", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(NormalOBJ)).GetComponent<NormalOBJ>();
        crate.hp = 10f;
        // This prop throws four splinters against a pool of two. All four must still end up
        // active.
        crate.effectCount = 4;
        crate = Prop(crate, new Vector3(2f, 0f));
        PlayerLoop.Frames(2);

        Hit(crate, leader, 20f, "Bullet");

        Assert.False(crate.gameObject.activeSelf);
        Assert.Equal(4, Active<OBJSplinter>());
    }

    [Fact]
    public void ShieldUsedAgainAfterBreakingHoldsAHit()
    {
        Battle();
        PlayerLoop.Frames(2);
        skilleZip.SHIELD(leader.transform, "Bullet");
        Barrier shield = UnityEngine.Object.FindObjectOfType<Barrier>();
        // A hit of 900 breaks the shield and turns it off. The same Barrier object is reused by
        // the second SHIELD call.
        Hit(shield, leader, 900f);
        Assert.False(shield.gameObject.activeSelf);

        skilleZip.SHIELD(leader.transform, "Bullet");
        // The reused shield must take a fresh 100 hit and stay up, so breaking it earlier must not
        // leave it spent.
        Hit(shield, leader, 100f);

        Assert.True(shield.gameObject.activeSelf);
    }

    [Fact]
    public void ThrownBombBlowsUpOnTheGroundAsABlastOfItsSide()
    {
        Battle();
        PlayerLoop.Frames(2);
        skilleZip.BOOM(leader, 40f, "Bullet");
        Boom bomb = UnityEngine.Object.FindObjectOfType<Boom>();
        // The bomb is thrown with upward speed.
        Assert.True(bomb.GetComponent<Rigidbody2D>().velocity.y > 0f);
        GameObject floor = new GameObject("Floor", typeof(BoxCollider2D)) { tag = "Ground" };

        bomb.SendMessage("OnTriggerEnter2D", floor.GetComponent<Collider2D>());

        BoomEffect blast = UnityEngine.Object.FindObjectOfType<BoomEffect>();
        Assert.False(bomb.gameObject.activeSelf);
        // On ground contact the bomb is replaced by a BoomEffect. The effect keeps the bomb's side
        // tag, its damage of 40 and its owner.
        Assert.Equal("BOOM", blast.name);
        Assert.Equal("Bullet", blast.tag);
        Assert.Equal(40f, blast.GetMaxDamage());
        Assert.Same(leader, blast.GetOwner());
    }
    // A captive waiting at x = 3 with the leader beside it, the exit at x = 10.
    RescueManager CaptiveBesideTheLeader()
    {
        Battle();
        RescueManager rescue = Rescue(new Vector3(10f, 0f));
        rescue.gameObject.SetActive(true);
        // The captive pool is made at x = 3. The last argument becomes the level of the mercenary
        // who joins (2, as checked below).
        rescue.CreateRescueSqud(6, new Vector3(3f, 0f), 2);
        rescue.OnRescue();
        PlayerLoop.Frames(2);
        // The leader is moved 0.1 from the captive, so it stays within reach for the whole wait.
        leader.transform.position = new Vector3(3.1f, 0f);
        return rescue;
    }

    [Fact]
    public void CaptiveFreedWhileTheLeaderStaysJoinsTheSquadAndTheExitOpens()
    {
        RescueManager rescue = CaptiveBesideTheLeader();

        // 320 frames are enough for the leader to free the captive. One member then joins, already
        // playing, and the exit opens.
        PlayerLoop.Frames(320);

        Assert.Equal(1, rescue.GetSize());
        Mercenary joined = Assert.IsType<Mercenary>(Singleton<UnitManager>._instence.players.Last());
        Assert.Equal(2, (int)Get(joined.Data, "level"));
        Assert.True(joined.playGame);
        Assert.True(rescue.escape.activeSelf);
        Assert.True(rescue.portal.gameObject.activeSelf);
        Assert.False(rescue.portal.GetClear());

        // The portal only clears once both the leader and the new member stand on it at x = 10.5,
        // near the portal at x = 10.
        leader.transform.position = joined.transform.position = new Vector3(10.5f, 0f);
        PlayerLoop.Frame();
        Assert.True(rescue.portal.GetClear());
    }

    [Fact]
    public void CaptiveLeftAloneIsNotFreed()
    {
        RescueManager rescue = CaptiveBesideTheLeader();
        PlayerLoop.Frames(200);
        // The leader walks away after 200 of the frames. The rescue must have started and then
        // reset, with helping off and the timer back at 0.
        leader.transform.position = new Vector3(0f, 0f);

        PlayerLoop.Frames(200);

        Assert.Equal(0, rescue.GetSize());
        Assert.False(rescue.rescuePlayers[0].GetHelping());
        Assert.Equal(0f, rescue.rescuePlayers[0].time);
    }

    [Fact]
    public void GoldBarsReclaimedWhileAPlayerStaysPayAndOpenTheExit()
    {
        Battle();
        RescueManager rescue = Rescue(new Vector3(10f, 0f));
        rescue.gameObject.SetActive(true);
        // The gold stack holds three bars. Each reclaimed bar raises GetSize by one, from 1 after
        // the first stay to 3 when the stack is gone.
        rescue.bigGold.SetSize(3);
        rescue.CreateRescueGoldBar(2, new Vector3(5f, 0f));
        BigGoldBar gold = rescue.bigGold;
        PlayerLoop.Frames(2);

        gold.SendMessage("OnTriggerEnter2D", leader.BCol());
        PlayerLoop.Frames(190);
        // 190 frames of staying are enough for one bar. It pays 100 gold and opens the exit.
        gold.SendMessage("OnTriggerExit2D", leader.BCol());
        PlayerLoop.Frames(200);

        Assert.Equal(1, gold.GetSize());
        Assert.Equal(100, Singleton<GameInfo>._instence.gold);
        Assert.Equal(100, Achievement(15));
        Assert.True(rescue.GetEscapeOn());
        Assert.True(rescue.portal.gameObject.activeSelf);

        gold.SendMessage("OnTriggerEnter2D", leader.BCol());
        PlayerLoop.Frames(400);
        Assert.Equal(3, gold.GetSize());
        Assert.False(gold.gameObject.activeSelf);
        rescue.portal.SendMessage("OnTriggerEnter2D", leader.BCol());
        Assert.True(rescue.portal.GetClear());
    }
    [Theory]
    [InlineData(1f, 12f)]
    [InlineData(-0.5f, 0f)]
    public void JumpPadLaunchesOnlyWhoLandsOnIt(float height, float launch)
    {
        Battle();
        JumpOBJ pad = Asset("JumpPad", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator), typeof(JumpOBJ)).GetComponent<JumpOBJ>();
        pad.jumpPower = 12f;
        pad = Prop(pad, new Vector3(0f, 0f));
        // At height 1 the enemy lands on the pad. At -0.5 it sits under the pad and gets no
        // launch.
        Enemy enemy = Spawn(new Vector3(0f, height));
        PlayerLoop.Frames(2);

        pad.SendMessage("OnTriggerEnter2D", enemy.BCol());

        // The launch is checked as impulse divided by mass. For example, jumpPower 12 with mass 2
        // gives an upward speed of 6.
        Assert.Equal(launch / enemy.Rigid2D.mass, enemy.Rigid2D.velocity.y, 3);
    }

    [Fact]
    public void WallPushesARunningPlayerBack()
    {
        Battle();
        Wall wall = null;
        PlayerLoop.Load(() => wall = new GameObject("Wall", typeof(BoxCollider2D)).AddComponent<Wall>());
        leader.Rigid2D.velocity = new Vector2(3f, 0f);

        wall.SendMessage("OnCollisionEnter2D", new Collision2D(leader.BCol(), wall.GetComponent<Collider2D>()));

        // The wall takes 3/mass off the running speed of 3. For example, with mass 1 the speed
        // drops to 0.
        Assert.Equal(3f - 3f / leader.Rigid2D.mass, leader.Rigid2D.velocity.x, 3);
    }
}
