/*
 * Moves the object toward a target at movSpeed units per second and eases its rotation toward the
 * target's every frame, following it.
 */
using UnityEngine;

public class FlyCamera_Follow : MonoBehaviour
{
    [SerializeField]    private Transform targetPos;
    [SerializeField]    private float rotSpeed;
    [SerializeField]    private float movSpeed;
    


    void Start ()
    {

    }
	
	void Update ()
    {
        transform.position = Vector3.MoveTowards(transform.position, targetPos.position, Time.deltaTime * movSpeed );
        transform.rotation = Quaternion.Lerp(transform.rotation, targetPos.rotation, Time.deltaTime * rotSpeed );
    }
}
