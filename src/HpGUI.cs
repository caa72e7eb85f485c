/*
 * Health bar widget: the fill shows the given 0 to 1 fraction, the frame turns red while attacked,
 * and at zero the widget returns to pool 500.
 */
using UnityEngine;
using UnityEngine.UI;

public class HpGUI : MonoBehaviour {

    [SerializeField] Image hpImg;
    [SerializeField] Image ramkaImg;
    [SerializeField] Image myHPMoved;
    public Text distTxt;

    public void Attack(bool _value) {
        if (_value) {
            ramkaImg.color = Color.red;
        } else {
            ramkaImg.color = Color.white;
        }
    }

    public void ChangeHP (float _amount) {
        hpImg.fillAmount = _amount;
        if (_amount <= 0) {
            FastPoolManager.GetPool(500).FastDestroy(gameObject);
        }
    }

    /// <summary>
    /// Reset on both enable and disable so a pooled bar reappears full.
    /// </summary>
    private void OnEnable() {
        hpImg.fillAmount = 1;
    }

    private void OnDisable() {
        hpImg.fillAmount = 1;
    }
}
