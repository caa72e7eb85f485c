using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Info dialog with a title, a text and up to buttons.Length buttons. Each button runs its action
/// and then closes the dialog.
/// </summary>
public class Window_Controller : MonoBehaviour
{
    [SerializeField] private Text titleTxt;
    [SerializeField] private Text infoTxt;
    [SerializeField] private Button[] buttons;

    /// <summary>
    /// Button i gets labels[i] on its child Text and actions[i]; buttons without a label are
    /// hidden. Listeners from an earlier call are cleared first.
    /// </summary>
    public void LoadInfo(string title, string text, string[] labels, UnityAction[] actions)
    {
        titleTxt.text = title;
        infoTxt.text = text;

        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].onClick.RemoveAllListeners();

            if (i >= labels.Length)
            {
                buttons[i].gameObject.SetActive(false);
                continue;
            }

            // Activated first, so the child Text is found.
            buttons[i].gameObject.SetActive(true);
            buttons[i].GetComponentInChildren<Text>().text = labels[i];

            buttons[i].onClick.AddListener(actions[i]);
            buttons[i].onClick.AddListener(Close);
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
