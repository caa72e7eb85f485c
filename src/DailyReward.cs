/*
 * Whenever the object is enabled, decides whether a new day has begun and, if so, shows the daily
 * reward window. getTime asks a time server for the year and day of the year, falls back to the
 * device clock, and compares them with the date stored in FlyGUI.init.myData. On a new day it
 * saves the date, advances daysPlay and lays out myItems so earlier rewards look collected and the
 * current one is active. GetRewardAnimation then grants the reward for a card index and saves,
 * while SwitchIcon animates that card and hides the object.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class DailyReward : MonoBehaviour
{
    /// <summary>
    /// Reward cards in day order; daysPlay counts into this array, so its length sets the length of
    /// the reward cycle.
    /// </summary>
    [SerializeField]
    RewardItem[] myItems;
    /// <summary>
    /// Reward window, kept hidden until getTime has found a new day.
    /// </summary>
    [SerializeField]
    GameObject rewWin;

    /// <summary>
    /// Runs each time the object is enabled, so the day check repeats every time the panel opens.
    /// </summary>
    public void OnEnable()
    {
        StartCoroutine(getTime());
    }

    IEnumerator getTime()
    {
        // Hiding the window first means it can only appear after the dates have been compared.
        rewWin.SetActive(false);
        WWW www = new WWW("http://game-time.example/FlyBattleServer/Time.php");
        yield return www;

        // Index 0 holds the year and index 1 the day of the year.
        int[] tDay = new int[2];
        
        // The reply is split on the colon, and only a reply with exactly three parts is used. Only
        // the first two parts are parsed, and any other reply falls back to the device clock.
        var strSplit = www.text.Split(":"[0]);
        if (strSplit.Length == 3)
        {
            for (int i = 0; i < strSplit.Length - 1; i++)
            {
                tDay[i] = IntParseFast(strSplit[i]);
            }
            Debug.Log("Year Load From Server: " + tDay[0] + " Day Load From Server: " + tDay[1]);
        }
        else
        {
            System.DateTime dt = System.DateTime.Now;
            tDay[0] = dt.Year;
            // The day value from the device is the day of the year, so 5 March gives 64 (65 in a
            // leap year).
            tDay[1] = dt.DayOfYear;
            Debug.Log("Year Load From Device: " + tDay[0] + " Day Load From Device: " + tDay[1]);
        }
        
        int lastDay = FlyGUI.init.myData.lastDay;
        int lastYear = FlyGUI.init.myData.lastYear;

        Debug.Log("Year Load From Save: " + FlyGUI.init.myData.lastYear + " Day Load From Save: " + FlyGUI.init.myData.lastDay);

        // The panel closes when both the day and the year are no greater than the saved ones. For
        // example, saved day 64 and today day 64 in the same year closes it.
        if (tDay[1] <= lastDay && tDay[0] <= lastYear)
        {
            gameObject.SetActive(false);
            Debug.Log("Same Day");
        }
        else
        {
            // The window, the save and the daysPlay increment happen when the day value grew or
            // the year did. After the last reward the rewards start again from the first.
            if (tDay[1] >= lastDay + 1 || tDay[0] > lastYear)
            {
                rewWin.SetActive(true);
                SaveTime(tDay);
                Debug.Log("Next Day or Next One");
                FlyGUI.init.myData.daysPlay++;
                // With seven cards, daysPlay going from 7 to 8 resets it to 1.
                if (FlyGUI.init.myData.daysPlay > myItems.Length)
                    FlyGUI.init.myData.daysPlay = 1;
            }
            // With daysPlay 3, cards 0 to 2 are marked collected, cards from 3 on are deactivated,
            // and card 2 is activated last. This needs daysPlay between 1 and the number of cards.
            for (int i = 0; i < FlyGUI.init.myData.daysPlay; i++)
            {
                myItems[i].Getted();
            }
            for (int i = FlyGUI.init.myData.daysPlay; i < myItems.Length; i++)
            {
                myItems[i].DeactivateItem();
            }
            myItems[FlyGUI.init.myData.daysPlay - 1].ActivateItem();
        }
    }

    /// <summary>
    /// Builds the number digit by digit by subtracting 48, the code of '0', from each character, so
    /// "365" gives 365. It expects digits only, with no sign or spaces.
    /// </summary>
    public static int IntParseFast(string value)
    {
        int result = 0;
        for (int i = 0; i < value.Length; i++)
        {
            char letter = value[i];
            result = (10 * result) + (letter - 48);
        }
        return result;
    }
    /// <summary>
    /// Converts one digit character, so '7' gives 7.
    /// </summary>
    public static int IntParseFast(char value)
    {
        int result = 0;
            
            result = (10 * result) + (value - 48);
        
        return result;
    }

    /// <summary>
    /// Both arrays hold day, month and year at indexes 0, 1 and 2. The result is the hours from t2
    /// to t, positive when t is later, so dates one day apart give 24.
    /// </summary>
    public double TrevelHourse(int[] t, int [] t2)
    {
        System.DateTime cDay = new System.DateTime(t2[2], t2[1], t2[0]);
        System.DateTime oldDay = new System.DateTime(t[2], t[1], t[0]);
        return (oldDay - cDay).TotalHours;
    }

    /// <summary>
    /// Stores the date before persisting, so the next getTime compares against it.
    /// </summary>
    public void SaveTime(int[] tDayE)
    {
        FlyGUI.init.myData.lastYear = tDayE[0];
        FlyGUI.init.myData.lastDay = tDayE[1];
        FlyGUI.init.SaveGameData();
    }

    /// <summary>
    /// Grants and saves the reward at once, while SwitchIcon animates the card over two seconds.
    /// Indexes 0 to 27 add money, gold or one of three box kinds, and box rewards also light the
    /// warehouse dot. Any other index grants nothing but still saves, and it must still index
    /// myItems.
    /// </summary>
    public void GetRewardAnimation(int ID)
    {
        Debug.Log("Get Reward N: " + ID);
        StartCoroutine(SwitchIcon(ID));
        switch (ID)
        {
            case 0:
                FlyGUI.init.myData.money+=500;
                break;
            case 1:
                FlyGUI.init.myData.money += 2000;
                break;
            case 2:
                FlyGUI.init.myData.gold += 3;
                break;
            case 3:
                FlyGUI.init.myData.gold += 10;
                break;
            case 4:
                FlyGUI.init.myData.myBoxes[0] += 3;
                FlyGUI.init.warehouseDot.SetActive(true);
                break;
            case 5:
                FlyGUI.init.myData.myBoxes[1] += 2;
                FlyGUI.init.warehouseDot.SetActive(true);
                break;
            case 6:
                FlyGUI.init.myData.myBoxes[2] += 1;
                FlyGUI.init.warehouseDot.SetActive(true);
                break;
            case 7:
                FlyGUI.init.myData.money += 1000;
                break;
            case 8:
                FlyGUI.init.myData.money += 4000;
                break;
            case 9:
                FlyGUI.init.myData.gold += 6;
                break;
            case 10:
                FlyGUI.init.myData.gold += 20;
                break;
            case 11:
                FlyGUI.init.myData.myBoxes[0] += 6;
                FlyGUI.init.warehouseDot.SetActive(true);
                break;
            case 12:
                FlyGUI.init.myData.myBoxes[1] += 4;
                FlyGUI.init.warehouseDot.SetActive(true);
                break;
            case 13:
                FlyGUI.init.myData.myBoxes[2] += 2;
                FlyGUI.init.warehouseDot.SetActive(true);
                break;
            case 14:
                FlyGUI.init.myData.money += 2000;
                break;
            case 15:
                FlyGUI.init.myData.money += 8000;
                break;
            case 16:
                FlyGUI.init.myData.gold += 12;
                break;
            case 17:
                FlyGUI.init.myData.gold += 40;
                break;
            case 18:
                FlyGUI.init.myData.myBoxes[0] += 12;
                FlyGUI.init.warehouseDot.SetActive(true);
                break;
            case 19:
                FlyGUI.init.myData.myBoxes[1] += 8;
                FlyGUI.init.warehouseDot.SetActive(true);
                break;
            case 20:
                FlyGUI.init.myData.myBoxes[2] += 4;
                FlyGUI.init.warehouseDot.SetActive(true);
                break;
            case 21:
                FlyGUI.init.myData.money += 4000;
                break;
            case 22:
                FlyGUI.init.myData.money += 16000;
                break;
            case 23:
                FlyGUI.init.myData.gold += 24;
                break;
            case 24:
                FlyGUI.init.myData.gold += 80;
                break;
            case 25:
                FlyGUI.init.myData.myBoxes[0] += 24;
                FlyGUI.init.warehouseDot.SetActive(true);
                break;
            case 26:
                FlyGUI.init.myData.myBoxes[1] += 16;
                FlyGUI.init.warehouseDot.SetActive(true);
                break;
            case 27:
                FlyGUI.init.myData.myBoxes[2] += 8;
                FlyGUI.init.warehouseDot.SetActive(true);
                break;
        }
        FlyGUI.init.SaveGameData();
        Debug.Log("Save After Reward");
    }
    /// <summary>
    /// Marks the card collected one second after its animation starts, then hides this object one
    /// second later. Hiding the object also ends the coroutines running on it.
    /// </summary>
    IEnumerator SwitchIcon(int _id)
    {
        myItems[_id].GetComponent<Animation>().Play("GUI_Item_SuccesfulBuy");
        yield return new WaitForSeconds(1f);
        myItems[_id].Getted();
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }
}
