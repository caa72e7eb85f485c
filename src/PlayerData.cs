/*
 * Holds a player's saved profile, including name, avatar, level, experience, free points and seven
 * stat values, all in obscured anti-cheat types.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[System.Serializable]
public class PlayerData
{
    public ObscuredString playerName = "player";
    public ObscuredInt playerAvatar = 0;
    public ObscuredInt playerLevel = 1;
    public ObscuredInt playerExpirience = 0;
    public ObscuredInt playerFreePoints = 0;
    public ObscuredInt[] myStats = { 0, 0, 0, 0, 0, 0, 0 };
}
