/*
 * Runs whole battle scenes in a test harness. Each test boots the game, opens save slot 0 and
 * fixes a mission for city 3 through OpenCity, either directly or through Calm. It then picks the
 * squad with BattleScene.Pick, builds the scene and steps frames with PlayerLoop before checking
 * the UserData and UnitManager singletons. Input is faked by setting keys, axes and mouse buttons
 * on Input, or by calling pointer handlers on touch controls at positions that Touch offsets from
 * each control. Any save edit a test makes has to come after OpenCity, which rewrites the save,
 * and before Build, which reads it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>
    /// Save and Units look up the singletons on every access and never cache them, so each test
    /// reads the instances created by its own Boot.
    /// </summary>
    static UserData Save { get { return Singleton<UserData>._instence; } }
    static UnitManager Units { get { return Singleton<UnitManager>._instence; } }

    /// <summary>Boots and opens save slot 0 as the load screen does (its story seen), then rolls the city's mission
    /// as the world map would have left it: level 2, three of each, scale 3, kinds 3, 1, 2.</summary>
    static void OpenCity(int city)
    {
        Boot();
        LoadSlot(0);
        SeenStory();
        // The mission fields are written into the save's own WorldData entry, so the scene built
        // later reads them. Asserts such as three soldiers at level 2 depend on these numbers.
        WorldData world = Save.worldDatas[city];
        world.enemyInfo.enemyLevel = 2;
        world.enemyInfo.enemyCount = 3;
        world.enemyInfo.enemyScale = 3;
        world.targetCount = 3;
        // CopyTo fills the existing monsterTypes array from index 0, so that array must already
        // hold at least three slots. Entries past index 2 keep their old values.
        new[] { 3, 1, 2 }.CopyTo(world.monsterTypes, 0);
    }

    static Enemy[] Enemies(bool leaders)
    {
        // An enemy counts as a leader when its type sorts before E_RIFLEMAN or is BIGTONY; every
        // other Enemy is a soldier. Entries that are not Enemy instances are dropped by OfType. In
        // the set-up test, Enemies(true) gives the single TEONA and Enemies(false) gives three
        // soldiers.
        return Units.enemys.OfType<Enemy>().Where(e => (e.CharacterType < CharacterType.E_RIFLEMAN || e.CharacterType == CharacterType.BIGTONY) == leaders).ToArray();
    }

    [Fact]
    public void BattleSetUpBuildsTheCityDeploysTheSquadAndSpawnsTheEnemies()
    {
        OpenCity(3);
        // The squad chosen here is read back below as MARK, DIN, SWART and RANGER.
        BattleScene.Pick(5, 3, 0, 2, 1, 4);
        BattleScene.Battle b = BattleScene.Build();
        PlayerLoop.Frame();

        // The city is 2800 wide: 28 buildings and props over a ground 14 either side, floors cut at the neighbours' walls.
        Assert.Equal(14f, b.map.ground.localScale.x);
        // Building slots and placed props are counted separately, and both must come to 28.
        Assert.Equal(28, b.map.building_case.Count);
        Assert.Equal(28, Units.attributes.Count);
        // Each building contributes two candidate wall x positions: its start width and its max
        // width.
        float[] walls = b.map.building_Zip.SelectMany(w => new[] { w.GetBuildStartWidth(), w.GetBuildMaxWidth() }).ToArray();
        // This keeps floor edges whose first point lies right of their own origin and converts
        // that point to world x. Those are the floor ends that were cut short.
        float[] cut = b.map.building_case.SelectMany(t => t.GetChild(3).GetComponentsInChildren<EdgeCollider2D>(true))
            .Where(e => e.points[0].x > 0f).Select(e => e.transform.position.x + e.points[0].x).ToArray();
        Assert.NotEmpty(cut);
        // Every cut floor end must lie within 0.02 of some wall position. A floor that runs into a
        // neighbour's interior fails here.
        Assert.All(cut, x => Assert.Contains(walls, w => Mathf.Abs(w - x) < 0.02f));

        // The two leaders and the two hires, each with its bar, the hires with life icons; input drives leader 0.
        Assert.Equal(new[] { CharacterType.MARK, CharacterType.DIN, CharacterType.SWART, CharacterType.RANGER },
            Units.players.Select(p => ((NewCharaterBase)p).CharacterType));
        // Get reads the controller's member named "player"; it has to be the very object the
        // battle reports as its Player.
        Assert.Same(b.Player, Get(b.pc, "player"));
        // Only the two hires get life icons, so there are two children and none for the leaders.
        Assert.Equal(2, b.squad.unitLife.childCount);
        Assert.All(Units.players, p => Assert.True(((NewCharaterBase)p).Bar.gameObject.activeSelf));

        // The city's enemy leader (kind 3) and three soldiers at level 2, on the map.
        Assert.Equal(CharacterType.TEONA, Enemies(true).Single().CharacterType);
        Assert.Equal(3, Enemies(false).Length);
        // Every Enemy's level comes from the enemyLevel of 2 that OpenCity wrote.
        Assert.All(Units.enemys.OfType<Enemy>(), e => Assert.Equal(2, Get(e.Data, "level")));
        // The bound of ±14 matches the ground's x scale of 14 on either side of the origin.
        Assert.All(Units.enemys, e => Assert.InRange(e.transform.position.x, -14f, 14f));
    }

    /// <summary>
    /// The columns are kind, soldiers, leader range, bosses, captives, gold bars and target size.
    /// For example, kind 5 targets 4, which is 3 soldiers plus 1 leader. Kind 4 spawns 3 bosses,
    /// matching enemyCount 3, and kind 8 targets its 6 gold bars.
    /// </summary>
    [Theory]
    [InlineData(1, 4, 0, 0, 0, 0, 0, 0)]
    [InlineData(2, 2, 0, 0, 1, 0, 0, 1)]
    [InlineData(3, 3, 0, 0, 1, 0, 0, 1)]
    [InlineData(4, 0, 0, 0, 3, 0, 0, 3)]
    [InlineData(5, 3, 1, 1, 0, 0, 0, 4)]
    [InlineData(6, 0, 0, 0, 0, 0, 0, 0)]
    [InlineData(7, 3, 3, 3, 0, 1, 0, 1)]
    [InlineData(8, 3, 0, 0, 2, 0, 6, 6)]
    [InlineData(9, 3, 1, 3, 0, 3, 0, 3)]
    public void EachMissionKindSpawnsItsForces(int kind, int soldiers, int minLeaders, int maxLeaders, int bosses, int captives, int goldBars, int target)
    {
        OpenCity(3);
        // A single leader with an empty second slot (-1) and no hires keeps the squad out of the
        // enemy counts.
        BattleScene.Pick(kind, 3, 0, -1);
        BattleScene.Battle b = BattleScene.Build();
        PlayerLoop.Frame();

        Assert.Equal(soldiers, Enemies(false).Length);
        Assert.InRange(Enemies(true).Length, minLeaders, maxLeaders);
        Assert.Equal(bosses, Units.boss.Count);
        // Kinds without captives or gold can leave these lists null, which is counted as zero.
        Assert.Equal(captives, b.rescue.rescuePlayers?.Count ?? 0);
        Assert.Equal(goldBars, b.gold.goldBar == null ? 0 : b.gold.goldBar.Count);
        Assert.Equal(target, b.mission.targetSize);
    }

    [Fact]
    public void AHerdSharesTheCitysScaleEvenly()
    {
        OpenCity(3);
        // Two herd bosses share a scale of 10, so each should get 10 / 2 = 5.
        Save.worldDatas[3].enemyInfo.enemyCount = 2;
        Save.worldDatas[3].enemyInfo.enemyScale = 10;
        BattleScene.Pick(4, 3, 0, -1);
        BattleScene.Build();
        PlayerLoop.Frame();

        Assert.Equal(new[] { 5, 5 }, Units.boss.Select(boss => boss.myScale));
    }

    [Fact]
    public void RescuedSoldiersTakeLevelsUpToTheBestLeaders()
    {
        OpenCity(3);
        // Hire record 5 is given one unit at level 30. That sets the ceiling the rescued soldiers'
        // levels are checked against.
        Save.customerData.cmData[5].cmCount = 1;
        Save.customerData.cmData[5].cmLevel = 30;
        BattleScene.Pick(9, 3, 0, -1);
        BattleScene.Battle b = BattleScene.Build();
        PlayerLoop.Frame();

        // Every captive's level must fall between 1 and 30, and at least one must be above 1.
        Assert.All(b.rescue.rescuePlayers, r => Assert.InRange(r.GetLevel(), 1, 30));
        Assert.Contains(b.rescue.rescuePlayers, r => r.GetLevel() > 1);
    }

    [Fact]
    public void ALoneLeaderTakesTheInputAndTheHiresFollowIt()
    {
        OpenCity(3);
        // Leader 3 with an empty second slot and hires 0 and 2 produce SUJI, RIFLEMAN and SNIPER.
        BattleScene.Pick(6, 3, 3, -1, 0, 2);
        BattleScene.Battle b = BattleScene.Build();
        PlayerLoop.Frame();

        Assert.Equal(new[] { CharacterType.SUJI, CharacterType.RIFLEMAN, CharacterType.SNIPER },
            Units.players.Select(p => ((NewCharaterBase)p).CharacterType));
        // With one leader, the input controller takes the first player in the list.
        Assert.Same(Units.players[0], Get(b.pc, "player"));
        // The city records the leaders who took part, with -1 kept for the empty slot.
        Assert.Equal(new[] { 3, -1 }, Save.worldDatas[3].attendLeaders.Take(2));
    }

    [Fact]
    public void AHireDyingBehindAnEmptySlotIsTheOneMarkedDead()
    {
        OpenCity(3);
        // The first hire slot is empty (-1), so the only hire sits in slot 1.
        BattleScene.Pick(6, 3, 0, -1, -1, 4);
        BattleScene.Battle b = BattleScene.Build();
        PlayerLoop.Frame();
        // What the hire's death state calls once it has bled out.
        Units.players.OfType<Mercenary>().Single().DelMyList();

        Assert.True(Save.customerData.msData[0].die);
        // The choice entry cleared is index 1, the slot the hire actually occupied, not index 0.
        Assert.False(Singleton<GameInfo>._instence.mercenaryChoiceinfo[1].life);
        // The first life icon must now show sprite entry 4 + 6 of unitLifeImage.
        Assert.Same(b.squad.unitLifeImage[4 + 6], b.squad.unitLife.GetChild(0).GetChild(0).GetComponent<Image>().sprite);
    }

    [Theory]
    [InlineData(7)]
    [InlineData(8)]
    [InlineData(9)]
    public void SpawnHeightsFollowTheSpawners(int kind)
    {
        OpenCity(3);
        BattleScene.Pick(kind, 3, 0, -1);
        BattleScene.Battle b = BattleScene.Build();
        // Both the spawner and the mission are moved to y = -4 before the first frame, so every
        // height bound below is measured from -4.
        b.createEnemy.transform.position = b.mission.transform.position = new Vector3(0f, -4f, 0f);
        PlayerLoop.Frame();

        // Soldiers must land between 2.5 and 10.8 above the spawner, plus 0.575. That gives a y
        // range of -0.925 to 7.375.
        Assert.All(Enemies(false), e => Assert.InRange(e.transform.position.y, -4f + 2.5f + 0.575f, -4f + 10.8f + 0.575f));
        Transform[] low = Enemies(true).Select(e => e.transform).Concat(b.rescue.rescuePlayers.Select(r => r.transform))
            .Concat(new[] { b.gold.transform }.Where(g => g.gameObject.activeSelf)).ToArray();
        // NotEmpty keeps the next All from passing with nothing to check.
        Assert.NotEmpty(low);
        // Leaders, captives and a visible gold bar must stay lower, between -0.925 and 1.575,
        // which is 2.5 to 5 above -4 plus 0.575.
        Assert.All(low, t => Assert.InRange(t.position.y, -4f + 2.5f + 0.575f, -4f + 5f + 0.575f));
    }

    [Fact]
    public void PropsStandNoHigherThanTheirKindAllows()
    {
        OpenCity(3);
        BattleScene.Pick(6, 3, 0, -1);
        BattleScene.Battle b = BattleScene.Build();
        // objHeight is read from the map before any frame runs, so props are checked as placed by
        // Build.
        float[] limit = (float[])Get(b.map, "objHeight");

        // The prop's kind index is parsed from its name, from character 4 up to the first "(". A
        // name with "12" there is limited to objHeight[12] × 0.01, so 350 allows y up to 3.5.
        Assert.All(Units.attributes, p => Assert.InRange(p.position.y, 0f, limit[int.Parse(p.name.Substring(4, p.name.IndexOf('(') - 4))] * 0.01f));
    }

    [Fact]
    public void ReinforcementsJoinARescueBattleAndMustBeBeatenToo()
    {
        OpenCity(3);
        BattleScene.Pick(7, 3, 0, -1);
        BattleScene.Battle b = BattleScene.Build();
        b.createEnemy.transform.position = b.mission.transform.position = new Vector3(0f, -4f, 0f);
        PlayerLoop.Frame();
        // This snapshot of the first wave lets Except single out the reinforcement.
        Enemy[] first = Units.enemys.OfType<Enemy>().ToArray();
        // Forty-six frames at step 1 must pass before exactly one extra enemy is expected.
        PlayerLoop.Frames(46, 1f);

        // One more soldier, at day 0's level, dropped in at either edge 5 to 12 above the spawner.
        Enemy late = Units.enemys.OfType<Enemy>().Except(first).Single();
        // The newcomer must already be in play, not waiting to be activated.
        Assert.True(late.playGame);
        Assert.Equal(1, Get(late.Data, "level"));
        // Its x must lie between 90% and 98% of the half-width 14, that is 12.6 to 13.72 from the
        // centre on either side.
        Assert.InRange(Mathf.Abs(late.transform.position.x), 14f * 0.9f, 14f * 0.98f);
        // Its y of 1.575 to 8.575 corresponds to 5 to 12 above the spawner at -4, plus 0.575.
        Assert.InRange(late.transform.position.y, 1f + 0.575f, 8f + 0.575f);
        // Damage of minus each enemy's full HP kills every enemy of the first wave.
        foreach (Enemy e in first) e.DamageCheck(-e.HP, e.transform.position);
        PlayerLoop.Frames(5, 1f);
        Assert.All(first, e => Assert.False(e.gameObject.activeSelf));
        // The battle is not cleared while the reinforcement lives, and the kill count covers only
        // the first wave.
        Assert.False(b.enemyPool.ClearCheck());
        Assert.Equal(first.Length, b.enemyPool.KilledEnemy());
    }

    /// <summary>A battle with no enemies (a recovery mission) led by <paramref name="leader"/>, started.</summary>
    static BattleScene.Battle Calm(int leader)
    {
        // Kind 6 spawns no enemies. Two frames let the scene finish starting before the test
        // drives input.
        OpenCity(3);
        BattleScene.Pick(6, 3, leader, -1);
        BattleScene.Battle b = BattleScene.Build();
        PlayerLoop.Frames(2);
        return b;
    }

    static PointerEventData Touch(Component pad, float dx, float dy)
    {
        // The pointer is placed at the control's position plus the offset (dx, dy). Touch(move,
        // 40, 0) presses 40 units right of the move pad.
        return new PointerEventData(EventSystem.current) { position = (Vector2)pad.transform.position + new Vector2(dx, dy) };
    }

    static float GunAngle(Player p)
    {
        // The local z angle of the player's first child, in 0 to 360, is mapped to -180 to 180, so
        // 315 becomes -45 and 45 stays 45.
        float z = p.transform.GetChild(0).localEulerAngles.z;
        return z > 180f ? z - 360f : z;
    }

    static int Active<T>(Component root) where T : Component
    {
        // GetComponentsInChildren without includeInactive skips inactive objects, so only live
        // instances are counted.
        return root.GetComponentsInChildren<T>().Length;
    }

    [Fact]
    public void KeysAndMouseMoveAimShootJumpDropAndThrowTheSkill()
    {
        BattleScene.Battle b = Calm(0);
        Player p = b.Player;
        float x = p.transform.position.x;

        // The cursor is placed at the far right, so the player faces right (y rotation 0) while
        // moving.
        Input.mousePosition = new Vector3(1900f, 540f, 0f);
        Input.SetKey(KeyCode.D, true);
        PlayerLoop.Frames(30);
        Input.SetKey(KeyCode.D, false);
        Assert.True(p.transform.position.x > x + 0.5f);
        Assert.Equal(0f, p.transform.eulerAngles.y);

        Input.SetMouseButton(0, true);
        PlayerLoop.Frames(30);
        Assert.Equal(CurrentState.SHOOT, (CurrentState)p.GetCurrentState());
        // Thirty frames of holding fire must spend between 1 and 4 of the 30 rounds.
        Assert.InRange(p.GetBulletCount(), 26, 29);
        Input.SetMouseButton(0, false);
        PlayerLoop.Frame();
        Assert.False(p.shotOn);

        PressKey(KeyCode.Space);
        PlayerLoop.Frames(2);
        // A jump sets jumping to 2, and the upward speed equals the data's jumpPower.
        Assert.Equal(2, p.jumping);
        Assert.Equal((float)Get(p.Data, "jumpPower"), p.Rigid2D.velocity.y);

        float y = p.transform.position.y;
        PressKey(KeyCode.S);
        // S lowers the player by 0.05 at once, with no frame stepped, which drops it through the
        // floor.
        Assert.Equal(y - 0.05f, p.transform.position.y, 4);

        // The 300 frames let the skill's cooldown run out before the right button throws it.
        PlayerLoop.Frames(300);
        Input.SetMouseButton(1, true);
        PlayerLoop.Frame();
        Assert.Equal(1, Active<Boom>(b.skills));
        Assert.Equal(-1, Get(p, "skilleState"));
    }

    [Fact]
    public void AnEmptyMagazineReloadsAfterTheReloadTime()
    {
        BattleScene.Battle b = Calm(0);
        Player p = b.Player;
        Input.mousePosition = new Vector3(1900f, 540f, 0f);
        Input.SetMouseButton(0, true);
        while (p.GetBulletCount() > 0) PlayerLoop.Frame(0.05f);
        Input.SetMouseButton(0, false);
        Transform gauge = p.Bar.GetChild(1);
        // Twenty frames of 0.05 (1.0 in total) must leave the reload gauge showing and 40% to 60%
        // filled.
        PlayerLoop.Frames(20, 0.05f);
        Assert.True(gauge.gameObject.activeSelf);
        Assert.InRange(gauge.GetComponent<Image>().fillAmount, 0.4f, 0.6f);

        // Twenty-five more frames (2.25 in total) must refill all 30 rounds and hide the gauge.
        PlayerLoop.Frames(25, 0.05f);
        Assert.Equal(30, p.GetBulletCount());
        Assert.False(gauge.gameObject.activeSelf);
    }

    [Fact]
    public void TheSkillWaitsForItsCooldownWhichTheSkillButtonFills()
    {
        BattleScene.Battle b = Calm(0);
        Player p = b.Player;
        b.UseTouch(0);
        // The touch layout's buttons are told apart by setCount: 0 is jump, 1 is skill, 2 is drop.
        ButtonInput skill = b.touch.GetComponentsInChildren<ButtonInput>().Single(i => i.setCount == 1);
        Image gauge = skill.GetComponent<Image>();
        PlayerLoop.Frames(60);

        // Pressed before the cooldown ends, the skill spawns nothing, and its fill shows the
        // partial progress.
        skill.OnPointerDown(Touch(skill, 0f, 0f));
        Assert.Equal(0, Active<Boom>(b.skills));
        Assert.InRange(gauge.fillAmount, 0.15f, 0.3f);

        PlayerLoop.Frames(250);
        Assert.Equal(1f, gauge.fillAmount);
        skill.OnPointerDown(Touch(skill, 0f, 0f));
        Assert.Equal(1, Active<Boom>(b.skills));
        // Once used, the skill button is dimmed to alpha 0.3 while it cools down again.
        Assert.Equal(0.3f, gauge.color.a, 3);

        // The drop button shown while the skill cools down is not dimmed with it.
        EdgeCollider2D floor = b.map.building_case[0].GetChild(3).GetComponentInChildren<EdgeCollider2D>();
        // The landing is faked by sending the collision message with the first building's floor
        // edge.
        p.SendMessage("OnCollisionEnter2D", new Collision2D(floor, p.GetComponent<BoxCollider2D>()));
        ButtonInput drop = b.touch.GetComponentsInChildren<ButtonInput>().Single(i => i.setCount == 2);
        Assert.Equal(Color.white, drop.GetComponent<Image>().color);
    }

    [Theory]
    [InlineData(1, typeof(RushEffect), 1)]
    [InlineData(2, typeof(Barrier), -1)]
    [InlineData(3, typeof(JumpEffect), -1)]
    [InlineData(4, typeof(Invincible), 4)]
    [InlineData(5, typeof(HealBullet), -1)]
    public void EachLeadersSkillPutsItsEffectOnTheField(int leader, System.Type effect, int state)
    {
        BattleScene.Battle b = Calm(leader);
        // Frames of 0.5 are stepped to cover the leader's skill delay, plus two spare. A delay of
        // 10 gives 22 frames.
        PlayerLoop.Frames((int)(b.skills.GetSkilleDelay(leader) / 0.5f) + 2, 0.5f);
        Input.SetMouseButton(1, true);
        PlayerLoop.Frame(0.02f);

        Assert.Contains(b.skills.transform.GetChild(0).Cast<Transform>(), t => t.gameObject.activeSelf && t.GetComponent(effect) != null);
        // Some skills leave a state number on the player (1 and 4 here), and the others reset it
        // to -1.
        Assert.Equal(state, Get(b.Player, "skilleState"));
    }

    [Fact]
    public void EscapeInThePauseMenuAsksToGiveUp()
    {
        BattleScene.Battle b = Calm(0);
        // Q opens the pause menu and freezes time at scale 0.
        PressKey(KeyCode.Q);
        Assert.True(b.ui.menu.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        PressKey(KeyCode.Escape);
        // Escape inside the menu opens the give-up prompt and sets menuStop to 2.
        Assert.True(b.ui.CheckGiveMassage.activeSelf);
        Assert.Equal(2, b.ui.menuStop);
    }

    [Fact]
    public void AGamepadMovesAimsShootsJumpsAndClicksTheMenuWithItsCursor()
    {
        OpenCity(3);
        // currentUI 1 is set before Build, so the scene starts with the gamepad controls.
        Save.saveData.currentUI = 1;
        BattleScene.Pick(6, 3, 0, -1);
        BattleScene.Battle b = BattleScene.Build();
        PlayerLoop.Frames(2);
        Player p = b.Player;
        float x = p.transform.position.x;

        Input.SetAxis("Joy LStick_H", 1f);
        PlayerLoop.Frames(20);
        Input.SetAxis("Joy LStick_H", 0f);
        Assert.True(p.transform.position.x > x + 0.3f);
        Input.SetAxis("Joy RStick_V_XBox", 0.5f);
        Input.SetAxis("Joy RT_XBox", 1f);
        PlayerLoop.Frames(30);
        // A right-stick vertical of 0.5 aims the gun at 45 degrees.
        Assert.Equal(45f, GunAngle(p), 3);
        Assert.InRange(p.GetBulletCount(), 26, 29);
        Input.SetAxis("Joy RT_XBox", 0f);
        PressKey(KeyCode.JoystickButton0);
        PlayerLoop.Frames(2);
        Assert.Equal(2, p.jumping);

        // In the menu the stick steers the cursor back over the continue button, and A presses it.
        PressKey(KeyCode.JoystickButton3);
        // Button 3 opens the menu, where the left stick moves the cursor.
        Assert.True(b.ui.menu.activeSelf);
        Input.SetAxis("Joy LStick_H", -1f);
        PlayerLoop.Frames(20);
        Input.SetAxis("Joy LStick_H", 0f);
        PressKey(KeyCode.JoystickButton0);
        Assert.False(b.ui.menu.activeSelf);
        // Continuing restores time scale 1.
        Assert.Equal(1f, Time.timeScale);
        // The menu closed by its button leaves the pad in play: the stick moves the leader again.
        x = p.transform.position.x;
        Input.SetAxis("Joy LStick_H", 1f);
        PlayerLoop.Frames(20);
        Assert.True(p.transform.position.x > x + 0.3f);
    }

    [Fact]
    public void TouchPadsMoveAimShootJumpAndDrop()
    {
        BattleScene.Battle b = Calm(0);
        Player p = b.Player;
        b.UseTouch(0);
        float x = p.transform.position.x;

        MoveInPut move = b.Touch<MoveInPut>();
        // The move pad is held 40 units to the right for 20 frames and then released.
        move.OnPointerDown(Touch(move, 40f, 0f));
        PlayerLoop.Frames(20);
        move.OnPointerUp(Touch(move, 40f, 0f));
        Assert.True(p.transform.position.x > x + 0.3f);
        // Releasing the pad clears the move direction to zero.
        Assert.Equal(Vector3.zero, p.GetDir());

        ShootInPut aim = b.Touch<ShootInPut>();
        aim.OnPointerDown(Touch(aim, 0f, 0f));
        // Dragging 50 units up from the press point aims at 45 degrees.
        aim.OnDrag(Touch(aim, 0f, 50f));
        PlayerLoop.Frames(30);
        Assert.Equal(45f, GunAngle(p), 3);
        Assert.InRange(p.GetBulletCount(), 26, 29);
        aim.OnPointerUp(Touch(aim, 0f, 50f));
        Assert.False(p.shotOn);

        ButtonInput jump = b.touch.GetComponentsInChildren<ButtonInput>().Single(i => i.setCount == 0);
        jump.OnPointerDown(Touch(jump, 0f, 0f));
        PlayerLoop.Frames(2);
        Assert.Equal(2, p.jumping);

        // Landing on a building floor shows the drop button, which drops the player through it.
        EdgeCollider2D floor = b.map.building_case[0].GetChild(3).GetComponentInChildren<EdgeCollider2D>();
        p.SendMessage("OnCollisionEnter2D", new Collision2D(floor, p.GetComponent<BoxCollider2D>()));
        ButtonInput drop = b.touch.GetComponentsInChildren<ButtonInput>().Single(i => i.setCount == 2);
        float y = p.transform.position.y;
        drop.OnPointerDown(Touch(drop, 0f, 0f));
        Assert.Equal(y - 0.05f, p.transform.position.y, 4);
        // After dropping, the drop button hides itself.
        Assert.False(drop.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void ASniperFiresOnReleaseButNotOnceDowned(int layout)
    {
        // Leader 3 is the sniper. The 120 frames let it become ready before each shot.
        BattleScene.Battle b = Calm(3);
        Player p = b.Player;
        b.UseTouch(layout);
        PlayerLoop.Frames(120);
        Component fire = layout == 0 ? b.Touch<ShootInPut>() : layout == 1 ? b.Touch<ShootInPutPad>() : b.Touch<ShootStick>();
        int bullets = p.GetBulletCount();
        ((IPointerDownHandler)fire).OnPointerDown(Touch(fire, 0f, 0f));
        ((IPointerUpHandler)fire).OnPointerUp(Touch(fire, 0f, 0f));
        // One press and release spends exactly one round, whichever of the three controls fires.
        Assert.Equal(bullets - 1, p.GetBulletCount());

        // Pressed, then downed before the release: no shot.
        PlayerLoop.Frames(120);
        ((IPointerDownHandler)fire).OnPointerDown(Touch(fire, 0f, 0f));
        // The player is killed between press and release.
        p.DamageCheck(-p.HP, p.transform.position);
        PlayerLoop.Frame();
        Assert.Equal(CurrentState.Death, (CurrentState)p.GetCurrentState());
        ((IPointerUpHandler)fire).OnPointerUp(Touch(fire, 0f, 0f));
        // The release after death must not fire, so the count stays at one round spent.
        Assert.Equal(bullets - 1, p.GetBulletCount());
    }

    [Fact]
    public void PadsSticksAndAutoFireSteerAndShoot()
    {
        OpenCity(3);
        BattleScene.Pick(5, 3, 0, -1);
        BattleScene.Battle b = BattleScene.Build();
        PlayerLoop.Frames(2);
        Player p = b.Player;

        // A pad that also aims the fire button.
        b.UseTouch(1);
        PlayerLoop.Frame();
        PadMoveInPut padAim = b.Touch<PadMoveInPut>();
        ShootInPutPad fire = b.Touch<ShootInPutPad>();
        // Holding the aiming pad at (40, 40) moves right and aims at √0.5 × 90, about 63.64
        // degrees.
        padAim.OnPointerDown(Touch(padAim, 40f, 40f));
        fire.OnPointerDown(Touch(fire, 0f, 0f));
        PlayerLoop.Frames(30);
        Assert.Equal(Vector3.right, p.GetDir());
        Assert.Equal(Mathf.Sqrt(0.5f) * 90f, GunAngle(p), 2);
        Assert.InRange(p.GetBulletCount(), 26, 29);
        fire.OnPointerUp(Touch(fire, 0f, 0f));
        padAim.OnPointerUp(Touch(padAim, 40f, 40f));
        Assert.Equal(Vector3.zero, p.GetDir());
        Assert.False(p.shotOn);

        // A pad to move and a stick that turns and aims.
        b.UseTouch(2);
        PlayerLoop.Frame();
        PadMove pad = b.Touch<PadMove>();
        ShootStick stick = b.Touch<ShootStick>();
        pad.OnPointerDown(Touch(pad, 50f, 0f));
        Assert.Equal(Vector3.right, p.GetDir());
        pad.OnPointerUp(Touch(pad, 50f, 0f));
        stick.OnPointerDown(Touch(stick, 0f, 0f));
        // A drag to (-30, 40) turns the player left (y = 180) and aims at 40/50 × 90 = 72 degrees.
        stick.OnDrag(Touch(stick, -30f, 40f));
        Assert.Equal(180f, p.transform.eulerAngles.y);
        Assert.Equal(0.8f * 90f, GunAngle(p), 2);
        // Dragging back to the right before release turns the player to face right again.
        stick.OnDrag(Touch(stick, 50f, 0f));
        stick.OnPointerUp(Touch(stick, 50f, 0f));
        Assert.Equal(0f, p.transform.eulerAngles.y);

        // Auto fire locks on to an enemy that came in front and shoots while held.
        Enemy enemy = Enemies(false)[0];
        // The soldier is placed 3 units in front so auto fire has a target.
        enemy.transform.position = p.transform.position + Vector3.right * 3f;
        int bullets = p.GetBulletCount();
        b.UseTouch(3);
        PlayerLoop.Frame();
        AutoShootInPut auto = b.Touch<AutoShootInPut>();
        auto.OnPointerDown(Touch(auto, 0f, 0f));
        PlayerLoop.Frames(30);
        // The lock-on marker has to sit within 0.1 of the enemy, and rounds must have been spent.
        Assert.True(Vector2.Distance(enemy.transform.position, p.autoTarget.position) < 0.1f);
        Assert.True(p.GetBulletCount() < bullets);
        auto.OnPointerUp(Touch(auto, 0f, 0f));
        // Letting go hides the lock-on marker.
        Assert.False(p.autoTarget.gameObject.activeSelf);
    }
}
