/*
 * Checks the rules behind the menu screens by starting the game through Play, then calling
 * controllers directly or through reflection and reading back game data, saved files and scene
 * objects. Each test begins with Play.StartWithPilot or Play.Start, which unload the scene and
 * clear the collected log, so Play.Errors only holds that test's errors. Tests plant values
 * straight into FlyGUI.init's data before acting, so within a test the order of writes, clicks,
 * saves and restarts matters.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The rules the menu screens rest on.</summary>
public class MenuRulesTests
{
    /// <summary>
    /// Returns the game's own quest array, so assigning an element here changes what the mission
    /// controller sees.
    /// </summary>
    static Quest[] Quests { get { return FlyGUI.init.myMissions.myQuests; } }

    [Fact]
    public void MissionsFillTheFirstFreeSlotAndRoundFiguresOverwriteProgress()
    {
        Play.StartWithPilot();
        Play.Run("click OpenMissions", "wait 0.5");
        // Slot 0 is filled by hand, so the next AddMission must pick slot 1 and leave slot 2 free.
        Quests[0] = new Quest { active = true, myQType = Quest.TypeQuest.killBomber, progress = 4, count = 9 };
        Mission_Controller.init.AddMission();
        Assert.True(Quests[1].active);
        Assert.False(Quests[2].active);
        // Five more calls are expected to leave every slot active.
        for (int i = 0; i < 5; i++) Mission_Controller.init.AddMission();
        Assert.All(Quests, q => Assert.True(q.active));
        Quest[] templates = Play.Field<Quest[]>(Mission_Controller.init, "questsInList");
        // Added quests must be new objects, not the template entries themselves, which is why the
        // templates are expected to stay inactive.
        Assert.DoesNotContain(Quests, q => templates.Contains(q));
        Assert.All(templates, t => Assert.False(t.active));

        Quest.TypeQuest[] types = { Quest.TypeQuest.killBomber, Quest.TypeQuest.killaAeroplansPerGame, Quest.TypeQuest.delaDmgPerGame, Quest.TypeQuest.delaDamage, Quest.TypeQuest.killElitAeroplans };
        // Count 1000 keeps every quest from completing, so progress can be read as a plain number.
        for (int i = 0; i < 5; i++) Quests[i] = new Quest { active = true, myQType = types[i], progress = 4, count = 1000 };
        Quests[4].active = false;
        FlyGUI.init.PushDataTOCheck(3.9f, 12, 250.7f, 900, 5, 1, 2, 6);
        // None of the expected values is 4 plus a figure, so the round's figures replace progress;
        // 250 is the whole part of 250.7, and the inactive fifth quest keeps its 4.
        Assert.Equal(new[] { 4, 3, 250, 900, 4 }, Quests.Select(q => (int)q.progress));
    }

    /// <summary>
    /// Replaces the gift list with one gift, so whatever the box draws is this item. It then gives
    /// box 0 exactly one count and waits 6 seconds for the opening to finish. Tests read the
    /// original list before calling this.
    /// </summary>
    static void OpenWith(MyStore_Controller store, Item_Controller item)
    {
        store.giftsBase = new[] { new MyStore_Controller.Gift { myItem = item } };
        FlyGUI.init.myData.myBoxes[0] = 1;
        store.OpenBox(0);
        Play.Run("wait 6");
    }

    [Fact]
    public void GiftsComeFromTheBoxsShareOfTheListAndDuplicatesPayOut()
    {
        Play.StartWithPilot();
        Play.Run("click OpenStore", "wait 2");
        MyStore_Controller store = Object.FindObjectOfType<MyStore_Controller>();
        // GenerateGift is private, so it is called through reflection with the rarity as its only
        // argument.
        MethodInfo generate = typeof(MyStore_Controller).GetMethod("GenerateGift", BindingFlags.Instance | BindingFlags.NonPublic);
        MyStore_Controller.Gift[] all = store.giftsBase;
        Assert.Equal(10, all.Length);
        // Each rarity may only draw from the front of the ten gifts: rarity 1 reaches indices 0 to
        // 1, rarity 2 reaches 0 to 3, rarity 5 reaches all ten. 400 draws are used so that every
        // reachable index turns up.
        foreach ((int rare, int reach) in new[] { (1, 2), (2, 4), (5, 10) })
        {
            int[] drawn = Enumerable.Range(0, 400).Select(_ => System.Array.IndexOf(all, (MyStore_Controller.Gift)generate.Invoke(store, new object[] { rare }))).Distinct().ToArray();
            Assert.Equal(reach, drawn.Length);
            Assert.True(drawn.Max() < reach);
        }

        Item_Controller cannon = all[4].myItem, goldCannon = all[7].myItem;
        int money = FlyGUI.init.myData.money, gold = FlyGUI.init.myData.gold;
        OpenWith(store, cannon);
        Assert.Equal(1, (int)FlyGUI.init.myData.myItems[cannon.id]);
        Assert.True(Play.Active("AeroplaneDot"));
        // Money is expected to rise by (rare + 1) * 1000, so a rarity-2 cannon adds 3000.
        Assert.Equal(money + (cannon.rare + 1) * 1000, (int)FlyGUI.init.myData.money);
        OpenWith(store, goldCannon);
        OpenWith(store, goldCannon);
        // Two gold-cannon openings are expected to add three times (rare + 1) * 100 gold in all;
        // for rarity 3 that is 1200.
        Assert.Equal(gold + 3 * (goldCannon.rare + 1) * 100, (int)FlyGUI.init.myData.gold);
        // Each OpenWith sets box 0 to one and the opening uses it up, so zero means the last box
        // was consumed.
        Assert.Equal(0, (int)FlyGUI.init.myData.myBoxes[0]);

        // Skill points are saved; a gift with no item id is passed over and the box finishes.
        OpenWith(store, all[3].myItem);
        // The saved player file must match memory, so the skill points are written to disk as well
        // as granted.
        Assert.Equal((int)FlyGUI.init.myPlayers[0].playerFreePoints, (int)JsonUtility.FromJson<PlayerData>(System.IO.File.ReadAllText(Play.SaveDir + "/player_0.json")).playerFreePoints);
        Assert.True(FlyGUI.init.myPlayers[0].playerFreePoints > 0);
        Item_Controller none = ScriptableObject.CreateInstance<Item_Controller>();
        none.id = -1;
        none.myMultiple = Item_Controller.MultipleSingle.SINGLE;
        // An id of -1 must be skipped without errors, and GetGifts must become clickable again so
        // the box can be finished.
        OpenWith(store, none);
        Assert.True(Play.Find<UnityEngine.UI.Button>("GetGifts").interactable);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void DailyRewardDayRulesAndItsNumberParser()
    {
        Assert.Equal(2026, DailyReward.IntParseFast("2026"));
        // An empty string is expected to parse as 0.
        Assert.Equal(0, DailyReward.IntParseFast(""));
        Assert.Equal(7, DailyReward.IntParseFast('7'));

        // A later year with a smaller day value is a new day; after the last reward the first
        // comes again.
        Play.StartWithPilot();
        Game_Data data = FlyGUI.init.myData;
        // Last year with day 400 is larger than any day of this year, so this checks that a new
        // year counts as a new day whatever the day number.
        data.lastYear = System.DateTime.Now.Year - 1;
        data.lastDay = 400;
        // 28 days played is the last of the 28 rewards, so the next reward wraps back to the first
        // and daysPlay to 1.
        data.daysPlay = 28;
        FlyGUI.init.SaveGameData();
        // false keeps the save folder, so the restart reads the planted values.
        Play.Start(false);
        Assert.True(Play.Active("RewardWindow"));
        RewardItem[] days = Play.Field<RewardItem[]>(Object.FindObjectOfType<DailyReward>(), "myItems");
        Assert.True(days[0].GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.False(days[27].GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.Equal(1, (int)FlyGUI.init.myData.daysPlay);
        Assert.Equal(System.DateTime.Now.DayOfYear, (int)FlyGUI.init.myData.lastDay);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void SlotsTakeOneCardOfTheirTypeAndTheWindowAppliesEquippedItemsOnce()
    {
        Play.StartWithPilot();
        // In these tests a count of 2 marks an equipped item; the cannon goes from 1 to 2 when
        // dragged into its slot. Opening, closing and opening again must not apply its damage
        // twice: 25, not 30.
        FlyGUI.init.myData.myItems[0] = 2;
        FlyGUI.init.myData.myItems[1] = 1;
        Play.Run("click OpenAircraft", "click CloseAircraft", "click OpenAircraft");
        Assert.Equal("Damage: 25", Play.Text("AircraftDamage"));
        DropZone weapon = Play.Find<DropZone>("WeaponSlot"), armor = Play.Find<DropZone>("ArmorSlot"), storage = Play.Find<DropZone>("Storage");
        Assert.True(weapon.busy);
        Assert.Equal("WeaponSlot", Play.Find<Draggable>("Cannon").transform.parent.name);

        Draggable cannon = Play.Find<Draggable>("Cannon");
        PointerEventData lift = new PointerEventData { pointerDrag = cannon.gameObject };
        cannon.OnBeginDrag(lift);
        // Dropping the weapon card on the armour slot is refused, so the cannon stays equipped and
        // nothing changes.
        armor.OnDrop(lift);
        cannon.OnEndDrag(lift);
        Assert.True(weapon.busy);
        Assert.Equal("Damage: 25", Play.Text("AircraftDamage"));
        Assert.Equal(2, (int)FlyGUI.init.myData.myItems[0]);

        Draggable plating = Play.Find<Draggable>("Plating");
        PointerEventData e = new PointerEventData { pointerDrag = plating.gameObject };
        plating.OnBeginDrag(e);
        // A slot of the wrong type must not claim the placeholder; only the armour slot does, and
        // leaving it hands the placeholder back to storage.
        weapon.OnPointerEnter(e);
        Assert.Equal(storage.transform, plating.placeHolderParent);
        armor.OnPointerEnter(e);
        Assert.Equal(armor.transform, plating.placeHolderParent);
        armor.OnPointerExit(e);
        Assert.Equal(storage.transform, plating.placeHolderParent);
        storage.OnDrop(e);
        plating.OnEndDrag(e);
        // Storage is not a single-card slot, so a drop there leaves it free.
        Assert.False(storage.busy);

        Play.Run("drag Cannon Storage");
        Assert.False(weapon.busy);
        // 20 is the damage with nothing equipped, so the cannon was worth 5.
        Assert.Equal("Damage: 20", Play.Text("AircraftDamage"));
    }

    [Fact]
    public void ALockedMapKeepsTheSelectionAndUnknownIdsFallBackToTheFirst()
    {
        Play.StartWithPilot();
        FlyGUI.init.myPlayers[0].playerLevel = 9;
        Play.Run("click OpenMaps", "click Map2");
        Map_WindowController maps = Map_WindowController.init;
        // Id 7 is not a map, so the selection falls back to map 0 and its sky.
        maps.SwitchSky(7);
        Assert.Equal(0, (int)FlyGUI.init.myData.selectedMap);
        Assert.Equal("Sky0", RenderSettings.skybox.name);

        FlyGUI.init.myPlayers[0].playerLevel = 4;
        // At level 4 map 1 is locked, so the selection stays 0 and the tile plays the error
        // animation.
        maps.SwitchSky(1);
        Assert.Equal(0, (int)FlyGUI.init.myData.selectedMap);
        Assert.Equal("GUI_Item_ErrorBuy", Play.Find<Animation>("MapTile1").playing);
    }
}
