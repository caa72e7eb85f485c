/*
 * Holds one map entry's image, texts, toggle and lock overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class Map_Gui : MonoBehaviour {

    public Image myImg;
    public Text myText, myLockText;
    public Toggle myBtn;
    public GameObject lockObj;

}
