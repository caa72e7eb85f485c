/*
 * Shows the selected player's avatar, level, free points, skill percentages and experience bar,
 * and spends free points on skills. OnEnable fetches the player from FlyGUI, and UpdateInfo
 * applies any pending level-ups before filling the texts and saving.
 */
using UnityEngine;
using UnityEngine.UI;
public class Player_SetupConroller : MonoBehaviour
{
    [SerializeField] private Image playerLevelImg;
    [SerializeField] private Text playerNameTxt;
    [SerializeField] private Text playerInformationTxt;
    [SerializeField] private Text playerExpirienceTxt;
    [SerializeField] private Image playerExpirienceImg;
    [SerializeField] private Text[] skillTexts;
    [SerializeField] private Animation[] myAnims;
    PlayerData myPLData;
    private void OnEnable()
    {
        myPLData = FlyGUI.init.myPlayers[FlyGUI.init.myData.playerSelected];
        UpdateInfo();

    }
    void UpdateInfo()
    {
        playerLevelImg.sprite = FlyGUI.init.getPlayerAvatarByID(myPLData.playerAvatar);
        // Same level-up rule as box rewards: while experience reaches level*100, the remainder is
        // carried over and 1 + level/10 points are granted.
        while (myPLData.playerExpirience / (myPLData.playerLevel * 100) >= 1)
        {
            myPLData.playerExpirience -= myPLData.playerLevel * 100;
            myPLData.playerLevel++;
            myPLData.playerFreePoints += 1 + (myPLData.playerLevel / 10);
            FlyGUI.init.playerDot.SetActive(true);
        }

        playerNameTxt.text = myPLData.playerName + "\n " + Localization.getLocalizedString("level") + ": " + myPLData.playerLevel.ToString();
        playerInformationTxt.text = Localization.getLocalizedString("freepoints") + ": " + myPLData.playerFreePoints.ToString();
        for (int i = 0; i < skillTexts.Length; i++)
        {
            skillTexts[i].text = Localization.getLocalizedString("skill_" + i.ToString()) + " - " + myPLData.myStats[i].ToString() + "%";
        }
        // The bar fill is experience over the next threshold, so 150 at level 2 fills 0.75.
        playerExpirienceImg.fillAmount = myPLData.playerExpirience / (float)(myPLData.playerLevel * 100);
        playerExpirienceTxt.text = myPLData.playerExpirience + " / " + (myPLData.playerLevel * 100);
        FlyGUI.init.SavePlayers(FlyGUI.init.myData.playerSelected);
    }
    /// <summary>
    /// _id indexes both myAnims and myStats. With no free points the error animation plays, and a
    /// skill already at 100 takes no point.
    /// </summary>
    public void UpdateSkill(int _id)
    {
        if (myPLData.playerFreePoints <= 0)
        {
            myAnims[_id].Play("GUI_Item_ErrorBuy");
            return;
        }
        if (myPLData.myStats[_id] >= 100)
        {
            return;
        }
        myAnims[_id].Play("GUI_Item_SuccesfulBuy");
        myPLData.myStats[_id]++;
        // One point raises the skill by one percent and is saved at once.
        myPLData.playerFreePoints--;

        FlyGUI.init.SavePlayers(FlyGUI.init.myData.playerSelected);
        skillTexts[_id].text = Localization.getLocalizedString("skill_" + _id.ToString()) + " - " + myPLData.myStats[_id].ToString() + "%";
        playerInformationTxt.text = Localization.getLocalizedString("freepoints") + ": " + myPLData.playerFreePoints.ToString();
    }
}
