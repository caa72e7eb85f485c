/*
 * Renders one quest slot. LoadData keeps the quest, fills the description, reward and progress
 * texts, and sets the bar fill to progress divided by count. A full bar switches the button to an
 * enabled green finish state, and anything less gives a disabled grey in-progress state.
 * EmptyQUest shows the closed look instead.
 */
using UnityEngine;
using UnityEngine.UI;
public class QuestGUI_Controller : MonoBehaviour
{
    [SerializeField]
    Image icon;
    [SerializeField]
    Text description;
    [SerializeField]
    Text rewartCount;
    [SerializeField]
    Image progressBarImg;
    [SerializeField]
    Text progressBarTxt;
    [SerializeField]
    Text closedQuestTxt;
    [SerializeField]
    Text btnTxt;
    [SerializeField]
    Button myBtn;

    Quest myQuest;
    public void LoadData(Quest _q)
    {
        myQuest = _q;

        // The key comes from the enum's integer value, so playGame reads "quest_8".
        description.text = Localization.getLocalizedString("quest_" + ((int)_q.myQType));
        rewartCount.text = "x" + _q.reward;

        // Float division: progress 3 of count 5 gives 0.6 and stays in progress, and 5 of 5 gives
        // 1 and completes. With count 0, progress 0 gives NaN, which fails the check below, while
        // any positive progress gives infinity and completes.
        float fill = (float)_q.progress / _q.count;
        progressBarImg.fillAmount = fill;

        progressBarTxt.text = _q.progress + " / " + _q.count;

        if (fill >= 1)
        {
            Complite();
        }
        else
        {
            InProgress();
        }
    }

    public void InProgress()
    {
        GetComponent<Animation>().Play("OpenNewQuest");
        btnTxt.text = Localization.getLocalizedString("inprogress");
        myBtn.interactable = false;
        myBtn.image.color = Color.gray;
    }

    public void EmptyQUest()
    {
        GetComponent<Animation>().Play("CloseQuest");
        closedQuestTxt.text = Localization.getLocalizedString("watchandopen");        
    }

    public void Complite()
    {
        GetComponent<Animation>().Play("OpenNewQuest");
        btnTxt.text = Localization.getLocalizedString("finish");
        myBtn.interactable = true;
        myBtn.image.color = Color.green;
    }
}
