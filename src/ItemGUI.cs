/*
 * Sets a count label and plays the Item_Scale animation on it.
 */
using UnityEngine;
using UnityEngine.UI;


public class ItemGUI : MonoBehaviour {

    [SerializeField] Text count;
    [SerializeField] Animation myAnim;

    public void PushInfo(string _count) {
        count.text = _count;
        myAnim.Play("Item_Scale");
    }

}
