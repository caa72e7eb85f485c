/*
 * Pooled projectile. InstantiateShell sets damage, rolls a crit, launches the shell and schedules
 * its return to pool 200 after three seconds. The first collision deals damage according to the
 * hit object's tag and returns the shell at once. When an enemy part's GetDmg reports true, the
 * player's hit counters rise and the parent Enemy loses that part; a hit on the player damages its
 * controller and spawns an explosion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GunShell : MonoBehaviour {

    [SerializeField] Rigidbody myRB;
    float dmg;
    bool activeShell;
    bool used;
    bool crit;
    TrailRenderer myTR;
    [SerializeField] AudioClip myAudio;

    PlayerFly_Controller myPlayer;

    void Awake() {
        myTR = GetComponent<TrailRenderer>();
    }

    /// <summary>
    /// _crit is a percent chance: with 25, Random.Range(0, 100) gives 0 to 99, values 0 to 24 pass,
    /// and damage doubles, e.g. 10 to 20.
    /// </summary>
    public void InstantiateShell(float _d, Vector3 _direction, int _crit) {

        // Looked up once and kept while the shell is reused from the pool.
        if (myPlayer == null) {
            myPlayer = PlayerFly_Controller.init;
        }
        dmg = _d;
        crit = false;
        if (_crit > Random.Range(0, 100)) {
            dmg *= 2;
            crit = true;
        }
        myRB.velocity = _direction;
        activeShell = true;
        used = false;
        // Clearing the trail stops a reused shell from drawing a line from where it was last used.
        myTR.Clear();
        StartCoroutine(DestroyBullet(false));
    }

    private void OnCollisionEnter(Collision collision) {
        // Stops a second contact from dealing damage again before the pool reclaims the shell.
        if (used) {
            return;
        }
        switch (collision.gameObject.tag) {
            case "Aero_Body": //if hit aero body
                if (collision.gameObject.GetComponent<Enemy_Module>().GetDmg(dmg)) {
                    myPlayer.AddHitEnemy();
                    collision.gameObject.GetComponentInParent<Enemy>().BreakEngine();
                }
                break;
            case "Aero_Cabine": //if hit aero cabine
                // This doubling stacks on an earlier crit roll, so a crit cabin hit deals four
                // times the base damage.
                dmg *= 2;
                crit = true;
                if (collision.gameObject.GetComponent<Enemy_Module>().GetDmg(dmg)) {
                    myPlayer.AddHitEnemy();
                }
                break;
            case "Aero_LWing":
                if (collision.gameObject.GetComponent<Enemy_Module>().GetDmg(dmg)) {
                    myPlayer.AddHitEnemy();
                    myPlayer.AddKillByWing();
                    Enemy enemy = collision.gameObject.GetComponentInParent<Enemy>();
                    enemy.BreakLeftWing();
                }
                break;
            case "Aero_RWing":
                if (collision.gameObject.GetComponent<Enemy_Module>().GetDmg(dmg)) {
                    myPlayer.AddHitEnemy();
                    myPlayer.AddKillByWing();
                    Enemy enemy = collision.gameObject.GetComponentInParent<Enemy>();
                    enemy.BreakRightWing();
                }
                break;
            case "Aero_Engine":
                if (collision.gameObject.GetComponent<Enemy_Module>().GetDmg(dmg)) {
                    myPlayer.AddHitEnemy();
                    myPlayer.AddKillByEngine();
                    collision.gameObject.GetComponentInParent<Enemy>().BreakEngine();
                }
                break;
            case "Player":
                collision.gameObject.transform.parent.GetComponent<PlayerFly_Controller>().GetDmg(dmg);
                ShowExplosion(collision.contacts[0].point, Quaternion.LookRotation(collision.contacts[0].normal), 300, dmg);
                break;
        }
        // Runs for every collision, including tags that match no case, so each contact shows a
        // damage number.
        FlyGUI.init.Hit(collision.contacts[0].point + Vector3.up, dmg, crit);
        used = true;
        StartCoroutine(DestroyBullet(true));
    }

    void ShowExplosion(RaycastHit pos, int n, float _dmg) {
        var obj = FastPoolManager.GetPool(n).FastInstantiate();
        obj.transform.SetParent(pos.collider.transform);
        obj.transform.rotation = Quaternion.LookRotation(pos.normal);
        obj.transform.position = pos.point + obj.transform.forward * 0.01f;
    }

    IEnumerator DestroyBullet(bool instant) {
        if (!instant) {
            yield return new WaitForSeconds(3);
        }
        activeShell = false;
        myTR.Clear();
        // Cancels the pending three-second timer of a shell that hit early, so the shell is not
        // sent to the pool twice.
        StopAllCoroutines();
        FastPoolManager.GetPool(200).FastDestroy(this.gameObject);
    }

    void ShowExplosion(Vector3 pos, Quaternion ang, int n, float _dmg) {
        var obj = FastPoolManager.GetPool(n).FastInstantiate();
        obj.transform.rotation = ang;
        obj.transform.position = pos + obj.transform.forward * 0.01f;
        // Parented to the player, so the explosion moves along with the player's aircraft.
        obj.transform.SetParent(PlayerFly_Controller.init.transform);
        AudioSource.PlayClipAtPoint(myAudio, pos, 100);
    }

}
