/*
 * Data asset for a buyable item: stats, price and the currency it costs, rarity, slot type,
 * whether it is multiple or single, and icon and aircraft material.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Item", menuName = "Item/Add", order = 1)]
public class Item_Controller : ScriptableObject {

    public string itemName;
    public int id;
    public int dmg, armor, hp;
    public int price;
    public int rare;
    public Sprite icon;
    public enum SlotType {WEAPON = 0, ARMOR = 1, HITPOINTS = 2, SKIN = 3};
    public SlotType mySlotType;
    public enum BuyCurrency { MONEY = 0, GOLD = 1, EXP = 2, SKILLPOINT = 3};
    public BuyCurrency myCurrency;
    public enum MultipleSingle { MULTIPLE = 0, SINGLE = 1 };
    public MultipleSingle myMultiple;
    public Sprite mySpriteMat;
    public Material myAeroplaneMat;


}
