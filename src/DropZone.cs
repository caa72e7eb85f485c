/*
 * Marks a UI slot that item cards can be dropped on, either a plain slot or an equip slot for one
 * item slot type. Pointer enter and exit decide whether a dragged card's placeholder moves into
 * this slot. OnDrop records this slot as the card's new parent, which Draggable.OnEndDrag then
 * applies. Dropping on a free equip slot also applies the item's skin or stats and marks the slot
 * busy until Draggable.OnBeginDrag lifts the card off.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;

public class DropZone : MonoBehaviour , IDropHandler,
    IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Set only on equip slots; a busy slot ignores enters and drops.
    /// </summary>
    public bool busy = false;
    public Transform currentItem;

    public enum TypeSlot
    {
        slot,
        equipSlot
    }
    public TypeSlot mySlotType;

    /// <summary>
    /// Accepted item slot type; enter checks it for every zone, drop only for equip slots.
    /// </summary>
    public Item_Controller.SlotType myDropSlotType;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (busy)
        {
            Debug.Log("This Slot already taked");
            return;
        }

        if(eventData.pointerDrag == null)
        {
            return;
        }

        Draggable dragged = eventData.pointerDrag.GetComponent<Draggable>();
        Item_Controller dropData = dragged != null ? dragged.myData : null;
        if (dropData != null && dropData.mySlotType != myDropSlotType)
        {
            Debug.Log("My Slots now equil");
            return;
        }

        if (dragged != null)
        {
            dragged.placeHolderParent = this.transform;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null)
            return;

        Draggable d = eventData.pointerDrag.GetComponent<Draggable>();
        // Sends the placeholder back to the card's origin if it was in this slot or this slot is
        // taken.
        if (d != null && (d.placeHolderParent == this.transform || busy))
        {
                d.placeHolderParent = d.parentToReturnTo;  
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        

        if (busy)
        {
            Debug.Log("This Slot already taked");
            return;
        }

        if (mySlotType == TypeSlot.equipSlot)
        {

            Item_Controller dropData = eventData.pointerDrag.GetComponent<Draggable>().myData;
            if (dropData != null)
            {
                if (dropData.mySlotType != myDropSlotType)
                {
                    Debug.Log("My Slots now equil");
                    return;
                }

                if (dropData.mySlotType == Item_Controller.SlotType.SKIN)
                {
                    Aerocraft_WindowController.init.UpdateSkin(dropData.mySpriteMat, dropData.rare, 1);
                    PlayerFly_Controller.init.SwitchSkin(dropData.myAeroplaneMat);
                    Debug.Log("UpdateSkin");
                }
                else
                {
                    Aerocraft_WindowController.init.UpdateStats(dropData.dmg, dropData.armor, dropData.hp);
                    Debug.Log("UpdateStats");
                }

                FlyGUI.init.myData.myItems[dropData.id] = 2;
            }


            busy = true;
        }
            Debug.Log(eventData.pointerDrag.name + " dropped on " + gameObject.name);
            
        Draggable d = eventData.pointerDrag.GetComponent<Draggable>();
        if (d != null)
        {
                currentItem = d.transform;


            // Draggable.OnEndDrag reads this to move the card here.
            d.parentToReturnTo = this.transform;
        }


    }

    public void LoadItemStats(int _d, int _a, int _h)
    {


    }

}
