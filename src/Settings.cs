using UnityEngine;

[System.Serializable]
public class Settings
{
    /// <summary>
    /// Language code for Localization ("en" or "ru"); FlyGUI fills it from the system language on a
    /// new save.
    /// </summary>
    public string lang = "en";
    public int graphicQuality = 0;
    public float volume = 1f;

    /// <summary>
    /// Aim speed: degrees the gun turns per frame at full stick, so 1 is about 30–60 degrees a
    /// second. Must stay above 0, or the gun cannot move.
    /// </summary>
    public float sense = 1f;
    public bool rated = false;

    /// <summary>
    /// Rounds played since the last rating prompt; above 4 the prompt shows.
    /// </summary>
    public int playedGames = 0;
}
