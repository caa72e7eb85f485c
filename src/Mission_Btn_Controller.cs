/*
 * Shows how many active quests have reached their target count. The badge is hidden when none
 * have, and otherwise it shows the count and plays a pulse animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mission_Btn_Controller : MonoBehaviour {

    public static Mission_Btn_Controller init;
    [SerializeField] Text countTxt;
    [SerializeField] Animation myAnim;

    private void Start()
    {
        init = this;
    }

    public void UpdateSingle() {
        // Does nothing until missions are loaded, leaving the badge as it was.
        if (FlyGUI.init.myMissions != null) {
            int sum = 0;
            foreach (Quest quest in FlyGUI.init.myMissions.myQuests) {
                if (quest.active) {
                    // E.g. progress 3 of count 3 counts as done, and an inactive quest never
                    // counts.
                    if (quest.progress >= quest.count) {
                        sum++;
                    }
                }
            }
            if (sum == 0) {
                Debug.Log("Complite Quests 0");
                myAnim.gameObject.SetActive(false);
            } else {
                Debug.Log("Complite Quests " + sum.ToString());
                myAnim.gameObject.SetActive(true);
                countTxt.text = sum.ToString();
                myAnim.Play("GUI_Item_SuccesfulBuy");
            }
        }
    }
}
