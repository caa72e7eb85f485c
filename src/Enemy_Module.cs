/*
 * Forwards damage from its collider to the owning Enemy, which switches every module's collider on
 * when enabled and off when destroyed.
 */
using UnityEngine;

public class Enemy_Module : MonoBehaviour
{
    [SerializeField]    private Enemy       myBase;
    [SerializeField]    private Collider    myCol;

    public bool GetDmg(float _amount)
    {
        return myBase.GetDmg(_amount);
    }

    public void Disable()
    {
        myCol.enabled = false;
    }

    public void Enable()
    {
        myCol.enabled = true;
    }
}
