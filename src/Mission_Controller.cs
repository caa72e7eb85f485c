/*
 * Drives a fixed row of on-screen quest slots from the Missions object shared through FlyGUI.init,
 * pairing slot myQuests[i] with data entry myMissions.myQuests[i]. Each time the panel is enabled
 * it refetches that object and refreshes the slots one by one. Adding, finishing, progressing and
 * removing all change the shared quest array by index. Most of them then save through FlyGUI and
 * replay the matching slot's open or close animation. The data array must therefore be at least as
 * long as the slot array.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class Mission_Controller : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component's first Start has run.
    /// </summary>
    public static Mission_Controller init;
    [SerializeField]
    QuestGUI_Controller[] myQuests;
    [SerializeField]
    Quest[] questsInList;
    Missions myMissions;
    private void Start()
    {
        init = this;
    }
    /// <summary>
    /// Runs on every enable, and on the first one it runs before Start, so the missions reference
    /// is refetched each time the panel opens.
    /// </summary>
    private void OnEnable()
    {
        myMissions = FlyGUI.init.myMissions;
        StartCoroutine(ActivateAnimation());
    }

    IEnumerator ActivateAnimation()
    {
        Debug.Log("ActivateAnimation");
        // With no missions loaded, the slots keep whatever state they last showed.
        if (myMissions == null)
        {
            yield break;
        }

        for (int i = 0; i < myQuests.Length; i++)
        {
            if (!myMissions.myQuests[i].active)
            {
                myQuests[i].EmptyQUest();
            }
            else
            {
                myQuests[i].LoadData(myMissions.myQuests[i]);
            }
            // Staggers the slot updates: with three slots, the last one starts 0.1 s after the
            // first.
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Fills only the first inactive slot; when every slot is active, nothing changes and nothing
    /// is saved.
    /// </summary>
    public void AddMission()
    {
        for (int i = 0; i < myQuests.Length; i++)
        {
            if (!myMissions.myQuests[i].active)
            {
                // Integer Random.Range excludes the max, so the index is 0..Length-1; the same
                // template can be picked repeatedly. The slot gets a fresh quest made from it, so
                // slots never share progress and the template stays unplayed.
                int myQuestNum = Random.Range(0, questsInList.Length);
                Quest currQuest = questsInList[myQuestNum];
                myMissions.myQuests[i] = new Quest { myQType = currQuest.myQType, count = currQuest.count, reward = currQuest.reward };
                myMissions.myQuests[i].active = true;
                FlyGUI.init.SaveMissions();
                UpdateQuest(i);
                Debug.Log("Quest: " + myQuestNum + " Added");
                break;
            }
        }
    }

    /// <summary>
    /// The reward is added to gold and the game data is saved before the quest is deactivated and
    /// missions are saved. The slot then plays its close animation and the single mission button is
    /// refreshed.
    /// </summary>
    public void FinishMission(int _id)
    {
        Game_Data gd = FlyGUI.init.myData;
        gd.gold += myMissions.myQuests[_id].reward;

        FlyGUI.init.SaveGameData();

        myMissions.myQuests[_id].active = false;
        FlyGUI.init.SaveMissions();
        
        UpdateQuest(_id);
        Mission_Btn_Controller.init.UpdateSingle();
    }

    /// <summary>
    /// Raises progress by one and saves, but leaves the slot display alone; the new count appears
    /// the next time LoadData runs for it.
    /// </summary>
    public void AddProgress(int _n)
    {
        myMissions.myQuests[_n].progress++;
        FlyGUI.init.SaveMissions();
    }

    public void RemoveMission(int _id)
    {
        if (myMissions.myQuests[_id] != null)
        {
            // A default Quest has active set to false, so UpdateQuest below plays the close
            // animation.
            myMissions.myQuests[_id] = new Quest();
            UpdateQuest(_id);
            Debug.Log("Quest: " + _id + " Removed");
        }
    }

    /// <summary>
    /// Picks the animation from the active flag; for active quests LoadData then also sets the
    /// finish or in-progress button state.
    /// </summary>
    public void UpdateQuest(int _n)
    {
        if (myMissions.myQuests[_n].active)
        {
            myQuests[_n].gameObject.GetComponent<Animation>().Play("OpenNewQuest");
            myQuests[_n].LoadData(myMissions.myQuests[_n]);
        }
        else
        {
            myQuests[_n].gameObject.GetComponent<Animation>().Play("CloseQuest");
        }
    }
}

/// <summary>
/// The ObscuredTypes fields keep their values in an encoded form in memory, while the class stays
/// serializable for saving.
/// </summary>
[System.Serializable]
public class Quest
{
    public TypeQuest myQType;
    public ObscuredBool active = false;
    public ObscuredInt count;
    public ObscuredInt progress;
    public ObscuredInt reward;

    /// <summary>
    /// Each member's integer value builds the localization key in QuestGUI_Controller, so
    /// reordering members changes which text a quest shows.
    /// </summary>
    public enum TypeQuest
    {
        killaAeroplansPerGame,
        killAeroplansAll,
        killElitAeroplans,
        killBomber,
        killAeroplansByWings,
        killAeroplansByEngine,
        delaDmgPerGame,
        delaDamage,
        playGame,
    }
}
