/*
 * Shows the player's currency and box stock, and runs box opening. OnEnable starts OnEnableCor,
 * which fills the three box slots from FlyGUI.init.myData and plays their animations in turn.
 * OpenBox draws random gifts from giftsBase through GenerateGift. OpenAnimation then spends the
 * box, reveals each gift in a Gifts slot and credits currency, experience, skill points or items
 * to the shared game and player data. GetGifts closes the gift panel, saves and runs the refresh
 * again, while oldMoney and oldGold hold the displayed values that DOTween animates and UpdateUI
 * prints.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyStore_Controller : MonoBehaviour
{  
    [SerializeField] private GameObject boxesPanel;
    [SerializeField] private GameObject giftsPanel;
    [SerializeField] private GameObject tapToHide;
    [SerializeField] private Button giftPanelBtn;
    [SerializeField] private Sprite moneyIcon;
    [SerializeField] private Sprite goldIcon;
    [SerializeField] private Text moneyCountTxt;
    [SerializeField] private Text goldCountTxt;


    /// <summary>
    /// One on-screen slot per box tier; OnEnableCor and OpenBox index Items 0 to 2, so the array
    /// needs at least three entries.
    /// </summary>
    [System.Serializable]
    public struct GUIItem
    {
        public Text boxTxt;
        public Text boxCount;
        public GameObject boxBtn;
        public Animation anim;

    }

    public GUIItem[] Items;
    /// <summary>
    /// One reveal slot per gift; the largest box yields five gifts, so OpenAnimation indexes up to
    /// Gifts[4].
    /// </summary>
    [System.Serializable]
    public struct GiftGUI
    {
        public Image img;
        public Text count;
        public Animation anim;

    }
    public GiftGUI[] Gifts;
    /// <summary>
    /// Entry of the loot table; lower rarities draw only from the front of giftsBase, so its order
    /// decides how rare each entry is.
    /// </summary>
    [System.Serializable]
    public struct Gift
    {
        public Item_Controller myItem;

    }
    public Gift[] giftsBase;

    int[] boxPrices = new int[] { 10, 40, 100 };


    /// <summary>
    /// Currency values shown on screen while a tween runs; UpdateUI prints them, so the counters
    /// count up instead of jumping.
    /// </summary>
    private float oldMoney;
    private float oldGold;

    private void OnEnable()
    {
        // Running the refresh as a coroutine lets the box animations play 0.55 s apart after the
        // panel is enabled.
        StartCoroutine(OnEnableCor());
    }
    IEnumerator OnEnableCor()
    {
       

        goldCountTxt.text = "x" + FlyGUI.init.myData.gold.ToString("0");
        moneyCountTxt.text = "x" + FlyGUI.init.myData.money.ToString("0");
        //update info
        for (int i = 0; i < 3; i++)
        {
            // A count is always shown, so an empty tier reads x0 with its button hidden; boxTxt is
            // only set when a box is owned.
            Items[i].boxCount.gameObject.SetActive(true);
            if (FlyGUI.init.myData.myBoxes[i] > 0)
            {
                Items[i].boxTxt.text = Localization.getLocalizedString("open");
                Items[i].boxCount.text = "x" + FlyGUI.init.myData.myBoxes[i].ToString();
                Items[i].boxBtn.SetActive(true);
            }
            else
            {
                Items[i].boxCount.text = "x0";
                Items[i].boxBtn.SetActive(false);
            }
        }
       
       
        // Staggers the buy animation over the three slots, about 1.65 s in all, before the boxes
        // panel is shown and the gifts panel hidden.
        for (int i = 0; i < 3; i++)
        {

            Items[i].anim.Play("GUI_Item_SuccesfulBuy");

            yield return new WaitForSeconds(.55f);
        }
        boxesPanel.SetActive(true);
        giftsPanel.SetActive(false);
    }
    /// <summary>
    /// _n is the box tier 0..2; any other value, or a tier with no boxes, does nothing. Tier 0
    /// gives two gifts of rarity 1 and 2, tier 1 three gifts of rarity 1 to 3, tier 2 five gifts of
    /// rarity 1 to 5.
    /// </summary>
    public void OpenBox(int _n)
    {
        List<Gift> myGifts = new List<Gift>();

        if (FlyGUI.init.myData.myBoxes[_n] > 0)
        {
          
            switch (_n)
            {
                case 0:
                    for (int i = 1; i < 3; i++)
                    {
                        myGifts.Add(GenerateGift(i));
                    }
                    break;
                case 1:
                    for (int i = 1; i < 4; i++)
                    {
                        myGifts.Add(GenerateGift(i));
                    }
                    break;
                case 2:
                    for (int i = 1; i < 6; i++)
                    {
                        
                        myGifts.Add(GenerateGift(i));
                    }
                    break;
            }

            // Stops any running refresh or earlier reveal before starting a new one. The box count
            // is decremented in OpenAnimation before its first yield, so the spend happens within
            // this same call.
            StopAllCoroutines();
            StartCoroutine(OpenAnimation(_n, myGifts.ToArray()));
        }

    }
    /// <summary>
    /// A higher rare value widens the range drawn from: the upper bound is rare*20 percent of
    /// giftsBase, capped at its length. With 50 entries, rare 1 draws indices 0..9, rare 3 draws
    /// 0..29 and rare 5 draws all 50. With 4 entries and rare 1 the bound is 0.8, which truncates
    /// to 0, and Random.Range(0, 0) returns 0.
    /// </summary>
    private Gift GenerateGift(int rare)
    {
        float result = giftsBase.Length / 100f * (rare * 20f);
        if (result > giftsBase.Length)
            result = giftsBase.Length;
        return giftsBase[Random.Range(0, (int)result)];
    }
    /// <summary>
    /// Called on each tween step and at the tween's end to print the animated oldGold and oldMoney.
    /// </summary>
    void UpdateUI()
    {
        goldCountTxt.text = "x" + oldGold.ToString("0");
        moneyCountTxt.text = "x" + oldMoney.ToString("0");
    }
    IEnumerator OpenAnimation(int _n, Gift[] _g)
    {
        // The panel button stays disabled until every gift is revealed and the data is saved at
        // the end.
        giftPanelBtn.interactable = false;

        boxesPanel.SetActive(false);
        giftsPanel.SetActive(true);

        Game_Data myData = FlyGUI.init.myData;

        myData.myBoxes[_n]--;
        // All slots are hidden first, so slots beyond this box's gift count stay hidden.
        for (int i = 0; i < Gifts.Length; i++)
        {
            Gifts[i].anim.gameObject.SetActive(false);
        }

        for (int i = 0; i < _g.Length; i++)
        {
            Gifts[i].anim.gameObject.SetActive(true);

            Gifts[i].img.sprite = _g[i].myItem.icon;
            Gifts[i].anim.Play("GUI_Item_SuccesfulBuy");

            // Currency-type gifts give a random amount scaled by boxScale; other items are
            // unlocked, or converted to currency when already owned.
            if (_g[i].myItem.myMultiple == Item_Controller.MultipleSingle.MULTIPLE)
            {
                Gifts[i].count.gameObject.SetActive(false);
                Gifts[i].anim.Play("Show");
                yield return new WaitForSeconds(Gifts[i].anim.GetClip("Show").length);

                #region Item setup
                float count = 0;
                // Half the gift count: 1 for the two-gift box, 1.5 for three and 2.5 for five, so
                // a money roll in the five-gift box gives 250 to 2500.
                float boxScale = _g.Length / 2f;
                // The tween starts from the values held before this credit and runs to the new
                // totals over 2 s.
                oldMoney = FlyGUI.init.myData.money;
                oldGold = FlyGUI.init.myData.gold;
                switch (_g[i].myItem.myCurrency)
                {
                    case Item_Controller.BuyCurrency.MONEY:
                        count = Random.Range(100f, 1000f) * boxScale;
                        myData.money += (int)count;
                        DOTween.To(() => { return oldMoney; }, x => { oldMoney = x; }, FlyGUI.init.myData.money, 2f).OnUpdate(() => UpdateUI()).OnComplete(() => UpdateUI());
                        break;
                    case Item_Controller.BuyCurrency.GOLD :
                        count = Random.Range(1f, 2f) * boxScale;
                        myData.gold += (int)count;
                        DOTween.To(() => { return oldGold; }, x => { oldGold  = x; }, FlyGUI.init.myData.gold, 2f).OnUpdate(() => UpdateUI()).OnComplete(() => UpdateUI());
                        break;
                    case Item_Controller.BuyCurrency.EXP:
                        count = Random.Range(50f, 500f) * boxScale;
                        PlayerData myPlayer = FlyGUI.init.myPlayers[FlyGUI.init.myData.playerSelected];
                        myPlayer.playerExpirience += (int)count;

                        // Levels up while experience is at least level*100, carrying the
                        // remainder: level 2 with 450 becomes level 3 with 250, then stops because
                        // 250 is below 300. Each level gives 1 free point plus level/10, for
                        // example 2 on reaching level 10.
                        while (myPlayer.playerExpirience / (myPlayer.playerLevel * 100) >= 1)
                        {
                            myPlayer.playerExpirience -= myPlayer.playerLevel * 100;
                            myPlayer.playerLevel++;
                            myPlayer.playerFreePoints += 1 + (myPlayer.playerLevel / 10);
                            FlyGUI.init.playerDot.SetActive(true);
                        }
                        FlyGUI.init.SavePlayers(FlyGUI.init.myData.playerSelected);
                        break;
                    case Item_Controller.BuyCurrency.SKILLPOINT:
                        count = Random.Range(1f, 2f) * boxScale;
                        PlayerData mySkillPoint = FlyGUI.init.myPlayers[FlyGUI.init.myData.playerSelected];
                        mySkillPoint.playerFreePoints += (int)count;
                        FlyGUI.init.playerDot.SetActive(true);
                        FlyGUI.init.SavePlayers(FlyGUI.init.myData.playerSelected);
                        break;
                }
                Gifts[i].count.gameObject.SetActive(true);
                Gifts[i].count.text = "x" + count.ToString("0");
                #endregion
            }
            else
            {
                // A negative id leaves the slot showing the icon and skips the 0.55 s pause for
                // this gift.
                if (_g[i].myItem.id < 0)
                {
                    continue;
                }


                //we have our item...
                if (myData.myItems[_g[i].myItem.id] > 0)
                {
                    Gifts[i].count.gameObject.SetActive(false);
                   
                    yield return new WaitForSeconds(1f);
                    Gifts[i].anim.Play("Hide");
                    yield return new WaitForSeconds(Gifts[i].anim.GetClip("Hide").length);
                    Gifts[i].anim.Play("Show");
                    #region Item setup
                    // Duplicates are swapped for currency. A rare value above 2 pays (rare+1)*100
                    // gold, so rare 3 gives 400; otherwise it pays (rare+1)*1000 money, so rare 1
                    // gives 2000.
                    if (_g[i].myItem.rare > 2)
                    {
                        Gifts[i].img.sprite = goldIcon;
                        Gifts[i].count.gameObject.SetActive(true);
                        myData.gold += (_g[i].myItem.rare + 1) * 100;
                        DOTween.To(() => { return oldGold; }, x => { oldGold = x; }, FlyGUI.init.myData.gold, 2f).OnUpdate(() => UpdateUI()).OnComplete(() => UpdateUI());
                        Gifts[i].count.text = Localization.getLocalizedString("duplicate") + ":\n" + (_g[i].myItem.rare + 1) * 100 + Localization.getLocalizedString("gold");
                    }
                    else
                    {
                        Gifts[i].img.sprite = moneyIcon;
                        Gifts[i].count.gameObject.SetActive(true);
                        myData.money += (_g[i].myItem.rare+1) * 1000;
                        DOTween.To(() => { return oldMoney; }, x => { oldMoney = x; }, FlyGUI.init.myData.money, 2f).OnUpdate(() => UpdateUI()).OnComplete(() => UpdateUI());
                        Gifts[i].count.text = Localization.getLocalizedString("duplicate") + ":\n" + (_g[i].myItem.rare + 1) * 1000 + Localization.getLocalizedString("money");
                    }
                    #endregion
                    
                }
                else
                {
                    Gifts[i].count.gameObject.SetActive(false);
                    // A new item is marked as owned with 1, while LoadCurSkin treats 2 as the skin
                    // to apply.
                    myData.myItems[_g[i].myItem.id] = 1;
                    FlyGUI.init.aeroplaneDot.SetActive(true);
                }


            }

            yield return new WaitForSeconds(.55f);
        }

        // A single save after the whole sequence stores all credits and the spent box together.
        tapToHide.SetActive(true);
        FlyGUI.init.SaveGameData();
        giftPanelBtn.interactable = true;
    }
    /// <summary>
    /// Called from the tap-to-hide control; calling OnEnable directly reruns the refresh so the
    /// slots show the new stock.
    /// </summary>
    public void GetGifts()
    {
        tapToHide.SetActive(false);
        boxesPanel.SetActive(true);
        giftsPanel.SetActive(false);

        FlyGUI.init.SaveGameData();
        OnEnable();
    }
}
