using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Plays videos through Unity Ads. A rewarded video pays out only when watched to the end.
/// </summary>
public class Ads_Controller : MonoBehaviour
{
    public static Ads_Controller init;

    public enum RType
    {
        gold,
        quest
    }

    const string videoPlacement = "video";
    const string rewardedPlacement = "rewardedVideo";
    const int goldReward = 5;

    private void Awake()
    {
        init = this;
    }

    public void ShowAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(videoPlacement, options);
    }

    public void ShowRewardedAd(RType type)
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = result => HandleRewardedResult(result, type);
        Advertisement.Show(rewardedPlacement, options);
    }

    void HandleShowResult(ShowResult result)
    {
        Debug.Log("Video result: " + result);
    }

    /// <summary>
    /// gold adds 5 gold, saves and refreshes the shop; quest fills the first free mission slot.
    /// </summary>
    void HandleRewardedResult(ShowResult result, RType type)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Rewarded video finished: " + type);
                if (type == RType.gold)
                {
                    FlyGUI.init.myData.gold += goldReward;
                    FlyGUI.init.SaveGameData();
                    Shop_WindowController.init.UpdateData();
                }
                else
                {
                    Mission_Controller.init.AddMission();
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("Rewarded video was skipped, no reward");
                break;
            case ShowResult.Failed:
                Debug.Log("Rewarded video failed to show");
                break;
        }
    }
}
