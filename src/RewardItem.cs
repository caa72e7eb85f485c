using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One daily-reward slot: collected, today's claimable one, or locked.
/// </summary>
[RequireComponent(typeof(Animation))]
public class RewardItem : MonoBehaviour
{
    [SerializeField] private GameObject checkmark;
    [SerializeField] private GameObject lockObj;
    [SerializeField] private Button myBtn;

    public void Getted()
    {
        checkmark.SetActive(true);
        lockObj.SetActive(false);
        myBtn.interactable = false;
    }

    public void ActivateItem()
    {
        checkmark.SetActive(false);
        lockObj.SetActive(false);
        myBtn.interactable = true;
        GetComponent<Animation>().Play("GUI_Item_SuccesfulBuy");
    }

    public void DeactivateItem()
    {
        checkmark.SetActive(false);
        lockObj.SetActive(true);
        myBtn.interactable = false;
    }
}
