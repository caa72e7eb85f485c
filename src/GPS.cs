/*
 * Connects to the UM game service, keeps the leaderboard and achievement panel in step with the
 * connection state, and submits scores to one fixed leaderboard. Awake publishes the instance
 * through the static init and subscribes to connect and disconnect events, whose handlers only
 * change the status bar text. The panel itself is refreshed in Awake, OnEnable and ConnectToGPS.
 * Score results arrive later through HandleActionScoreSubmitted, which shows a toast.
 */
using UnityEngine;

public class GPS : BaseIOSFeaturePreview {

    public static GPS init;

    [SerializeField] GPSBtnController gpsPanel;
    bool _startedToLoadAvatar = false;
    public int hiScore = 100;
    /// <summary>
    /// Used both to show the board and to submit scores, so both act on the same leaderboard.
    /// </summary>
    string leaderBoardId = "Best players";

    // Use this for initialization
    void Awake() {

        init = this;

        UM_ExampleStatusBar.text = "Connecting To Game Service";
        UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
        if (UM_GameServiceManager.Instance.ConnectionSate != UM_ConnectionState.CONNECTED) {
            gpsPanel.Activate(false);
        } else {
            gpsPanel.Activate(true);
        }
    }

    private void OnEnable() {
        Debug.Log("GPS Panel Enabled");
        if (UM_GameServiceManager.Instance.ConnectionSate != UM_ConnectionState.CONNECTED) {
            gpsPanel.Activate(false);
        } else {
            gpsPanel.Activate(true);
        }
    }

    public void ShowLB() {
        // When not connected, the button starts a connect attempt instead of showing the board,
        // and the user must press it again after connecting.
        if (UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
            UM_GameServiceManager.Instance.ShowLeaderBoardUI(leaderBoardId);
        } else {
            UM_GameServiceManager.Instance.Connect();
        }
    }

    public void ShowACH() {
        UM_GameServiceManager.Instance.ShowAchievementsUI();
    }

    public void ReportScore(long _value) {
        // The handler is added before submitting so the result event is caught, and only once, so
        // each result is shown once.
        UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;
        UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;
        UM_GameServiceManager.Instance.SubmitScore(leaderBoardId, _value);
    }

    public void IncreaseAchivement(string _name) {
        UM_GameServiceManager.Instance.UnlockAchievement(_name);
    }

    public void ConnectToGPS() {
        // Only the already-connected branch turns the panel on; after a fresh Connect the panel
        // keeps its state until OnEnable or this method runs again.
        if (UM_GameServiceManager.Instance.ConnectionSate != UM_ConnectionState.CONNECTED) {
            UM_GameServiceManager.Instance.Connect();
        } else {
            gpsPanel.Activate(true);
        }
    }

    private void HandleActionScoreSubmitted(UM_LeaderboardResult res) {
        if (res.IsSucceeded) {
            UM_Score score = res.Leaderboard.GetCurrentPlayerScore(UM_TimeSpan.TODAY);
            // The success toast appears only if a today score for the current player is found; a
            // success without one shows nothing.
            if (score != null) {
                AndroidToast.ShowToastNotification("Succesful Posted Score");
                Debug.Log("Score submitted, new player high score: " + score.LongScore);
            }
        } else {
            AndroidToast.ShowToastNotification("Error Posted Score");
            Debug.Log("Score submission failed: " + res.Error.Code + " / " + res.Error.Description);
        }
    }

    void OnPlayerConnected() {
        UM_ExampleStatusBar.text = "Player Connected";
    }

    void OnPlayerDisconnected() {
        UM_ExampleStatusBar.text = "Player Disconnected";
    }
}
