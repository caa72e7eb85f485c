/*
 * Keeps an HP bar, taken from pool 500, over each enemy that registers through AddHpLine, and
 * decides whether that enemy attacks. Update moves every bar onto its enemy each frame. About once
 * per second it also turns the bars toward the camera, writes the distance to the player's weapon,
 * and starts or stops each enemy's fire. Awake sets the static instance and camera. Start reads
 * the player weapon, so PlayerFly_Controller.init must already be assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton that keeps enemy health bars over their planes, facing the camera, and starts or stops
/// their fire.
/// </summary>
public class WorldCanvas_Controller : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so a later instance replaces an earlier one.
    /// </summary>
    public static WorldCanvas_Controller init { get; private set; }

    [SerializeField] Camera gameCam;

    float delayTimer;

    List<Enemy> myEnemies = new List<Enemy>();

    Transform camTransform;
    Transform playerTr;

    void Awake()
    {
        init = this;
        camTransform = gameCam.transform;
    }

    void Start()
    {
        playerTr = PlayerFly_Controller.init.GetWeapon;
    }

    void Update()
    {
        if (myEnemies == null || myEnemies.Count == 0)
            return;

        // Throttles facing, distance text and attack checks. Because the test is strictly greater
        // than 1, at 60 fps this runs on about the 61st frame, then the timer returns to 0.
        delayTimer += Time.deltaTime;
        if(delayTimer > 1)
        {
            for (int i = 0; i < myEnemies.Count; i++)
            {
                // Destroyed enemies stay in the list and are skipped here.
                if(myEnemies[i] != null)
                {
                    myEnemies[i].myHp.transform.LookAt(camTransform.position);

                    float dist = Vector3.Distance(myEnemies[i].transform.position, playerTr.position);
                    myEnemies[i].myHp.distTxt.text = dist.ToString("0.0") + "m.";

                    Vector3 dirToEnemy = playerTr.position - myEnemies[i].transform.position;
                    // Zero degrees means the enemy's forward points straight at the weapon.
                    float angle = Vector3.Angle(dirToEnemy, myEnemies[i].transform.forward);

                    // Enemies not yet on position, or already destroyed, keep their current attack
                    // state.
                    if (myEnemies[i].onPosition && !myEnemies[i].destroyed)
                    {
                        // The player weapon must be within 5 degrees of the enemy's forward and
                        // inside shootDistance.
                        if (angle < 5 && Vector3.Distance(myEnemies[i].transform.position, playerTr.position) < myEnemies[i].shootDistance)
                        {
                            myEnemies[i].StartAttack();
                        }
                        else
                        {
                            myEnemies[i].StopAttack();
                        }
                    }
                    
                }
            }
            delayTimer = 0;
        }

        // Runs every frame so bars do not lag behind moving enemies between the one-second passes.
        for (int i = 0; i < myEnemies.Count; i++)
        {
            if (myEnemies[i] != null)
            {
                myEnemies[i].myHp.transform.position = myEnemies[i].transform.position;
            }
        }
    }

    public void AddRepairIcon(GameObject _enemy)
    {
        GameObject img = FastPoolManager.GetPool(504).FastInstantiate();
        img.transform.LookAt(camTransform.position);
        img.transform.SetParent(transform);
    }

    /// <summary>
    /// Counts 10 seconds down in 0.1-second steps, so the fill falls from 1 toward 0 (0.5 after 5
    /// seconds). The icon follows _tr and faces the camera, and is then returned to pool 504.
    /// </summary>
    IEnumerator RepairIconTimer(Transform _tr, Image _img)
    {
        float delay = 10;
        while (delay > 0)
        {
            _img.fillAmount = delay / 10;

            _img.transform.position = _tr.position;
            _img.transform.LookAt(camTransform.position);

            yield return new WaitForSeconds(0.1f);
            delay -= 0.1f;
        }

        FastPoolManager.GetPool(504).FastDestroy(_img.gameObject);
    }

    /// <summary>
    /// Update reads the enemy's myHp, so the returned HpGUI must be stored there.
    /// </summary>
    public HpGUI AddHpLine(Enemy _en)
    {
        myEnemies.Add(_en);

        GameObject hpLine = FastPoolManager.GetPool(500).FastInstantiate();
        hpLine.transform.LookAt(camTransform.position);
        hpLine.transform.SetParent(this.transform);

        return hpLine.GetComponent<HpGUI>();
    }

    public void Reset()
    {
        myEnemies.Clear();
    }
}
