/*
 * Lets an item card be dragged between DropZone slots in a layout row, while an empty placeholder
 * keeps the spot where it will land. OnBeginDrag creates the placeholder and undoes the item's
 * effect if the card leaves an equip slot. It also lifts the card to the root and stops it
 * blocking raycasts, so zones under the pointer receive events. During the drag, DropZone handlers
 * set placeHolderParent and, on drop, parentToReturnTo. OnDrag makes the placeholder follow, and
 * OnEndDrag puts the card where the placeholder stands and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Draggable : MonoBehaviour , IBeginDragHandler , IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Where the card goes at drag end: its original parent until DropZone.OnDrop replaces it.
    /// </summary>
    [HideInInspector]
    public Transform parentToReturnTo = null;
    /// <summary>
    /// Row the placeholder should sit in, switched by DropZone pointer enter and exit.
    /// </summary>
    [HideInInspector]
    public Transform placeHolderParent = null;

    GameObject placeHolder = null;

    public Item_Controller myData;
    [SerializeField]
    Image iconImg;
    [SerializeField]
    Image icon;

    /// <summary>
    /// Tints the frame for rarity 0 to 4, then sets its alpha to 0.4. Any other rarity keeps the
    /// previous colour except for the alpha.
    /// </summary>
    void OnEnable()
    {
        icon.sprite = myData.icon;
        switch (myData.rare)
        {
            case 0:
                iconImg.color = Color.white;
                break;
            case 1:
                iconImg.color = new Color(0.211f, 0.8f, 0.450f);
                break;
            case 2:
                iconImg.color = new Color(0.223f, 0.568f, 0.737f);
                break;
            case 3:
                iconImg.color = new Color(1, 0.659f, 0.266f);
                break;
            case 4:
                iconImg.color = new Color(1, 0.4f, 0.266f);
                break;
        }
        Color temp = iconImg.color;
        temp.a = 0.4f;
        iconImg.color = temp;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        placeHolder = new GameObject();
        placeHolder.transform.SetParent(this.transform.parent);
        // The placeholder copies the card's preferred size and gets no flexible size, so the row
        // keeps the card's gap.
        LayoutElement le = placeHolder.AddComponent<LayoutElement>();
        le.preferredWidth = this.GetComponent<LayoutElement>().preferredWidth;
        le.preferredHeight = this.GetComponent<LayoutElement>().preferredHeight;
        le.flexibleWidth = 0;
        le.flexibleHeight = 0;

        if (transform.parent.GetComponent<DropZone>().mySlotType == DropZone.TypeSlot.equipSlot)
        {
            Debug.Log("busy = false");
            transform.parent.GetComponent<DropZone>().busy = false;
            if (myData != null)
            {
                if (myData.mySlotType == Item_Controller.SlotType.SKIN)
                {
                    Aerocraft_WindowController.init.UpdateSkin(myData.mySpriteMat, myData.rare, -1);
                    Aerocraft_WindowController.init.setDefaltSprite();
                    PlayerFly_Controller.init.SetDefalteMaterial();
                    Debug.Log("Switch To Standart Skin");
                }
                else
                {
                    Aerocraft_WindowController.init.UpdateStats(-myData.dmg, -myData.armor, -myData.hp);
                    Debug.Log("Decrease Stats");
                }
                // 1 marks the item as owned but unequipped; DropZone.OnDrop writes 2 when it is
                // equipped.
                FlyGUI.init.myData.myItems[myData.id] = 1;
            }
        }

        placeHolder.transform.SetSiblingIndex(transform.GetSiblingIndex());

        parentToReturnTo = this.transform.parent;
        placeHolderParent = parentToReturnTo;
        this.transform.SetParent(this.transform.root);

        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        this.transform.position = eventData.position;
        if(placeHolder.transform.parent != placeHolderParent)
        {
            placeHolder.transform.SetParent(placeHolderParent);
        }

        // Puts the placeholder before the first child to the right of the pointer, or last if
        // there is none. The placeholder is itself a child, so an index past it drops by one:
        // placeholder at 0 and pointer left of child 2 gives 1.
        int newSiblingIndex = placeHolderParent.childCount;

        for (int i = 0; i< placeHolderParent.childCount; i++)
        {
            if(this.transform.position.x < placeHolderParent.GetChild(i).position.x)
            {
                newSiblingIndex = i;
                if(placeHolder.transform.GetSiblingIndex() < newSiblingIndex)
                {
                    newSiblingIndex--;
                }
                break;
            }
            
        }
        placeHolder.transform.SetSiblingIndex(newSiblingIndex);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        transform.SetParent(parentToReturnTo);
        // A card lifted from an equip slot and dropped on no slot that took it goes back there
        // equipped again.
        DropZone zone = parentToReturnTo.GetComponent<DropZone>();
        if (zone.mySlotType == DropZone.TypeSlot.equipSlot && !zone.busy)
            zone.OnDrop(eventData);
        // The card takes the placeholder's index before the placeholder is destroyed, so it fills
        // the gap.
        this.transform.SetSiblingIndex(placeHolder.transform.GetSiblingIndex());
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        Destroy(placeHolder);
    }

    public void ReturnToStart()
    {

    }
}
