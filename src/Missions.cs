using UnityEngine;

[System.Serializable]
public class Missions
{
    /// <summary>
    /// Five quest slots per save; FlyGUI.CreateMissions fills them with empty, inactive quests.
    /// </summary>
    public Quest[] myQuests = new Quest[5];
}
