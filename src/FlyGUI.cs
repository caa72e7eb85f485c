/*
 * Runs the game's startup loading sequence, then acts as the shared hub for HUD updates, menu
 * switching and JSON saving. Start is a coroutine that waits for storage write permission. It then
 * loads settings, game data, pilot slots and missions in that order, polling each field until it
 * is non-null, and waits for pilot creation before it shows the main menu. The loaded objects live
 * in public fields that other components reach through the static init reference and write back
 * with the Save methods, each of which rewrites one whole file under a fixed /sdcard folder.
 * In-game calls such as UpdateHP, Hit, ReloadingTimer and EnemyKilled only change UI elements and
 * start tweens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.IO;
using UnityEngine.Events;


public class FlyGUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that woke; other components reach the loaded data and the UI
    /// through it.
    /// </summary>
    public static FlyGUI init { get; private set; }

    [SerializeField] private Text myHpAmount;
    [SerializeField] private Image myHpImage, myHPMoved, myReloadImg, myAvatarLevelIcon;
    [SerializeField] private Text myShootCount, myReloadCount, enemyCount, loadingText;
    [SerializeField] private InputField myInputField;

    [SerializeField] private GameObject reloadingGUI, scopeImg;
    [SerializeField] private GameObject gameMenu,mainMenu, loadingPanel, createWindow, gameBtn, endGameWindow, ratePanel, rewardPanel;
    /// <summary>
    /// Windows that Start switches on and straight off once loading is done; anyWindowActive treats
    /// them as the set of menu windows.
    /// </summary>
    [SerializeField] private GameObject[] windowsToActivateAndDeactivateAtStartAfterLoadData;
    public GameObject playerDot, warehouseDot, aeroplaneDot;

    [SerializeField] private Camera gameCam;

    [SerializeField] private Window_Controller myWindow;
    [SerializeField] private Image btnPlayerImg;
    [SerializeField] private GameObject playerGO;

    [SerializeField] private Sprite[] playerAvatars;
    [SerializeField] private Sprite[] playerLevelIcon;

    public Game_Data myData;
    public PlayerData[] myPlayers;
    public Missions myMissions;
    public Settings mySettings;

    /// <summary>
    /// Counts finished games since the last interstitial ad; it is kept only in memory, so it
    /// starts again at zero on each launch.
    /// </summary>
    private int playCount = 0;
    /// <summary>
    /// Avatar index given to a pilot created from the typed name.
    /// </summary>
    private int avaID;

    /// <summary>
    /// Checks every entry without stopping early and reports whether at least one is active; an
    /// empty array gives false. UpdateBtns copies the result into FlyGame_Controller.menu, which
    /// blocks menu-camera dragging.
    /// </summary>
    public bool anyWindowActive()
    {
        bool ret = false;
        foreach (GameObject g in windowsToActivateAndDeactivateAtStartAfterLoadData)
        {
            if (g.activeSelf)
            {
                ret = true;
            }
        }

        return ret;
    }

    public Sprite getPlayerAvatarByID(int id)
    {
        return playerAvatars[id];
    }

    public int getAvatarCount()
    {
        return playerAvatars.Length;
    }

    public Sprite getPlayerLevelIconByID(int id)
    {
        return playerLevelIcon[id];
    }

    public Sprite getCurrentPlayerIcon()
    {
        // Every five levels move up one icon, clamped to 0..6: level 17 gives 17/5 = 3, and level
        // 40 gives 8, which is clamped to 6. The array must hold at least seven sprites.
        int iconId = myPlayers[myData.playerSelected].playerLevel / 5;

        if (iconId < 0)
        {
            iconId = 0;
        }

        if (iconId > 6)
        {
            iconId = 6;
        }


        return playerLevelIcon[iconId];
    }

    /// <summary>
    /// Progress is overwritten, not added to, so callers pass running totals or per-game values
    /// already worked out. Only active quests change, and each quest's type picks the argument it
    /// takes.
    /// </summary>
    public void PushDataTOCheck(float killPerGame, int killAll, float dmgPerGame, int dmgAll, int gPlayed, int kByWing, int kByEngine, int kAces)
    {
        foreach (Quest q in myMissions.myQuests)
        {
            if (q.active)
            {
                switch (q.myQType)
                {
                    case Quest.TypeQuest.killaAeroplansPerGame:
                        // The cast truncates, so 3.9 kills per game counts as 3.
                        q.progress = (int)killPerGame;
                        break;
                    case Quest.TypeQuest.killAeroplansAll:
                        q.progress = killAll;
                        break;
                    case Quest.TypeQuest.killElitAeroplans:
                        q.progress = kAces;
                        break;
                    // This type takes no argument here, so its progress is left as it was.
                    case Quest.TypeQuest.killBomber:
                        break;
                    case Quest.TypeQuest.killAeroplansByWings:
                        q.progress = kByWing;
                        break;
                    case Quest.TypeQuest.killAeroplansByEngine:
                        q.progress = kByEngine;
                        break;
                    case Quest.TypeQuest.delaDmgPerGame:
                        q.progress = (int)dmgPerGame;
                        break;
                    case Quest.TypeQuest.delaDamage:
                        q.progress = dmgAll;
                        break;
                    case Quest.TypeQuest.playGame:
                        q.progress = gPlayed;
                        break;
                }
            }
        }

        // Saves on every call, even when no quest was active.
        SaveMissions();
    }

    public int getCritChance()
    {
        // Stat slot 7 is read as crit chance.
        return myPlayers[myData.playerSelected].myStats[7];
    }

    private void Awake()
    {
        // Awake runs before any Start, so init is ready when other scripts' Start code uses it.
        init = this;
    }

    IEnumerator Start()
    {
        loadingPanel.SetActive(true);

        // The device language is applied first, so the loading texts are readable before any
        // settings file exists.
        Localization.setLanguageCode(Localization.converSystemLangToCode(Application.systemLanguage));
        loadingText.text = Localization.getLocalizedString("loading_0");
        Debug.Log(loadingText.text);

        // Polls once a second until write permission is granted. The info window opens only while
        // it is hidden, so it is not re-created every second, and its ok button calls WritePrefs
        // to ask again.
        while (!UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            if (!myWindow.gameObject.activeSelf)
            {                
                myWindow.gameObject.SetActive(true);
                myWindow.LoadInfo("Info", Localization.getLocalizedString("loading_6"), new string[] { "ok" }, new UnityAction[] { WritePrefs });                
            }

            loadingText.text = Localization.getLocalizedString("loading_6");
            Debug.Log(loadingText.text);
            yield return new WaitForSeconds(1);
        }

        // Every save and load path points into this folder, so it must exist before the first load
        // creates any file.
        if (!Directory.Exists("/sdcard/com.Lanrinor.FlyBattle"))
        {
            Directory.CreateDirectory("/sdcard/com.Lanrinor.FlyBattle");
        }

        loadingText.text = Localization.getLocalizedString("loading_1");
        Debug.Log(loadingText.text);

        // Settings come first because they set quality, volume and sensitivity. Each load is
        // followed by a short wait and is then retried every 0.3 s while its field is still null.
        LoadGameSettings();
        yield return new WaitForSeconds(0.2f);

        while (mySettings == null)
        {
            yield return new WaitForSeconds(0.3f);
            LoadGameSettings();
        }

        loadingText.text = Localization.getLocalizedString("loading_2");
        Debug.Log(loadingText.text);

        // Game data must be loaded before the pilots, because LoadingPlayers writes playersCount
        // into myData when myData is set.
        LoadGameData();
        yield return new WaitForSeconds(0.2f);

        while (myData == null)
        {
            yield return new WaitForSeconds(0.3f);
            LoadGameData();
        }

        loadingText.text = Localization.getLocalizedString("loading_3");
        Debug.Log(loadingText.text);

        LoadingPlayers();
        yield return new WaitForSeconds(0.2f);

        while (myPlayers == null)
        {
            yield return new WaitForSeconds(0.3f);
            LoadingPlayers();
        }

        loadingText.text = Localization.getLocalizedString("loading_4");
        Debug.Log(loadingText.text);

        LoadMissions();
        yield return new WaitForSeconds(0.2f);

        while (myMissions == null)
        {
            yield return new WaitForSeconds(0.3f);
            LoadMissions();
        }

        loadingText.text = Localization.getLocalizedString("loading_5");
        Debug.Log(loadingText.text);

        yield return new WaitForSeconds(0.2f);

        // Switching each window on and then off gives it one activation, so its Unity startup
        // callbacks run with the loaded data, and leaves it hidden.
        foreach (GameObject g in windowsToActivateAndDeactivateAtStartAfterLoadData)
        {
            g.SetActive(true);
            g.SetActive(false);
        }

        loadingPanel.SetActive(false);

        // If no pilot file was found, LoadingPlayers opened the create window; the menu stays
        // hidden until CreatePilot closes it.
        while (createWindow.activeSelf)
        {
            yield return new WaitForSeconds(0.3f);
        }

        gameBtn.SetActive(true);
        mainMenu.SetActive(true);

        // Uses the selected pilot, so myPlayers must hold an entry at playerSelected by this
        // point.
        btnPlayerImg.sprite = getPlayerAvatarByID(myPlayers[myData.playerSelected].playerAvatar);
        myAvatarLevelIcon.sprite = getCurrentPlayerIcon();

        PlayerFly_Controller.init.LoadCurSkin();

        rewardPanel.SetActive(true);

        Mission_Btn_Controller.init.UpdateSingle();

        yield return new WaitForSeconds(0.3f);

        // Only now is the saved language applied, replacing the device language used for the
        // loading texts, and every localized text is refreshed.
        Localization.setLanguageCode(mySettings.lang);
        Debug.Log("My Lang; " + Localization.langCode);


        FindObjectOfType<Localization_Data>().UpdateTexts();
    }

    void LoadPlayerSkin()
    {
        // Walks the item slots from index 15 to the end and calls getMatByID for each slot whose
        // value is 2; slots below 15 are skipped.
        for (int i = 15; i < myData.myItems.Length; i++)
        {
            if (myData.myItems[i] == 2)
            {
                Aerocraft_WindowController.init.getMatByID(i);
            }
        }
    }


    /// <summary>
    /// Serializes the whole object with JsonUtility and overwrites the file, so only fields that
    /// JsonUtility can serialize survive.
    /// </summary>
    public void SaveGameData()
    {
        string destination = "/sdcard/com.Lanrinor.FlyBattle/game_data.json";
        string theJsonData = JsonUtility.ToJson(myData);

        File.WriteAllText(destination, theJsonData);
        Debug.Log("Save Data");
    }

    public void SaveMissions()
    {
        string destination = "/sdcard/com.Lanrinor.FlyBattle/missions.json";
        string theJsonData = JsonUtility.ToJson(myMissions);

        File.WriteAllText(destination, theJsonData);
        Debug.Log("Save Missions");
    }

    public void SaveSettings()
    {
        string destination = "/sdcard/com.Lanrinor.FlyBattle/settings.json";
        string theJsonData = JsonUtility.ToJson(mySettings);

        File.WriteAllText(destination, theJsonData);
    }

    /// <summary>
    /// Each pilot has its own file named by slot: id 2 writes player_2.json. The id must be a valid
    /// index into myPlayers.
    /// </summary>
    public void SavePlayers(int _id)
    {
        string destination = "/sdcard/com.Lanrinor.FlyBattle/player";
        string theJsonData = JsonUtility.ToJson(myPlayers[_id]);

        File.WriteAllText(destination + "_" + _id + ".json", theJsonData);
        Debug.Log("Save Player N: " + _id);
    }

    public void UpdateBtns(bool value)
    {
        // Passing true hides the game button.
        gameBtn.SetActive(!value);

        // Writes the flag only when it differs, keeping FlyGame_Controller.menu in step with
        // whether any menu window is open.
        if (anyWindowActive() != FlyGame_Controller.init.menu)
        {
            FlyGame_Controller.init.menu = anyWindowActive();
        }
    }

    void LoadGameData()
    {
        string destination = "/sdcard/com.Lanrinor.FlyBattle/game_data.json";
        Debug.Log("Load Path: " + destination);

        // A missing file is replaced by a default object that is saved at once, so the next launch
        // reads it.
        if (File.Exists(destination))
        {
            string theJsonData = File.ReadAllText(destination);
            myData = JsonUtility.FromJson<Game_Data>(theJsonData);
            Debug.Log("Loaded Data");
        }
        else
        {
            CreateEmptyData();

            SaveGameData();
            Debug.Log("Create Data");
        }
    }

    void LoadMissions()
    {
        string destination = "/sdcard/com.Lanrinor.FlyBattle/missions.json";

        if (File.Exists(destination))
        {
            string theJsonData = File.ReadAllText(destination);
            myMissions = JsonUtility.FromJson<Missions>(theJsonData);
        }
        else
        {
            CreateMissions();
            SaveMissions();
            Debug.Log("Create Missions");
        }
    }

    void CreateMissions()
    {
        myMissions = new Missions();
        // Five empty, inactive quests, so every slot can be read before a mission is added.
        for (int i = 0; i < myMissions.myQuests.Length; i++)
        {
            myMissions.myQuests[i] = new Quest();
        }
    }

    void LoadGameSettings()
    {
        string destination = "/sdcard/com.Lanrinor.FlyBattle/settings.json";
        // Loaded values take effect at once, which needs PlayerFly_Controller.init to be assigned
        // by now. A new default object is saved but not applied, so engine quality and volume keep
        // their current values.
        if (File.Exists(destination))
        {
            string theJsonData = File.ReadAllText(destination);
            mySettings = JsonUtility.FromJson<Settings>(theJsonData);

            QualitySettings.SetQualityLevel(mySettings.graphicQuality);
            AudioListener.volume = mySettings.volume;
            PlayerFly_Controller.init.sense = mySettings.sense;
        }
        else
        {
            CreateEmptySettings();
            SaveSettings();
        }
    }

    void LoadingPlayers()
    {
        string destination = "/sdcard/com.Lanrinor.FlyBattle/player";

        int loadedCount = 0;

        // Always starts a fresh five-slot array and fills only the slots whose file exists, so
        // missing slots stay null. loadedCount counts the files found, not the highest slot
        // number.
        myPlayers = new PlayerData[5];

        for (int i = 0; i < myPlayers.Length; i++)
        {
            if (File.Exists(destination + "_" + i + ".json"))
            {

                string theJsonData = File.ReadAllText(destination + "_" + i + ".json");

                myPlayers[i] = JsonUtility.FromJson<PlayerData>(theJsonData);

                Debug.Log("Player N:" + i + " Loaded");

                loadedCount++;
            }
        }

        if (myData != null)
        {
            myData.playersCount = loadedCount;
        }

        // No pilot was found: the loading text and menus are hidden and the create window opens,
        // and Start waits on that window.
        if (loadedCount == 0)
        {
            loadingText.gameObject.SetActive(false);
            gameBtn.SetActive(false);
            mainMenu.SetActive(false);

            createWindow.SetActive(true);
        }

    }

    /// <summary>
    /// Asks the current Android activity through JNI for getExternalFilesDir(null) and returns its
    /// absolute path. Off Android, or if the call throws, a warning is logged and the empty string
    /// is returned.
    /// </summary>
    string GetAndroidContextExternalFilesDir()
    {
        string result = string.Empty;

        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                using (AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        result = currentActivity.Call<AndroidJavaObject>("getExternalFilesDir", null).Call<string>("getAbsolutePath");
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogWarning("Error fetching native Android external storage dir: " + e.Message);
            }
        }

        return result;
    }

    /// <summary>
    /// Works like the external variant but reads getFilesDir, the app's internal storage.
    /// </summary>
    string GetAndroidContextInternalFilesDir()
    {
        string result = string.Empty;

        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                using (AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        result = currentActivity.Call<AndroidJavaObject>("getFilesDir").Call<string>("getAbsolutePath");
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogWarning("Error fetching native Android internal storage dir: " + e.Message);
            }
        }

        return result;
    }

    void CreateEmptyData()
    {
        myData = new Game_Data();
    }

    void CreateEmptySettings()
    {
        // Only the language is filled in; the other settings keep their default values.
        mySettings = new Settings
        {
            lang = Localization.converSystemLangToCode(Application.systemLanguage)
        };
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the index always falls inside the chosen
    /// list.
    /// </summary>
    string RandomNameGenerator(bool man)
    {
        if (man)
        {
            string[] manNames = new string[] { "Александр","Алексей","Андрей",
                "Артем","Виктор","Даниил",
                "Дмитрий","Егор","Илья",
                "Кирилл","Максим","Марк",
                "Михаил","Роман","Степан",
                "Тимофей","Ярослав"};

            return manNames[Random.Range(0, manNames.Length)];
        }
        else
        {
            string[] girlNames = new string[] { "Александра","Алиса","Анастасия",
                "Анна","Арина","Валерия",
                "Варвара","Вероника","Виктория",
                "Дарья","Ева","Екатерина",
                "Елизавета","Кира","Маргарита",
                "Мария","Полина","София",
                "Таисия",
                "Ульяна"};

            return girlNames[Random.Range(0, girlNames.Length)];
        }
    }

    public void CreatePilot(bool random)
    {
        if (random)
        {
            PlayerData newP = new PlayerData();
            // aID falls in 0..avatarCount-1. Avatars below 5 take a name from the first list and
            // the rest from the second.
            int aID = Random.Range(0, getAvatarCount());
            bool man = aID < 5;

            newP.playerName = RandomNameGenerator(man);
            newP.playerAvatar = aID;

            // The new pilot replaces the whole array as slot 0 and becomes the selected pilot.
            myData.playersCount = 1;
            myData.playerSelected = 0;

            myPlayers = new PlayerData[] { newP };

            string destination = "/sdcard/com.Lanrinor.FlyBattle/player";
            string theJsonData = JsonUtility.ToJson(myPlayers[0]);

            File.WriteAllText(destination + "_0" + ".json", theJsonData);
            createWindow.SetActive(false);

            SavePlayers(0);
        }
        else
        {
            // Empty names and names of 50 or more characters are ignored silently, and the window
            // stays open.
            if (myInputField.text == string.Empty)
            {
                return;
            }

            if (myInputField.text.Length >= 50)
            {
                return;
            }

            PlayerData newP = new PlayerData();
            newP.playerName = myInputField.text;
            newP.playerAvatar = avaID;

            myData.playersCount = 1;
            myData.playerSelected = 0;

            myPlayers = new PlayerData[] { newP };

            SavePlayers(0);
            createWindow.SetActive(false);
        }
    }

    void LoadGameInfo()
    {
        myHpImage.fillAmount = myHPMoved.fillAmount = 1;
        enemyCount.text = "x" + 0;
    }

    public void EndGameMenuActivate(float _kill, float _dmgD, float _sCount, float _hCount)
    {
        // Shows an interstitial on every fourth call: counts 1, 2 and 3 pass, and the fourth
        // exceeds 3, so the ad plays and the count resets to 0.
        playCount++;

        if (playCount > 3)
        {
            playCount = 0;
            Ads_Controller.init.ShowAd();
        }

        gameMenu.SetActive(false);
        endGameWindow.SetActive(true);

        endGameWindow.GetComponent<EndGameMenu>().Activate(_kill, _dmgD, _sCount, _hCount);
    }

    public void MainMenuActivate()
    {
        gameMenu.SetActive(false);
        mainMenu.SetActive(true);
        endGameWindow.SetActive(false);

        PlayerFly_Controller.init.Reset();
        Mission_Btn_Controller.init.UpdateSingle();

        // The rating prompt appears on each return to the menu once more than four games have been
        // started and the game is not marked as rated.
        if (!mySettings.rated)
        {
            if (mySettings.playedGames > 4)
            {
                ratePanel.SetActive(true);
            }
        }
    }

    public void WritePrefs()
    {
        UniAndroidPermission.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE);
    }

    /// <summary>
    /// playedGames rises on every call, whichever value is passed, and it is not saved here.
    /// </summary>
    public void SwitchToGame(bool _value)
    {
        LoadGameInfo();
        gameMenu.SetActive(_value);
        mainMenu.SetActive(!_value);
        mySettings.playedGames++;
    }

    public void AddShootCount(int _cur, int _max)
    {
        myShootCount.text = _cur.ToString("0") + "/" + _max.ToString("0");
    }

    /// <summary>
    /// Two tweens of the same length run together. One fills the ring from 0 to 1 and hides the
    /// panel when it finishes; the other counts reloadTimer from 0 to _t to drive the text, so a 2
    /// s reload shows 0.0 rising to 2.0.
    /// </summary>
    public void ReloadingTimer(float _t)
    {
        reloadingGUI.SetActive(true);
        myReloadImg.fillAmount = 0f;
        // Reset before the tween starts, because DOTween reads the start value through the getter.
        reloadTimer = 0f;

        myReloadImg.DOFillAmount(1f, _t).OnComplete(HideReload);

        DOTween.To(() => reloadTimer, x => reloadTimer = x, _t, _t).OnUpdate(UpdateReloadText);

    }

    private float reloadTimer;

    void UpdateReloadText()
    {
        myReloadCount.text = reloadTimer.ToString("0.0");
    }

    void HideReload()
    {
        reloadingGUI.SetActive(false);
    }

    public void EnemyKilled(int _count)
    {
        enemyCount.text = "x" + _count.ToString("0");
    }

    public void Hit(Vector3 _pos, float _amount, bool _crit)
    {
        // Takes a damage label from pool 501, parents it under this object and places it at the
        // target's screen position. WorldToScreenPoint returns pixel coordinates, so the label
        // lands where the world point is drawn.
        GameObject hit = FastPoolManager.GetPool(501).FastInstantiate();

        hit.transform.SetParent(transform);
        hit.transform.position = gameCam.WorldToScreenPoint(_pos);

        hit.GetComponent<Dmg_Controller>().ActivateDmg(_amount, _crit);
    }

    public void UpdateHP(float maxHP, float curHp)
    {
        // The main bar jumps to the new fraction while myHPMoved follows over one second, leaving
        // a trail that shows the lost health: 75 of 100 gives 0.75. maxHP must be non-zero.
        myHPMoved.DOFillAmount(curHp / maxHP, 1f);
        myHpImage.fillAmount = curHp / maxHP;
        myHpAmount.text = curHp.ToString("0") + "/" + maxHP.ToString("0");
    }

    public void ActivateScope(bool value)
    {
        scopeImg.SetActive(value);
    }

    public void DOPause(bool value)
    {
        // Setting the global time scale to 0 stops everything driven by scaled time until it is
        // set back to 1.
        if (value)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }

    public void ActivateData()
    {
        // Gives only the third listed window the same on-off activation that Start gives all of
        // them.
        windowsToActivateAndDeactivateAtStartAfterLoadData[2].SetActive(true);
        windowsToActivateAndDeactivateAtStartAfterLoadData[2].SetActive(false);
    }

    public void ShowRewardedVideo()
    {
        Ads_Controller.init.ShowRewardedAd(Ads_Controller.RType.gold);
    }

    public void ShowRewardedVideoAddQuest()
    {
        Ads_Controller.init.ShowRewardedAd(Ads_Controller.RType.quest);
    }

    public void ShowVideo()
    {
        Ads_Controller.init.ShowAd();
    }

    public void Share()
    {
        UM_ShareUtility.ShareMedia("Зацени!", "Любишь воздушные баталии? Зачени игру market://details?id=com.Lanrinor.FlyBattle");
        // Sharing pays 2 gold, then the shop view is refreshed and the data is saved.
        myData.gold += 2;
        Shop_WindowController.init.UpdateData();
        SaveGameData();
    }

}
