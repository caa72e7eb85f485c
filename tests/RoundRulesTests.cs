/*
 * Each test starts a game with a pilot through the Play helper, sets fields on live objects
 * directly and checks the round's arithmetic against fixed numbers. Damage and crits are checked
 * on single calls, pilot stats through StartGame, and rewards by ending a round with chosen
 * figures and reading the saved game_data.json and the end-panel texts back.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules a round rests on: damage and armour, crits, pilot stats, the end-of-round rewards.</summary>
public class RoundRulesTests
{
    [Fact]
    public void DamageLosesArmourAndIsClampedOnBothSides()
    {
        Play.StartWithPilot();
        Play.Run("click Play");
        PlayerFly_Controller player = PlayerFly_Controller.init;
        Enemy enemy = Object.FindObjectOfType<Enemy>();
        // Setting both hp and maxHP to 1000 makes every later figure a known subtraction.
        enemy.hp = enemy.maxHP = 1000;

        enemy.GetDmg(50);
        // An enemy loses the damage less its flat armour.
        Assert.Equal(1000 - (50 - enemy.armor), enemy.hp);
        enemy.GetDmg(0.5f);
        // A hit of 0.5 still takes a whole point, so an enemy loses at least 1 per hit.
        Assert.Equal(1000 - (50 - enemy.armor) - 1, enemy.hp);
        enemy.GetDmg(900);
        // 900 damage takes only 200, so an enemy loses at most 200 per hit.
        Assert.Equal(1000 - (50 - enemy.armor) - 1 - 200, enemy.hp);

        Assert.Equal(10f, player.armor);
        // The player's armour works as a percent: 40 damage with armour 10 takes 36.
        player.GetDmg(40);
        Assert.Equal(500 - 36, player.hp);
        player.GetDmg(0.1f);
        // 0.1 damage takes 0.5, the least a player hit can take.
        Assert.Equal(500 - 36.5f, player.hp);
        player.GetDmg(1000);
        // 1000 damage takes 100, the most a player hit can take.
        Assert.Equal(500 - 136.5f, player.hp);
        // 500 - 136.5 = 363.5 is shown rounded, as 364.
        Assert.Equal("364/500", Play.Text("HpAmount"));
    }

    [Fact]
    public void CritChanceIsAPercentThatDoublesTheShell()
    {
        Play.StartWithPilot();
        GunShell shell = FastPoolManager.GetPool(200).FastInstantiate().GetComponent<GunShell>();
        for (int i = 0; i < 20; i++)
        {
            // A crit chance of 100 always doubles 10 to 20 and 0 never does; twenty rounds keep a
            // random roll from passing by luck.
            shell.InstantiateShell(10, Vector3.up, 100);
            Assert.Equal(20f, Play.Field<float>(shell, "dmg"));
            Assert.True(Play.Field<bool>(shell, "crit"));
            shell.InstantiateShell(10, Vector3.up, 0);
            Assert.Equal(10f, Play.Field<float>(shell, "dmg"));
            Assert.False(Play.Field<bool>(shell, "crit"));
        }
    }

    [Fact]
    public void PilotStatsAddTheirPercentToTheAircraftAtTheStart()
    {
        Play.StartWithPilot();
        int[] stats = { 10, 20, 50, 50, 40, 15, 30 };
        // The seven stats are written straight into the first pilot before StartGame reads them.
        for (int i = 0; i < stats.Length; i++) FlyGUI.init.myPlayers[0].myStats[i] = stats[i];
        PlayerFly_Controller player = PlayerFly_Controller.init;
        player.StartGame();
        Assert.Equal(22f, player.dmg, 3);
        Assert.Equal(12f, player.armor, 3);
        // maxHP 750 is the fresh pilot's 500 raised by its stat of 50 percent, and hp is filled to
        // match.
        Assert.Equal(750f, player.maxHP, 3);
        Assert.Equal(750f, player.hp, 3);
        Assert.Equal(0.1f, Play.Field<float>(player, "accuracity"), 4);
        Assert.Equal(3f, player.reloadSpeed, 3);
        Assert.Equal(125f, Play.Field<Camera>(player, "mainCam").farClipPlane);
        Assert.Equal(15, Play.Field<int>(player, "critChance"));

        FlyGUI.init.myPlayers[0].myStats[3] = 100;
        FlyGUI.init.myPlayers[0].myStats[4] = 90;
        player.StartGame();
        // A stat of 100 takes accuracity all the way to 0.
        Assert.Equal(0f, Play.Field<float>(player, "accuracity"));
        // A stat of 90 would cut reloadSpeed below 1, but it stops at 1.
        Assert.Equal(1f, player.reloadSpeed);
    }

    /// <summary>
    /// Ends the round with the given kills, damage, shots and hits, waits 3 s for the save and
    /// returns the game data as it now stands on disk.
    /// </summary>
    static Game_Data EndRound(float kills, float damage, float shots, float hits)
    {
        FlyGUI.init.EndGameMenuActivate(kills, damage, shots, hits);
        Play.Run("wait 3");
        return JsonUtility.FromJson<Game_Data>(File.ReadAllText(Play.SaveDir + "/game_data.json"));
    }

    [Fact]
    public void EndOfRoundExperienceAndBoxesFollowTheirThresholds()
    {
        Play.StartWithPilot();
        // The save before any round, to compare money against.
        Game_Data start = JsonUtility.FromJson<Game_Data>(File.ReadAllText(Play.SaveDir + "/game_data.json"));

        // No hits give no experience and no rewards.
        Game_Data data = EndRound(0, 0, 10, 0);
        Assert.Equal("0xp.", Play.Text("ExperienceCount"));
        Assert.Equal((int)start.money, (int)data.money);
        // No shots at all give none either, and no figure is lost to a division by zero.
        EndRound(0, 0, 0, 0);
        Assert.Equal("0xp.", Play.Text("ExperienceCount"));
        Assert.Equal("0%", Play.Text("AccuracyCount"));

        // Damage per shot counts at least 0.1: 10 kills give 10 * 5 * 1 = 50 xp and one small box.
        data = EndRound(10, 1, 100, 100);
        Assert.Equal("50xp.", Play.Text("ExperienceCount"));
        Assert.Equal(1, (int)data.myBoxes[0]);
        Assert.Equal(0, (int)data.myBoxes[1]);

        // Just under 2000 xp: no medium box; 2000: one; 10000: a big one; small boxes stop at 5.
        data = EndRound(3.998f, 1000, 1, 1);
        Assert.Equal(0, (int)data.myBoxes[1]);
        data = EndRound(4, 1000, 1, 1);
        Assert.Equal(1, (int)data.myBoxes[1]);
        Assert.Equal(0, (int)data.myBoxes[2]);
        // Small boxes before the big-box round, so only that round's increase is checked.
        int small = data.myBoxes[0];
        data = EndRound(20, 1000, 1, 1);
        Assert.Equal(1, (int)data.myBoxes[2]);
        Assert.InRange(data.myBoxes[0] - small, 1, 5);

        // Every fourth finished round plays a video.
        Assert.Single(Play.Log, l => l == "Ad shown: video");
    }
}
