/*
 * Shows a damage number by playing the animation with the value rounded to a whole number, red for
 * critical hits.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dmg_Controller : MonoBehaviour
{
    [SerializeField]
    Text myText;
    [SerializeField]
    Animation myAnim;

    public void ActivateDmg(float _dmg, bool _crit)
    {
        myAnim.Play();
        myText.text = _dmg.ToString("0");
        if(_crit)
            myText.color = Color.red;
        else
            myText.color = Color.white;
    }
}
