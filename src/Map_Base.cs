/*
 * Map data asset: unlock level, info text key, skybox and cloud materials, preview sprite, cloud
 * speed and intensity.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Map", menuName = "Map/Add", order = 1)]
public class Map_Base : ScriptableObject {
    public int levelRequired;
    public string mapInfo;
    public Material mapMat;
    public Material cloudMat;
    public Sprite mapSprite;
    public float cSpeed;
    public float cIntens;
}
