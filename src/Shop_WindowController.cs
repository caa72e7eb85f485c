using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop window header: the player's gold and money.
/// </summary>
public class Shop_WindowController : MonoBehaviour
{
    public static Shop_WindowController init;

    [SerializeField] private Text goldCountTxt;
    [SerializeField] private Text moneyCountTxt;

    private void Awake()
    {
        init = this;
    }

    private void OnEnable()
    {
        UpdateData();
    }

    /// <summary>
    /// Shows the current gold and money.
    /// </summary>
    public void UpdateData()
    {
        goldCountTxt.text = "x" + FlyGUI.init.myData.gold.ToString("0");
        moneyCountTxt.text = "x" + FlyGUI.init.myData.money.ToString("0");
    }
}
