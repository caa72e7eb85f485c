/*
 * Runs the game's start through the Play helper: a first start shows a storage dialog and writes
 * the save files only after it is confirmed, then asks for a pilot; a later start loads the saved
 * pilot and settings. Pilots are made from a typed name or at random, and the saved language
 * relabels the menu.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The first start, creating a pilot, and a later start that loads it.</summary>
public class StartTests
{
    [Fact]
    public void FirstStartAsksForStorageThenCreatesTheSavesAndShowsThePilotWindow()
    {
        Play.Start(true, false);
        Assert.True(Play.Active("Dialog"));
        Assert.False(Play.Active("CreateWindow"));
        // Nothing is written to disk before the dialog is confirmed.
        Assert.False(Directory.Exists(Play.SaveDir));

        // Confirming writes the settings, game data and missions saves and opens the pilot window.
        Play.Run("click ok", "wait 2");
        Assert.False(Play.Active("Dialog"));
        foreach (string file in new[] { "settings.json", "game_data.json", "missions.json" })
            Assert.True(File.Exists(Path.Combine(Play.SaveDir, file)), file);
        Assert.True(Play.Active("CreateWindow"));
        Assert.False(Play.Active("MainMenu"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void APilotNeedsANameOrIsMadeAtRandom()
    {
        Play.Start(true);
        // Create with an empty name keeps the window open and saves no pilot.
        Play.Run("click Create");
        Assert.True(Play.Active("CreateWindow"));
        Assert.False(File.Exists(Play.SaveDir + "/player_0.json"));

        Play.Run("type NameField Ivan", "click Create", "wait 1");
        Assert.False(Play.Active("CreateWindow"));
        Assert.True(Play.Active("MainMenu"));
        Assert.Equal("Ivan", (string)JsonUtility.FromJson<PlayerData>(File.ReadAllText(Play.SaveDir + "/player_0.json")).playerName);

        Play.Start(true);
        // Random makes and saves a pilot whose name is not "player".
        Play.Run("click Random", "wait 1");
        Assert.True(Play.Active("MainMenu"));
        Assert.Equal((string)FlyGUI.init.myPlayers[0].playerName, (string)JsonUtility.FromJson<PlayerData>(File.ReadAllText(Play.SaveDir + "/player_0.json")).playerName);
        Assert.NotEqual("player", (string)FlyGUI.init.myPlayers[0].playerName);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void ALaterStartLoadsThePilotAndAppliesTheSavedLanguage()
    {
        Play.StartWithPilot();
        FlyGUI.init.mySettings.lang = "ru";
        // The language is saved to the settings file so the next start can read it.
        FlyGUI.init.SaveSettings();

        // The later start keeps the saves, loads the pilot and shows the menu labels in Russian.
        Play.Start(false);
        Assert.False(Play.Active("CreateWindow"));
        Assert.Equal("Ivan", (string)FlyGUI.init.myPlayers[0].playerName);
        Assert.Equal("Играть", Play.Text("Label_play"));
        Assert.Equal("Задания", Play.Text("Label_missions"));
        Assert.Empty(Play.Errors);
    }
}
