/*
 * Runs a rating prompt. On enable it plays a pop animation on each element, 0.15 s apart. Star
 * toggles record a one-based rating, and three buttons close the prompt. Never and Rate mark the
 * game as rated and save settings. Later only resets the played-games counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class Rate_Controller : MonoBehaviour
{
    /// <summary>
    /// Store page opened for ratings of four or five stars.
    /// </summary>
    const string rateUrl = "market://details?id=com.Lanrinor.FlyBattle";
    [SerializeField]
    Animation[] animaElements;
    [SerializeField]
    Toggle[] myStarTogles;
    int starCount;

    private void OnEnable()
    {
        StartCoroutine(AnimateBtns());
    }

    IEnumerator AnimateBtns()
    {
        for (int i = 0; i < animaElements.Length; i++)
        {
            animaElements[i].Play("GUI_Item_SuccesfulBuy");
            yield return new WaitForSeconds(0.15f);
        }
            
        
    }

    public void SwitchTogle(int _t)
    {
        // Clears indices 0 to 4, so the toggle array needs at least five entries.
        for (int i = 0; i < 5 ; i ++)
        {
            myStarTogles[i].isOn = false;
        }

        // _t is zero-based: _t = 2 turns on toggles 0, 1 and 2 and sets starCount to 3.
        for (int i = 0; i <= _t; i++)
        {
            myStarTogles[i].isOn = true;
        }
        starCount = _t + 1;

    }

    public void NeverBtn()
    {
        FlyGUI.init.mySettings.rated = true;
        FlyGUI.init.SaveSettings();
        gameObject.SetActive(false);
    }

    public void LaterBtn()
    {
        // Only the counter in settings is changed here; settings are not saved by this button.
        FlyGUI.init.mySettings.playedGames = 0;
        gameObject.SetActive(false);
    }

    public void RateBtn()
    {
        // starCount starts at 0, so pressing Rate before picking any star also takes the mail
        // branch, as do ratings of one to three.
        if (starCount < 4)
        {
            Debug.Log("Send Mail Go");
            AndroidSocialGate.SendMail("Hello Share Intent", "Please report that you rated the app less than 4 stars <br> I will try to improve the application <br> One Man in The Sky", "Am rate app for " + starCount + "stars", "feedback@studio.example", null);
        }
        else
        {
            Debug.Log("Rate Page Go");
            Application.OpenURL(rateUrl);
        }           

        // Both branches mark the game as rated, so the prompt is dismissed for good either way.
        FlyGUI.init.mySettings.rated = true;
        FlyGUI.init.SaveSettings();
        gameObject.SetActive(false);
    }
}
