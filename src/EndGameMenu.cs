/*
 * Shows the end-of-battle results and applies them. Activate turns kills, damage, shots and hits
 * into experience and starts AnimatePanel. AnimatePanel levels up the selected player, saves, and
 * fills the name, level and stat slots in 0.3-second steps. It also starts LineMove, which
 * animates the level bar and a counting experience text through UpdateUI. Last it starts
 * BoxesEndGame, which rolls money, gold and boxes from the kill count Activate stored and the
 * experience, saves game data and reveals each reward slot in turn. Player and game data come from
 * the FlyGUI.init singleton.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EndGameMenu : MonoBehaviour
{
    [SerializeField]   private ItemGUI[]            myEnemyes;
    [SerializeField]   private ItemGUI[]            myRewards;

    [SerializeField]   private Text                 playerName;
    [SerializeField]   private Text                 playerExpName;
    [SerializeField]   private Image                playerLevelImg;
    [SerializeField]   private Image                playerAvatar;
    [SerializeField]   private Image                playerAvaBorder;



    /// <summary>
    /// Kills from the last Activate call, read later by BoxesEndGame to size the money and gold
    /// rolls.
    /// </summary>
    private float killCount;
    private float koeffecient;
    /// <summary>
    /// Value moved by the DOTween counter in LineMove and printed by UpdateUI; it is not reset
    /// between runs, so the counter starts from its last value.
    /// </summary>
    private float fakeExp;

    /// <summary>
    /// Worked example: 3 kills, 200 damage, 20 shots and 10 hits give koeffecient 200/20 = 10 (the
    /// clamp top), accuracy 0.5 and exp 3 × 500 × 0.5 = 750. Max(_sCount, 1) keeps zero shots from
    /// dividing by zero.
    /// </summary>
    public void Activate(float _kill, float _dmgD, float _sCount, float _hCount)
    {
        koeffecient  = Mathf.Clamp(_dmgD / Mathf.Max(_sCount, 1), 0.1f, 10f); // Сила попадания чем больше тем сильнее громил
        float accuracy = _hCount / Mathf.Max(_sCount, 1); // Точность чем больше тем точнее стрелял
        float exp    = _kill * (koeffecient * 50) * accuracy;

        // Scaled to a percent only after exp is computed, so exp uses the 0–1 ratio.
        accuracy    *= 100f;
        killCount    = _kill;
        Debug.Log("koeffecient" + koeffecient + " expAdd: " + exp + " shootCount = " + _sCount + "\n HitCount = " + _hCount);

        StartCoroutine(AnimatePanel(exp, _kill, accuracy));
    }

    IEnumerator AnimatePanel(float _exp, float _kills, float _accu)
    {
        Game_Data _data = FlyGUI.init.myData;
        PlayerData _player = FlyGUI.init.myPlayers[_data.playerSelected];

        // Bar fill before the award, as a fraction of this level's cap of level × 100.
        float expStart = _player.playerExpirience / (_player.playerLevel * 100f);


        // Записываем опыт
        _player.playerExpirience += (int)_exp;

        float levelGetted = 0;

        // Each pass spends one level's cap. For example, level 2 with 150 + 300 = 450 exp spends
        // 200, reaches level 3 with 250 left, and stops because 250 < 300. Points per level are 1
        // + level/10 with integer division, so 1 point per level up to level 9.
        while (_player.playerExpirience >= _player.playerLevel * 100)
        {
            _player.playerExpirience -= _player.playerLevel * 100; // Остаток

            _player.playerFreePoints += (1 + _player.playerLevel / 10); // Распределение баллов

            FlyGUI.init.playerDot.SetActive(true);
            _player.playerLevel++;
            levelGetted++;

            // Border icon tier is level/5 kept in 0–6, so level 3 gives tier 0 and level 30 or
            // more gives tier 6.
            int id = _player.playerLevel / 5;
            if (id < 0)  id = 0;
            if (id > 6)  id = 6;

            playerAvaBorder.sprite = FlyGUI.init.getPlayerLevelIconByID(id);
        }

        // Fill after leveling, e.g. 250/300 ≈ 0.83 in the example above.
        float expHavePersent = _player.playerExpirience / (_player.playerLevel * 100f);

        // Сохраняем и пополняем опыт до нового рубежа
        FlyGUI.init.SavePlayers(_data.playerSelected);


        // Показываем линию уровня игрока
        StartCoroutine(LineMove(levelGetted, expHavePersent, expStart, _player.playerExpirience));

        playerAvatar.sprite    = FlyGUI.init.getPlayerAvatarByID(_player.playerAvatar);
        // Set after the loop, so this icon is the one that stays shown.
        playerAvaBorder.sprite = FlyGUI.init.getCurrentPlayerIcon();
                

        playerName.text      = _player.playerName + " " + Localization.getLocalizedString("level") + " - " + _player.playerLevel;
        playerExpName.text   = _player.playerExpirience + " / " + (_player.playerLevel * 100);
        
        myEnemyes[0].PushInfo("x" + _kills.ToString("0"));
        
        yield return new WaitForSeconds(0.3f);


        // Display is limited to 0–100%.
        _accu = Mathf.Clamp(_accu, 0, 100f);
        myEnemyes[1].PushInfo(_accu.ToString("0") + "%");

        yield return new WaitForSeconds(0.3f);


        // Negative exp shows as 0; BoxesEndGame receives the clamped value and awards nothing for
        // 0.
        _exp = Mathf.Clamp(_exp, 0, float.MaxValue);
        myEnemyes[2].PushInfo(_exp.ToString("0") + "xp.");
        
        yield return new WaitForSeconds(0.3f);


        StartCoroutine(BoxesEndGame(_exp));

    }

    /// <summary>
    /// The bar runs count full levels at one second each, then fills to ostatok over ostatok
    /// seconds, so it takes count + ostatok seconds. The text counter tween uses the same length,
    /// raised to at least one second.
    /// </summary>
    IEnumerator LineMove(float count, float ostatok, float expStart, float expOst)
    {
        Debug.Log("Count: " + count + " / Ostatok: " + ostatok + " \n Exp Start: " + expStart + " / ExpOst: " + expOst);

        playerLevelImg.fillAmount = expStart;

        float duration = count + ostatok;
        if (duration < 1) 
            duration = 1;

        // Counts fakeExp toward the remaining exp, refreshing the text each frame and once more at
        // the end.
        DOTween.To(() => fakeExp, x => fakeExp = x, expOst, duration).OnUpdate(UpdateUI).OnComplete(UpdateUI);


        for (int i = 0; i < count; i++)
        {
            playerLevelImg.DOFillAmount(1, 1);
            yield return new WaitForSeconds(1);
            // Reset to empty before the next level's fill starts.
            playerLevelImg.fillAmount = 0;
        }

        playerLevelImg.DOFillAmount(ostatok, ostatok);
    }

    void UpdateUI()
    {
        // Reads the current level, so during the count the cap already shows the new level.
        playerExpName.text = fakeExp.ToString("0") + " / " + (FlyGUI.init.myPlayers[FlyGUI.init.myData.playerSelected].playerLevel * 100).ToString("0");
    }
    
    /// <summary>
    /// Rolls rewards, adds them to game data, saves, then shows them. rewardList order is money,
    /// gold, small boxes, then medium and big boxes when reached. Entry i goes to myRewards[i], so
    /// the 10000+ case fills five slots.
    /// </summary>
    IEnumerator BoxesEndGame(float _exp)
    {
        List<int>    rewardList = new  List<int>();
        Game_Data _data = FlyGUI.init.myData;

        Debug.Log("Kill Count: " + killCount + " / Expirience: " + _exp);

        // Nothing is awarded when exp is zero or negative.
        if (!(_exp > 0))
            yield break;

        // The int overload Random.Range(100, 200) excludes 200. With 4 kills the upper end lies
        // between 400 and 796, and money falls between 100 and that end.
        int money = (int)Random.Range(100f, killCount * Random.Range(100, 200));
        rewardList.Add(money);
        _data.money += money;

        Debug.Log("Add Money: " + money);

        // Gold scales with kills times a 0–1 roll, with 1 as the lower end.
        int gold = (int)Random.Range(1f, killCount * Random.Range(0f, 1f));
        rewardList.Add(gold);
        _data.gold += gold;

        Debug.Log("Add Gold: " + gold);

        if (_exp > 0)
        {
            // Example: 750 exp gives an upper end of 1.5, so the cast yields 1; the clamp keeps
            // 1–5 boxes.
            int smallBox = (int)Random.Range(1f, (0.002f * _exp));
            smallBox = Mathf.Clamp(smallBox, 1, 5);

            rewardList.Add(smallBox);
            _data.myBoxes[0] += smallBox;

            Debug.Log("Add Small Bosex: " + smallBox);

            if (smallBox >= 1)
                FlyGUI.init.warehouseDot.SetActive(true);
        }

        if (_exp >= 2000)
        {
            // At 2000 exp the upper end is only 0.4, so the clamp is what gives at least one
            // medium box; at most 3.
            int medBox = (int)Random.Range(1f, (0.0002f * _exp));
            medBox = Mathf.Clamp(medBox, 1, 3);

            rewardList.Add(medBox);
            _data.myBoxes[1] += medBox;

            Debug.Log("Add Med Bosex: " + medBox);
        }

        if (_exp >= 10000)
        {
            // Same pattern for big boxes: the upper end at 10000 exp is 0.2, the clamp gives 1,
            // and the cap is 2.
            int bigBox = (int)Random.Range(1f, (0.00002f * _exp));

            bigBox = Mathf.Clamp(bigBox, 1, 2);
            
            rewardList.Add(bigBox);
            _data.myBoxes[2] += bigBox;

            Debug.Log("Add Big Bosex: " + bigBox);
        }


        // Saved before the staggered reveal starts.
        FlyGUI.init.SaveGameData();


        // Hide every slot first so slots unused this time stay hidden.
        for (int i = 0; i < myRewards.Length; i++)
        {
           myRewards[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < rewardList.Count; i++)
        {
            if (rewardList[i] >= 0)
            {
                myRewards[i].gameObject.SetActive(true);
                myRewards[i].PushInfo("x" + rewardList[i]);
            }

            yield return new WaitForSeconds(0.3f);
        }
    }

    void TEUI()
    {
        int a = 2;
        int b = 3;
        int c = 5;

        if (a > b && a > c) {
            if (b > c) {}
            else            { }
        }
        else if (b > a && b > c) {
            if (a > c) { }
            else            { }
        }
        else if (c > a && c > b && a > b) { }
        else            { }
    }
}
