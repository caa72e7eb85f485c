/*
 * Checks two rules that need no scene: the text table's language codes and lookups, and that pilot
 * and game data go through Unity's JsonUtility with their values masked yet come back unchanged.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Rules that need no scene: the text table and the save files' round trip.</summary>
public class SaveAndTextTests
{
    [Fact]
    public void LocalizationFollowsTheChosenLanguageAndGivesUnknownKeysBack()
    {
        Assert.Equal("ru", Localization.converSystemLangToCode(SystemLanguage.Russian));
        Assert.Equal("en", Localization.converSystemLangToCode(SystemLanguage.English));
        // Any language other than Russian falls back to English.
        Assert.Equal("en", Localization.converSystemLangToCode(SystemLanguage.Unknown));

        Localization.setLanguageCode("ru");
        Assert.Equal("Играть", Localization.getLocalizedString("play"));
        Localization.setLanguageCode("en");
        Assert.Equal("Play", Localization.getLocalizedString("play"));
        // A key with no entry comes back as it was asked for.
        Assert.Equal("no_such_key", Localization.getLocalizedString("no_such_key"));
    }

    [Fact]
    public void SavedPilotAndGameDataKeepTheirValuesMasked()
    {
        // Name, level, experience and stats are masked fields; the casts below read their plain
        // values back.
        PlayerData pilot = new PlayerData { playerName = "Ivan", playerLevel = 7, playerExpirience = 4321 };
        pilot.myStats[3] = 55;
        Game_Data data = new Game_Data { gold = 98765, playerSelected = 0 };
        data.myBoxes[2] = 3;
        data.myItems[15] = 2;
        data.daysPlay++;

        string pilotJson = JsonUtility.ToJson(pilot);
        string dataJson = JsonUtility.ToJson(data);
        Assert.DoesNotContain("Ivan", pilotJson);
        // Every integer is pulled out of the JSON, so 4321 counts as found only if it is stored as
        // a number of its own.
        Assert.DoesNotContain("4321", Regex.Matches(pilotJson, "-?[0-9]+").Select(m => m.Value));
        Assert.DoesNotContain("98765", Regex.Matches(dataJson, "-?[0-9]+").Select(m => m.Value));

        PlayerData pilotBack = JsonUtility.FromJson<PlayerData>(pilotJson);
        Game_Data dataBack = JsonUtility.FromJson<Game_Data>(dataJson);
        Assert.Equal("Ivan", (string)pilotBack.playerName);
        Assert.Equal(7, (int)pilotBack.playerLevel);
        Assert.Equal(4321, (int)pilotBack.playerExpirience);
        Assert.Equal(55, (int)pilotBack.myStats[3]);
        Assert.Equal(98765, (int)dataBack.gold);
        Assert.Equal(3, (int)dataBack.myBoxes[2]);
        Assert.Equal(2, (int)dataBack.myItems[15]);
        Assert.Equal(1, (int)dataBack.daysPlay);
        // An item that was never set comes back as 0.
        Assert.Equal(0, (int)dataBack.myItems[3]);
    }
}
