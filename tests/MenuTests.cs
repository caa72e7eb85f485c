/*
 * Drives the menu screens the way a player would, with Play's typed commands (click, drag, type,
 * wait, touch), and checks the texts, scene objects, save files and log that follow. Each test
 * starts from Play.StartWithPilot or Play.Start, then mixes clicks with direct writes to
 * FlyGUI.init's data and calls to controllers. Many checks read the JSON files under Play.SaveDir
 * rather than memory, so they prove a value was saved, not just changed. Every test ends by
 * requiring Play.Errors to be empty.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu screens, through the scene and its buttons.</summary>
public class MenuTests
{
    /// <summary>
    /// Reads game_data.json back from disk, so asserts on it fail if a change was made in memory
    /// but never saved.
    /// </summary>
    static Game_Data Saved() { return JsonUtility.FromJson<Game_Data>(File.ReadAllText(Play.SaveDir + "/game_data.json")); }

    [Fact]
    public void PilotWindowTurnsExperienceIntoLevelsAndPointsIntoSkills()
    {
        Play.StartWithPilot();
        PlayerData pilot = FlyGUI.init.myPlayers[0];
        pilot.playerExpirience = 350;
        Play.Run("click OpenPlayer");
        // 350 experience is expected to read as level 3, with 50 of the next level's 300 earned
        // and 2 free points.
        Assert.Equal("Ivan\n Level: 3", Play.Text("PilotName"));
        Assert.Equal("Free points: 2", Play.Text("PilotPoints"));
        Assert.Equal("50 / 300", Play.Text("PilotExperience"));
        Assert.True(Play.Active("PlayerDot"));

        // Two clicks spend both points on skill 0; the saved player file must show the stat as 2.
        Play.Run("click Skill0", "click Skill0");
        Assert.Equal("Damage - 2%", Play.Text("SkillText0"));
        Assert.Equal(2, (int)JsonUtility.FromJson<PlayerData>(File.ReadAllText(Play.SaveDir + "/player_0.json")).myStats[0]);
        // With no points left, a third click must leave the stat at 2 and play the error
        // animation.
        Play.Run("click Skill0");
        Assert.Equal(2, (int)pilot.myStats[0]);
        Assert.Equal("GUI_Item_ErrorBuy", Play.Find<Animation>("Skill0").playing);

        // A stat at 100 takes no more points: the click keeps both the stat and the free point.
        pilot.myStats[1] = 100;
        pilot.playerFreePoints = 1;
        Play.Run("click Skill1");
        Assert.Equal(100, (int)pilot.myStats[1]);
        Assert.Equal(1, (int)pilot.playerFreePoints);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void AReachedMapIsChosenAndSavedALockedOneIsNot()
    {
        Play.StartWithPilot();
        // Level 5 reaches map 1 but not map 2, which requires level 9.
        FlyGUI.init.myPlayers[0].playerLevel = 5;
        Play.Run("click OpenMaps");
        Assert.Equal("Sky0", RenderSettings.skybox.name);
        Assert.Equal("Required\nLevel: 9", Play.Text("MapText2"));
        Assert.Equal("Locked", Play.Text("MapLockText2"));

        Play.Run("click Map1");
        Assert.Equal(1, (int)Saved().selectedMap);
        Assert.Equal("Sky1", RenderSettings.skybox.name);
        // Choosing a map also swaps the cloud material, not only the skybox.
        Assert.Equal("Clouds1", Play.Field<Transform[]>(FlyGame_Controller.init, "clouds")[0].GetComponent<Renderer>().material.name);

        Play.Run("click Map2");
        // The locked map's click must not change the saved choice, and its toggle is not
        // interactable.
        Assert.Equal(1, (int)Saved().selectedMap);
        Assert.False(Play.Find<Toggle>("Map2").interactable);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void MissionsComeFromVideosPayTheirGoldAndShowOnTheBadge()
    {
        Play.StartWithPilot();
        // WatchQuest fills quest slot 0; the half-second waits give the window time to open and
        // the quest to appear.
        Play.Run("click OpenMissions", "wait 0.5", "click WatchQuest", "wait 0.5");
        Quest quest = FlyGUI.init.myMissions.myQuests[0];
        Assert.True(quest.active);
        Assert.Equal("0 / " + quest.count, Play.Text("QuestProgress0"));
        Assert.False(Play.Find<Button>("Finish0").interactable);
        // The new quest must already be in missions.json, not only in memory.
        Assert.True(JsonUtility.FromJson<Missions>(File.ReadAllText(Play.SaveDir + "/missions.json")).myQuests[0].active);

        quest.progress = quest.count;
        // Progress is set to the goal by hand, then both the quest row and the main-menu badge are
        // refreshed, so the badge counts one finished quest.
        Mission_Controller.init.UpdateQuest(0);
        Mission_Btn_Controller.init.UpdateSingle();
        Assert.Equal("1", Play.Text("MissionCount"));
        int gold = FlyGUI.init.myData.gold;
        // Finishing pays the quest's reward in gold, saves it, frees the slot and hides the badge.
        Play.Run("click Finish0");
        Assert.Equal(gold + quest.reward, (int)Saved().gold);
        Assert.False(FlyGUI.init.myMissions.myQuests[0].active);
        Assert.False(Play.Active("MissionBadge"));

        Play.Run("click WatchQuest");
        // Removing a quest frees the slot and plays the closing animation on its row.
        Mission_Controller.init.RemoveMission(0);
        Assert.False(FlyGUI.init.myMissions.myQuests[0].active);
        Assert.Equal("CloseQuest", Play.Find<Animation>("Quest0").playing);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void ABoxOpensIntoGiftsAndNoBoxOpensNothing()
    {
        Play.StartWithPilot();
        Play.Run("click OpenStore", "wait 2");
        // With no box of kind 2 its tile is hidden, and calling OpenBox(2) directly must still
        // open nothing.
        Assert.False(Play.Active("Box2"));
        MyStore_Controller store = Object.FindObjectOfType<MyStore_Controller>();
        store.OpenBox(2);
        Assert.False(Play.Active("GiftsPanel"));

        FlyGUI.init.myData.myBoxes[2] = 2;
        // The store is closed and reopened so the new box count is read before box 2 is clicked;
        // the 10 seconds let the opening play out.
        Play.Run("click CloseStore", "click OpenStore", "wait 2", "click Box2", "wait 10");
        // Opening uses one of the two boxes, and the saved count drops to 1.
        Assert.Equal(1, (int)Saved().myBoxes[2]);
        Assert.True(Play.Active("TapToHide"));
        for (int i = 0; i < 5; i++) Assert.True(Play.Active("Gift" + i));
        // The store's money text must follow any money the gifts paid.
        Assert.Equal("x" + (int)FlyGUI.init.myData.money, Play.Text("StoreMoney"));
        Play.Run("click GetGifts", "wait 2");
        Assert.True(Play.Active("BoxesPanel") && !Play.Active("GiftsPanel"));
        Assert.Equal("x1", Play.Text("BoxCount2"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void TheDailyRewardShowsOnceANewDay()
    {
        Play.Start(true);
        Play.Run("type NameField Ivan", "click Create", "wait 1");
        Assert.True(Play.Active("RewardWindow"));
        // On a first day only the first reward is clickable.
        Assert.True(Play.Find<Button>("Reward0").interactable);
        Assert.False(Play.Find<Button>("Reward1").interactable);
        Play.Run("click Reward0", "wait 3");
        Assert.False(Play.Active("RewardPanel"));
        Game_Data data = Saved();
        // Claiming day one's reward is expected to leave 500 money in the save.
        Assert.Equal(500, (int)data.money);
        Assert.Equal(1, (int)data.daysPlay);
        Assert.Equal(System.DateTime.Now.DayOfYear, (int)data.lastDay);

        Play.Start(false);
        Assert.False(Play.Active("RewardPanel"));
        // A restart on the same day shows no reward and logs "Same Day".
        Assert.Contains("Same Day", Play.Log);

        // Day 0 is never today's day of the year, so the next start counts as a new day, marks day
        // one collected and opens day two.
        FlyGUI.init.myData.lastDay = 0;
        FlyGUI.init.SaveGameData();
        Play.Start(false);
        Assert.True(Play.Active("RewardWindow"));
        Assert.True(Play.Active("Collected0"));
        Assert.True(Play.Find<Button>("Reward1").interactable);
        Assert.Equal(2, (int)FlyGUI.init.myData.daysPlay);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void RatingSendsLowStarsByMailAndHighOnesToTheStore()
    {
        Play.StartWithPilot();
        Settings settings = FlyGUI.init.mySettings;
        // Five played games make the main menu show the rating panel; "Later" resets the count to
        // 0, so the next visit shows nothing.
        settings.playedGames = 5;
        FlyGUI.init.MainMenuActivate();
        Play.Run("click Later");
        Assert.False(Play.Active("RatePanel"));
        Assert.Equal(0, settings.playedGames);
        FlyGUI.init.MainMenuActivate();
        Assert.False(Play.Active("RatePanel"));

        settings.playedGames = 5;
        FlyGUI.init.MainMenuActivate();
        // Clicking star 4 and then star 1 leaves only stars 0 and 1 on, so the last click sets the
        // rating.
        Play.Run("click Star4", "click Star1");
        Assert.Equal(new[] { true, true, false, false, false }, Enumerable.Range(0, 5).Select(i => Play.Find<Toggle>("Star" + i).isOn));
        Play.Run("click Rate");
        // A two-star rating goes out as a mail naming the stars, and rated is saved so the panel
        // stops showing.
        Assert.Contains(Play.Log, l => l.StartsWith("Mail") && l.Contains("Am rate app for 2stars"));
        Assert.True(JsonUtility.FromJson<Settings>(File.ReadAllText(Play.SaveDir + "/settings.json")).rated);

        settings.rated = false;
        FlyGUI.init.MainMenuActivate();
        // Four stars send the player to the store page instead of mail.
        Play.Run("click Star3", "click Rate");
        Assert.Contains("OpenURL: market://details?id=com.Lanrinor.FlyBattle", Play.Log);

        settings.rated = false;
        FlyGUI.init.SaveSettings();
        FlyGUI.init.MainMenuActivate();
        // "Never" also saves rated, so the panel does not come back.
        Play.Run("click Never");
        Assert.True(JsonUtility.FromJson<Settings>(File.ReadAllText(Play.SaveDir + "/settings.json")).rated);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void EquippedItemsChangeTheAircraftAndTheNextRound()
    {
        Play.StartWithPilot();
        foreach (int id in new[] { 0, 1, 3, 15 }) FlyGUI.init.myData.myItems[id] = 1;
        Play.Run("click OpenAircraft");
        // Each of the four owned items gets one card in storage.
        Assert.Equal(4, Play.Find<DropZone>("Storage").transform.childCount);

        Play.Run("drag Cannon WeaponSlot");
        Assert.Equal("Damage: 25", Play.Text("AircraftDamage"));
        Assert.Equal(2, (int)FlyGUI.init.myData.myItems[0]);
        // The weapon slot already holds the cannon and plating is not an HP item, so both drags
        // are refused and both cards return to storage.
        Play.Run("drag GoldCannon WeaponSlot", "drag Plating HpSlot");
        Assert.Equal("Damage: 25", Play.Text("AircraftDamage"));
        Assert.Equal("Storage", Play.Find<Draggable>("Plating").transform.parent.name);
        Assert.Equal("Storage", Play.Find<Draggable>("GoldCannon").transform.parent.name);

        Play.Run("drag RedSkin SkinSlot");
        Assert.Equal("RedSkinSprite", Play.Find<Image>("AircraftImage").sprite.name);
        Assert.Equal("RedSkinMaterial", Play.Find<Renderer>("Aeroplane").material.name);
        // Taking the skin off restores the default sprite and material.
        Play.Run("drag RedSkin Storage");
        Assert.Equal("DefaultAircraft", Play.Find<Image>("AircraftImage").sprite.name);
        Assert.Equal("Default", Play.Find<Renderer>("Aeroplane").material.name);

        Play.Run("drag Cannon Storage", "drag GoldCannon WeaponSlot");
        // Swapping cannons gives 35, so the gold cannon is worth 15 over the base 20, and the
        // removed cannon's count returns to 1.
        Assert.Equal("Damage: 35", Play.Text("AircraftDamage"));
        Assert.Equal(1, (int)FlyGUI.init.myData.myItems[0]);
        Play.Run("click CloseAircraft", "click Play");
        // The next round's aircraft uses the damage set in the window.
        Assert.Equal(35f, PlayerFly_Controller.init.dmg);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void ShareVideosAndGameServices()
    {
        Play.StartWithPilot();
        Play.Run("click OpenShop", "click Share");
        // Sharing pays 2 gold and a gold video 5 more, both saved at once.
        Assert.Equal(2, (int)Saved().gold);
        Assert.Equal("x2", Play.Text("ShopGold"));
        Play.Run("click CloseShop", "click WatchGold");
        Assert.Equal(7, (int)Saved().gold);
        Play.Run("click WatchVideo");
        Assert.Contains("Ad shown: video", Play.Log);

        Assert.False(Play.Active("Leaderboard"));
        // The leaderboard button is hidden until the game services connect.
        Play.Run("click Connect", "click Connect", "click Leaderboard");
        Assert.Contains("Leaderboard \"Best players\": no score yet", Play.Log);
        GPS.init.ReportScore(7);
        GPS.init.ReportScore(3);
        // Both reports are submitted, but the leaderboard keeps the best, 7.
        Assert.Equal(2, Play.Log.Count(l => l.StartsWith("Score submitted")));
        GPS.init.IncreaseAchivement("first_blood");
        Play.Run("click Leaderboard", "click Achievements");
        Assert.Contains("Leaderboard \"Best players\": your best 7", Play.Log);
        Assert.Contains("Achievements unlocked: first_blood", Play.Log);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void DraggingOnTheTurretTurnsTheMenuCameraAndCloudsDriftBack()
    {
        Play.StartWithPilot();
        Transform cam = Play.Find<Transform>("MenuCamera");
        Vector3 start = cam.position;
        // A touch drag orbits the menu camera: its position moves but its distance from the origin
        // stays the same, to three decimals.
        Play.Run("touch 960 540 50 0", "wait 0.5");
        Assert.NotEqual(start, cam.position);
        Assert.Equal(start.magnitude, cam.position.magnitude, 3);
        // After the touch ends and a new one starts, the camera must stay still once that drag has
        // played out.
        Play.Run("touch", "touch 100 100 50 0", "wait 0.5");
        Vector3 moved = cam.position;
        Play.Run("wait 0.5");
        Assert.Equal(moved, cam.position);

        Transform cloud = Play.Field<Transform[]>(FlyGame_Controller.init, "clouds")[0];
        float z = cloud.position.z;
        Play.Run("wait 1");
        Assert.True(cloud.position.z < z);
        // Clouds drift toward lower z. The loop waits, at most 60 seconds, until this cloud jumps
        // back above its old z, where it must restart at 150.
        for (int i = 0; i < 600 && cloud.position.z <= z; i++) Play.Run("wait 0.1");
        Assert.Equal(150f, cloud.position.z, 0);
        Assert.Empty(Play.Errors);
    }
}
