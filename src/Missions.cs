using UnityEngine;

[System.Serializable]
public class Missions
{
    /// <summary>
    /// Five quest slots per save; each slot starts null until filled or loaded.
    /// </summary>
    public Quest[] myQuests = new Quest[5];
}
