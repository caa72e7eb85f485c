/*
 * Map selection window. On enable it shows the selected player's avatar, name and level and lists
 * every map, locking those above that level. SwitchSky applies a map's skybox and clouds and saves
 * it as selected only if the player's level meets the requirement, playing a success or error
 * animation. maps and mapsCons are paired by index.
 */
using UnityEngine;
using UnityEngine.UI;

public class Map_WindowController : MonoBehaviour {

    public static Map_WindowController init;

    [SerializeField] Map_Base[] maps;
    [SerializeField] Map_Gui[] mapsCons;
    [SerializeField] Image avatarImg, playerBorderIcon;
    [SerializeField] Text playerName;

    int currentMap;
    int playerLevel;
    bool skyActivated;

    private void OnEnable() {
        // init is set only on the first enable, so a later instance does not replace it.
        if (init == null) {
            init = this;
        }
        // Without loaded save data the window shows nothing.
        if (FlyGUI.init.myData == null) {
            Debug.Log("Return Map");
            return;
        }
        Debug.Log(FlyGUI.init.myData.playerSelected.ToString());
        PlayerData myPlayer = FlyGUI.init.myPlayers[FlyGUI.init.myData.playerSelected];
        avatarImg.sprite = FlyGUI.init.getPlayerAvatarByID(myPlayer.playerAvatar);
        playerBorderIcon.sprite = FlyGUI.init.getCurrentPlayerIcon();
        playerName.text = myPlayer.playerName + " " + Localization.getLocalizedString("level") + ": " + myPlayer.playerLevel;
        currentMap = FlyGUI.init.myData.selectedMap;
        RenderSettings.skybox = maps[currentMap].mapMat;
        // The loop runs over mapsCons but also indexes maps, so maps must be at least as long.
        for (int i = 0; i < mapsCons.Length; i++) {
            if (i == currentMap) {
                mapsCons[i].myBtn.isOn = true;
            }
            mapsCons[i].myImg.sprite = maps[i].mapSprite;
            // E.g. a map that needs level 5 is open to a level 5 player and locked for a level 4
            // player.
            if (maps[i].levelRequired <= myPlayer.playerLevel) {
                mapsCons[i].lockObj.SetActive(false);
                mapsCons[i].myBtn.interactable = true;
                mapsCons[i].myText.text = Localization.getLocalizedString(maps[i].mapInfo);
            } else {
                mapsCons[i].lockObj.SetActive(true);
                mapsCons[i].myBtn.interactable = false;
                mapsCons[i].myText.text = Localization.getLocalizedString("required") + "\n" + Localization.getLocalizedString("level") + ": " + maps[i].levelRequired;
                mapsCons[i].myLockText.text = Localization.getLocalizedString("locked");
            }
        }
        // Clouds for the saved map are applied through SwitchSky only on the first enable that has
        // data.
        if (!skyActivated) {
            this.SwitchSky(FlyGUI.init.myData.selectedMap);
            skyActivated = true;
        }
    }

    public void SwitchSky(int _id) {
        // An out-of-range id falls back to map 0, e.g. 7 with six maps becomes 0.
        if (_id >= maps.Length) {
            _id = 0;
        }
        if (FlyGUI.init == null) {
            return;
        }
        if (maps[_id].levelRequired <= FlyGUI.init.myPlayers[FlyGUI.init.myData.playerSelected].playerLevel) {
            currentMap = _id;
            RenderSettings.skybox = maps[currentMap].mapMat;
            FlyGame_Controller.init.UpdateClouds(maps[currentMap].cloudMat, maps[currentMap].cIntens, maps[currentMap].cSpeed);
            mapsCons[_id].GetComponent<Animation>().Play("GUI_Item_SuccesfulBuy");

            FlyGUI.init.myData.selectedMap = currentMap;
            FlyGUI.init.SaveGameData();
        } else {
            mapsCons[_id].GetComponent<Animation>().Play("GUI_Item_ErrorBuy");
        }
    }
}
