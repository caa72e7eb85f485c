/*
 * Fills a fixed list of UI texts with localized strings by key. The order of the texts array set
 * in the inspector must match the keys here, because each index is bound to one key.
 */
using UnityEngine;
using UnityEngine.UI;

public class Localization_Data : MonoBehaviour {

    /// <summary>
    /// Needs at least 32 entries; a shorter array throws IndexOutOfRangeException partway through,
    /// and the later texts stay unchanged.
    /// </summary>
    [SerializeField] Text[] texts;

    /// <summary>
    /// Call again after the language changes, since nothing here listens for that.
    /// </summary>
    public void UpdateTexts() {

        // Each slot takes whatever getLocalizedString returns at the moment of this call.
        texts[0].text = Localization.getLocalizedString("play");
        texts[1].text = Localization.getLocalizedString("player");
        texts[2].text = Localization.getLocalizedString("warehouse");
        texts[3].text = Localization.getLocalizedString("taptohide");
        texts[4].text = Localization.getLocalizedString("aircraft");
        texts[5].text = Localization.getLocalizedString("shop");
        texts[6].text = Localization.getLocalizedString("allitems");
        texts[7].text = Localization.getLocalizedString("maps");
        texts[8].text = Localization.getLocalizedString("settings");
        texts[9].text = Localization.getLocalizedString("graphic");
        texts[10].text = Localization.getLocalizedString("volume");
        texts[11].text = Localization.getLocalizedString("gameover");
        // Several slots share a key: 12 and 13 both show create, 23 to 25 show buy, and 26 and 27
        // show get.
        texts[12].text = Localization.getLocalizedString("create");
        texts[13].text = Localization.getLocalizedString("create");
        texts[14].text = Localization.getLocalizedString("random");
        texts[15].text = Localization.getLocalizedString("writename");
        texts[16].text = Localization.getLocalizedString("rateapp");
        texts[17].text = Localization.getLocalizedString("never");
        texts[18].text = Localization.getLocalizedString("later");
        texts[19].text = Localization.getLocalizedString("rate");
        texts[20].text = Localization.getLocalizedString("dailyreward");
        texts[21].text = Localization.getLocalizedString("missions");
        texts[22].text = Localization.getLocalizedString("pause");
        texts[23].text = Localization.getLocalizedString("buy");
        texts[24].text = Localization.getLocalizedString("buy");
        texts[25].text = Localization.getLocalizedString("buy");
        texts[26].text = Localization.getLocalizedString("get");
        texts[27].text = Localization.getLocalizedString("get");
        texts[28].text = Localization.getLocalizedString("share");
        texts[29].text = Localization.getLocalizedString("sbox");
        texts[30].text = Localization.getLocalizedString("mbox");
        texts[31].text = Localization.getLocalizedString("bbox");

    }

}
