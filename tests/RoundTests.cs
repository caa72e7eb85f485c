/*
 * Plays whole rounds through the scene: the Play helper clicks buttons, waits, aims at points on
 * an enemy and reads texts, logs and private fields. The tests check spawning and enemy fire,
 * which part of a plane a shell hits and how a kill is counted, reload, scope and pause, the
 * autopilot, the end of a round with its saved rewards and quests, and enemies that follow a
 * moving path point.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A round from Play to the end panel, through the scene.</summary>
public class RoundTests
{
    /// <summary>
    /// The player aircraft the scene holds as PlayerFly_Controller.init.
    /// </summary>
    static PlayerFly_Controller Player { get { return PlayerFly_Controller.init; } }

    [Fact]
    public void EnemiesSpawnFlyInFaceTheTurretAndFire()
    {
        Play.StartWithPilot();
        Play.Run("click Play");
        Enemy enemy = Play.EnemyOnPosition();
        Assert.True(enemy.myHp.gameObject.activeSelf);
        // A spawned enemy is parented to its spawn point, and that point is marked as taken.
        Assert.Equal(enemy.point, enemy.transform.parent);
        Assert.True(enemy.point.GetComponent<Point_Controller>().status);

        Play.Run("wait 3");
        Assert.True(enemy.attack);
        float lost = Player.maxHP - Player.hp;
        Assert.True(lost > 0);
        // With the player's armour at 10, each enemy hit takes 0.9 of enemy.dmg, so the loss is a
        // whole multiple of it.
        Assert.Equal(0, lost % (enemy.dmg * 0.9f), 3);
        // hp is shown with no decimals over the maxHP of 500.
        Assert.Equal(Player.hp.ToString("0") + "/500", Play.Text("HpAmount"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void ShellsHurtThePartTheyHitAndDownedPlanesAreCounted()
    {
        Play.StartWithPilot();
        Play.Run("click Play");
        // A huge hp keeps the player alive while enemies fire through the test.
        Player.hp = Player.maxHP = 100000;
        Enemy enemy = Play.EnemyOnPosition();

        // A cabin hit counts double; no kill, so no hit is counted yet.
        float before = enemy.hp = enemy.maxHP = 1000;
        // 1.7 along the enemy's up is its cabin.
        Play.AimAt(enemy.transform.position + enemy.transform.up * 1.7f);
        Play.Run("click Shoot", "click StopShoot", "wait 0.3");
        Assert.Contains(Play.Log, l => l.StartsWith("Hit Enemy: "));
        float cabin = before - enemy.hp;
        // One doubled shell of 16 less armour is the least a cabin hit can take; more shells may
        // land, hence at least.
        Assert.True(cabin >= 2 * 16 - enemy.armor, "cabin " + cabin);
        // hitCount counts kills, not shells that land.
        Assert.Equal(0f, Play.Field<float>(Player, "hitCount"));

        // A killing hit on the left wing breaks it off and counts a wing kill.
        enemy.hp = 1;
        // 2.6 to the enemy's left is its left wing.
        Play.AimAt(enemy.transform.position - enemy.transform.right * 2.6f);
        Play.Run("click Shoot", "click StopShoot", "wait 0.3");
        Assert.True(enemy.destroyed);
        // The broken wing gets a Rigidbody, so it falls on its own.
        Assert.NotNull(enemy.wingsParts[0].GetComponent<Rigidbody>());
        Assert.Equal("Death_LeftWing", enemy.myAnim.playing);
        Assert.Equal(1, Play.Field<int>(Player, "killByWing"));
        Assert.Equal(1f, Play.Field<float>(Player, "hitCount"));
        Assert.Equal("x1", Play.Text("EnemyCount"));
        // A downed enemy frees its spawn point at once, and its object is switched off a second
        // later.
        Assert.False(enemy.point.GetComponent<Point_Controller>().status);
        Play.Run("wait 1");
        Assert.False(enemy.gameObject.activeSelf);

        // The engine and the body both down the plane through its engine.
        enemy = Play.EnemyOnPosition();
        enemy.hp = 1;
        // 1.8 along the enemy's forward is its engine.
        Play.AimAt(enemy.transform.position + enemy.transform.forward * 1.8f);
        Play.Run("click Shoot", "click StopShoot", "wait 0.3");
        Assert.Equal(1, Play.Field<int>(Player, "killByEngine"));
        // An engine kill turns on the engine smoke.
        Assert.True(enemy.engineSmokes[0].activeSelf);
        Assert.Equal("Death_Engine", enemy.myAnim.playing);

        Play.Run("wait 1");
        enemy = Play.EnemyOnPosition();
        enemy.hp = 1;
        // 0.9 below the enemy is its body; it plays the same death but leaves killByEngine at 1.
        Play.AimAt(enemy.transform.position - enemy.transform.up * 0.9f);
        Play.Run("click Shoot", "click StopShoot", "wait 0.3");
        Assert.True(enemy.destroyed);
        Assert.Equal(1, Play.Field<int>(Player, "killByEngine"));
        Assert.Equal("Death_Engine", enemy.myAnim.playing);
        // Three kills make hitCount 3, and four shells in all are spent over the three bursts.
        Assert.Equal(3f, Play.Field<float>(Player, "hitCount"));
        Assert.Equal("x3", Play.Text("EnemyCount"));
        Assert.Equal("196/200", Play.Text("ShootCount"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void ReloadScopeAndPause()
    {
        Play.StartWithPilot();
        // Pressing again at once keeps one shell every 0.1 s.
        Play.Run("click Play", "click Shoot", "click StopShoot", "click Shoot", "wait 1", "click StopShoot");
        Assert.InRange(200 - int.Parse(Play.Text("ShootCount").Split('/')[0]), 10, 13);
        Play.Run("click Reload");
        Assert.True(Play.Active("ReloadGUI"));
        // Shooting during the reload does not cut it short: after 4.5 s the magazine is still not
        // full, after 5.5 s it is.
        Play.Run("click Shoot", "wait 4.5");
        Assert.NotEqual("200/200", Play.Text("ShootCount"));
        Play.Run("wait 1");
        Assert.Equal("200/200", Play.Text("ShootCount"));
        Assert.False(Play.Active("ReloadGUI"));

        Camera main = Play.Find<Camera>("GameCamera"), aim = Play.Find<Camera>("AimCamera");
        // The scope swaps the game camera for the aim camera and shows the scope image; a second
        // click swaps back.
        Play.Run("click Scope");
        Assert.True(aim.enabled && !main.enabled && Play.Active("ScopeImage"));
        Play.Run("click Scope");
        Assert.True(main.enabled && !aim.enabled && !Play.Active("ScopeImage"));

        Play.Run("click Pause");
        float time = Time.time;
        Play.Run("wait 2");
        // Time.time does not move while the game is paused.
        Assert.Equal(time, Time.time);
        Play.Run("click Resume", "wait 1");
        Assert.True(Time.time > time);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void AutopilotHitsEveryEnemyForAHundredEveryTwoSeconds()
    {
        Play.StartWithPilot();
        // The autopilot is set before Play, so it is on from the first enemy.
        Player.autoPilot = true;
        Play.Run("click Play", "wait 1");
        Enemy enemy = Object.FindObjectOfType<Enemy>();
        // One second in, the enemy is still untouched; by 2.1 s the autopilot's hit has downed it.
        Assert.Equal(enemy.maxHP, enemy.hp);
        Play.Run("wait 1.1");
        Assert.True(enemy.destroyed);
        // The autopilot hit is 100 less the enemy's armour.
        Assert.Contains("Hit Enemy: " + (100 - enemy.armor), Play.Log);
    }

    [Fact]
    public void TheRoundEndsWithThePanelRewardsScoreAndQuestProgress()
    {
        Play.StartWithPilot();
        FlyGUI.init.mySettings.playedGames = 4;
        // Two quests, one for kills in a round and one for playing a round, to check their
        // progress after it.
        FlyGUI.init.myMissions.myQuests[0] = new Quest { myQType = Quest.TypeQuest.killaAeroplansPerGame, active = true, count = 5, reward = 5 };
        FlyGUI.init.myMissions.myQuests[1] = new Quest { myQType = Quest.TypeQuest.playGame, active = true, count = 1, reward = 3 };
        Play.Run("click Connect", "click Play");
        Enemy enemy = Play.EnemyOnPosition();
        enemy.hp = 1;
        Play.AimAt(enemy.transform.position + enemy.transform.forward * 1.8f);
        Play.Run("click Shoot", "click StopShoot", "wait 0.3");
        Assert.True(enemy.destroyed);

        enemy = Play.EnemyOnPosition();
        // With hp 1 the next enemy shot downs the player.
        Player.hp = 1;
        Play.Run("wait 3");
        Assert.True(Player.destroyed);
        Assert.Equal("Player_Death", Play.Field<Animation>(Player, "myAnim").playing);
        Assert.True(Play.Active("EndGameWindow"));
        // When the player falls, the enemies left fly off with a GoOut animation and lose their hp
        // bar.
        Assert.StartsWith("GoOut", enemy.myAnim.playing);
        Assert.Null(enemy.myHp);

        Play.Run("wait 3");
        Assert.Equal("x1", Play.Text("KillsCount"));
        Assert.Equal("100%", Play.Text("AccuracyCount"));
        // One kill with every shot on target gives 500 xp.
        Assert.Equal("500xp.", Play.Text("ExperienceCount"));
        Game_Data saved = JsonUtility.FromJson<Game_Data>(File.ReadAllText(Play.SaveDir + "/game_data.json"));
        // The panel's money and box figures match the save on disk.
        Assert.Equal("x" + (int)saved.money, Play.Text("MoneyCount"));
        Assert.Equal("x" + (int)saved.myBoxes[0], Play.Text("SmallBoxesCount"));
        Assert.True(saved.money >= 100 && saved.myBoxes[0] == 1);
        PlayerData pilot = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Play.SaveDir + "/player_0.json"));
        // The 500 xp leave the pilot at level 3 with 200 xp and 2 free points.
        Assert.Equal(3, (int)pilot.playerLevel);
        Assert.Equal(200, (int)pilot.playerExpirience);
        Assert.Equal(2, (int)pilot.playerFreePoints);
        Assert.Contains("Score submitted, new player high score: 1", Play.Log);

        Play.Run("click Menu");
        Assert.True(Play.Active("MainMenu") && Play.Active("PlayerDot"));
        Assert.Equal(1, (int)FlyGUI.init.myMissions.myQuests[0].progress);
        Assert.Equal(1, (int)FlyGUI.init.myMissions.myQuests[1].progress);
        Assert.True(Play.Active("MissionBadge"));
        // One quest has reached its count, the play-a-round quest with its count of 1, and the
        // badge shows 1.
        Assert.Equal("1", Play.Text("MissionCount"));
        Assert.True(Play.Active("RatePanel"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void PlanesAndBombersOnThePathPointFollowItAndFreeIt()
    {
        Play.StartWithPilot();
        Point_Controller path = Play.Find<Point_Controller>("PathPoint");
        // Every point but the path point is marked taken, so new enemies can only spawn on the
        // path point.
        foreach (Point_Controller p in Object.FindObjectsOfType<Point_Controller>())
            p.status = p != path;
        Play.Run("click Play");
        Player.hp = Player.maxHP = 100000;
        FlyGame_Controller game = Object.FindObjectOfType<FlyGame_Controller>();
        // spawnedCount is private, so it is reached by reflection.
        System.Reflection.FieldInfo spawned = typeof(FlyGame_Controller).GetField("spawnedCount", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        bool plane = false, bomber = false;
        for (int i = 0; i < 20 && !(plane && bomber); i++)
        {
            // Past twenty spawns the pool is 100 (a plane) or 101 (a bomber) at random.
            spawned.SetValue(game, 19);
            Enemy enemy = null;
            // Waits in half-second steps until an enemy that is not yet downed sits on the path
            // point.
            while (enemy == null)
            {
                Play.Run("wait 0.5");
                enemy = Object.FindObjectsOfType<Enemy>().FirstOrDefault(e => e.point == path.transform && !e.destroyed);
            }
            Vector3 start = path.transform.position;
            Play.Run("wait 1");
            Assert.Equal(path.transform, enemy.transform.parent);
            // The path point itself moves, and the enemy stays on it within 0.01.
            Assert.True(Vector3.Distance(start, path.transform.position) > 1);
            Assert.True(Vector3.Distance(enemy.transform.position, path.transform.position) < 0.01f);
            if (enemy is Bomber)
                Assert.True(Vector3.Dot(enemy.transform.forward, (Player.GetWeapon.position - enemy.transform.position).normalized) > 0.999f);
            bomber |= enemy is Bomber;
            plane |= !(enemy is Bomber);

            // The autopilot downs the enemy, then is turned off so the next spawn is not hit
            // before it is checked.
            Player.autoPilot = true;
            while (!enemy.destroyed) Play.Run("wait 0.5");
            Player.autoPilot = false;
            // A downed plane keeps the path point for five seconds; a bomber frees it at once.
            Assert.Equal(!(enemy is Bomber), path.status);
            // After 5.1 s the path point is free in both cases.
            Play.Run("wait 5.1");
            Assert.False(path.status);
        }
        Assert.True(plane && bomber);
        Assert.Empty(Play.Errors);
    }
}
