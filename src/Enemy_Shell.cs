/*
 * Resolves an enemy shot by raycast rather than by flight. InstantiateShell casts 100 units along
 * the shell's back direction. On a Player or Player_Top hit it schedules ShowExplosion after
 * distance/100 seconds, which places an effect from pool 300 or 302, plays the sound and damages
 * the player. DestroyBullet returns the shell to pool 201, either after 3 seconds or at once after
 * the explosion.
 */
using System.Collections;
using UnityEngine;

public class Enemy_Shell : MonoBehaviour
{
    private float                dmg;
    private bool                 activeShell;
    private TrailRenderer        myTR;
    [SerializeField]
    private AudioClip            myAudio;

    void Awake()
    {
        myTR = GetComponent<TrailRenderer>();
    }

    public void InstantiateShell(float _d)
    {
        dmg = _d;
        activeShell = true;

        myTR.Clear();
        StartCoroutine(DestroyBullet(false));

        Vector3 origPos = transform.position;

        Debug.DrawRay(transform.position, -transform.forward * 100, Color.red, 0.5f);

        // A hit 50 units away waits 0.5 s; tags other than the two listed leave n at 0 and show
        // nothing.
        if (Physics.Raycast(transform.position, -transform.forward, out RaycastHit hit, 100f))
        {
            int n = 0;

            switch (hit.collider.tag)
            {
                case "Player":      n = 300;        break;
                case "Player_Top":  n = 302;        break;
            }

            float dist = Vector3.Distance(origPos, hit.point) / 100;

            if (n > 0)
            {
                StartCoroutine(ShowExplosion(hit, n, dmg, dist));
            }
        }
    }

    IEnumerator DestroyBullet(bool instant)
    {
        if (!instant)
        {
            yield return new WaitForSeconds(3f);
        }

        activeShell = false;

        myTR.Clear();
        // Also cancels the other pending coroutine, so the 3-second timeout cannot despawn the
        // shell again.
        StopAllCoroutines();

        FastPoolManager.GetPool(201).FastDestroy(gameObject);
    }

    IEnumerator ShowExplosion(RaycastHit pos, int n, float _dmg, float _delay)
    {
        yield return new WaitForSeconds(_delay);

        GameObject exp = FastPoolManager.GetPool(n).FastInstantiate();
        
        exp.transform.SetParent(pos.collider.transform);

        AudioSource.PlayClipAtPoint(myAudio, pos.point);
        PlayerFly_Controller.init.GetDmg(dmg);

        // Both branches leave the effect 0.01 units outside the surface; the 302 effect faces into
        // it.
        if (n == 300)
        {
            exp.transform.rotation = Quaternion.LookRotation(pos.normal);
            exp.transform.position = pos.point + exp.transform.forward * .01f;
        }
        else
        {
            exp.transform.rotation = Quaternion.LookRotation(-pos.normal);
            exp.transform.position = pos.point + exp.transform.forward * -.01f;
        }
        
        StartCoroutine(DestroyBullet(true));
    }
}
