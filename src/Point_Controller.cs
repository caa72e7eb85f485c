/*
 * Tweens this object once, over one second, along a fixed three-point Catmull-Rom path in world
 * space.
 */
using UnityEngine;
using DG.Tweening;
public class Point_Controller : MonoBehaviour
{
    public bool status;
    public bool perpendikula = false;
    // Use this for initialization
    void Start()
    {
        transform.DOPath(new Vector3[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 1, 0) }, 1f, PathType.CatmullRom);



    }
}
