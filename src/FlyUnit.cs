/*
 * Tracks an aircraft's hit points; a hit that leaves hp at or below zero flags it destroyed and
 * reports its maxHP to the player controller's kill count.
 */
using UnityEngine;

public class FlyUnit : MonoBehaviour {

    public float hp, maxHP;
    public float speed;
    public float dmg;
    public float armor;
    public float shootDelay;
    public float shootDistance;
    public float reloadSpeed;
    public bool destroyed;

    /// <summary>
    /// E.g. hp 10 and _amount 12 leave hp at -2, so it returns true.
    /// </summary>
    public virtual bool GetDmg(float _amount) {
        hp -= _amount;
        if (hp <= 0) {
            DestroyAirCraft();
            return true;
        } else {
            return false;
        }
    }

    public virtual void DestroyAirCraft() {
        destroyed = true;
        PlayerFly_Controller.init.AddKilledEnemy(maxHP);
        Debug.Log("Destroy: " + this.gameObject.name);
    }

}
