using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Aircraft window. Holds the aircraft's stats (base plus equipped items) and lays out a card for
/// every owned item: in storage, or in its equip slot when equipped.
/// </summary>
public class Aerocraft_WindowController : MonoBehaviour
{
    public static Aerocraft_WindowController init;

    [SerializeField] private int baseDmg = 20;
    [SerializeField] private int baseArmor = 10;
    [SerializeField] private int baseHp = 500;
    [SerializeField] private Text dmgTxt, armorTxt, hpTxt;
    [SerializeField] private Image aerocraftImg;
    [SerializeField] private Sprite defaltSprite;
    [SerializeField] private Item_Controller[] allItems;
    [SerializeField] private GameObject cardPrefab;
    [SerializeField] private DropZone storageZone;
    [SerializeField] private DropZone[] equipSlots;

    /// <summary>
    /// Read by PlayerFly_Controller.StartGame as the round's base values.
    /// </summary>
    public int aerocraftDmg, aerocraftArmor, aerocraftHp;

    private readonly List<GameObject> cards = new List<GameObject>();

    private void OnEnable()
    {
        init = this;

        foreach (GameObject c in cards)
        {
            if (c != null)
            {
                Destroy(c);
            }
        }
        cards.Clear();

        aerocraftDmg = baseDmg;
        aerocraftArmor = baseArmor;
        aerocraftHp = baseHp;
        foreach (DropZone slot in equipSlots)
        {
            slot.busy = false;
            slot.currentItem = null;
        }
        setDefaltSprite();
        UpdateStats(0, 0, 0);

        foreach (Item_Controller item in allItems)
        {
            int state = FlyGUI.init.myData.myItems[item.id];
            if (state == 1)
            {
                CreateCard(item, storageZone);
            }
            else if (state == 2)
            {
                DropZone slot = getSlotByType(item.mySlotType);
                slot.busy = true;
                slot.currentItem = CreateCard(item, slot).transform;
                if (item.mySlotType == Item_Controller.SlotType.SKIN)
                {
                    UpdateSkin(item.mySpriteMat, item.rare, 1);
                }
                else
                {
                    UpdateStats(item.dmg, item.armor, item.hp);
                }
            }
        }
    }

    /// <summary>
    /// The prefab is inactive, so myData is set before the clone's Draggable.OnEnable reads it.
    /// </summary>
    GameObject CreateCard(Item_Controller item, DropZone zone)
    {
        GameObject card = Instantiate(cardPrefab, zone.transform);
        card.name = item.itemName;
        card.GetComponent<Draggable>().myData = item;
        card.SetActive(true);
        cards.Add(card);
        return card;
    }

    DropZone getSlotByType(Item_Controller.SlotType type)
    {
        foreach (DropZone slot in equipSlots)
        {
            if (slot.myDropSlotType == type)
            {
                return slot;
            }
        }
        return null;
    }

    /// <summary>
    /// Adds to the current values; negative values take an item's stats off.
    /// </summary>
    public void UpdateStats(int dmg, int armor, int hp)
    {
        aerocraftDmg += dmg;
        aerocraftArmor += armor;
        aerocraftHp += hp;

        dmgTxt.text = Localization.getLocalizedString("skill_0") + ": " + aerocraftDmg;
        armorTxt.text = Localization.getLocalizedString("skill_1") + ": " + aerocraftArmor;
        hpTxt.text = Localization.getLocalizedString("skill_2") + ": " + aerocraftHp;
    }

    /// <summary>
    /// sign 1 shows the equipped skin's sprite; -1 (lifted off) puts the default back.
    /// </summary>
    public void UpdateSkin(Sprite sprite, int rare, int sign)
    {
        if (sign > 0)
        {
            aerocraftImg.sprite = sprite;
            Debug.Log("Skin shown, rare: " + rare);
        }
        else
        {
            setDefaltSprite();
        }
    }

    public void setDefaltSprite()
    {
        aerocraftImg.sprite = defaltSprite;
    }

    /// <summary>
    /// The aeroplane material of the item with this id, or null when no item has it.
    /// </summary>
    public Material getMatByID(int id)
    {
        foreach (Item_Controller item in allItems)
        {
            if (item.id == id)
            {
                return item.myAeroplaneMat;
            }
        }
        return null;
    }
}
