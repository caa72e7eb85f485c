/*
 * Switches the game-service panel between states: true shows the active marker plus the
 * leaderboard and achievement buttons, and false shows only the inactive marker.
 */
using UnityEngine;

public class GPSBtnController : MonoBehaviour {

    [SerializeField] GameObject lbBtn;
    [SerializeField] GameObject achBtn;
    [SerializeField] GameObject active;
    [SerializeField] GameObject notActive;

    public void Activate(bool value) {
        if (value) {
            active.SetActive(true);
            notActive.SetActive(false);
            lbBtn.SetActive(true);
            achBtn.SetActive(true);
        } else {
            notActive.SetActive(true);
            active.SetActive(false);
            lbBtn.SetActive(false);
            achBtn.SetActive(false);
        }
    }

}
