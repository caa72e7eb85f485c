using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton that keeps enemy health bars over their tanks, facing the camera, and starts or stops
/// their fire.
/// </summary>
public class WorldCanvas_Controller : MonoBehaviour {

    public static WorldCanvas_Controller init { get; private set; }

    [SerializeField] Camera gameCam;

    float delayTimer;

    List<Enemy> myTanksTransforms = new List<Enemy>();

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
        if (myTanksTransforms == null || myTanksTransforms.Count == 0)
            return;

        // Runs about once per second, and the reset drops any time past the second.
        delayTimer += Time.deltaTime;
        if(delayTimer > 1)
        {
            for (int i = 0; i < myTanksTransforms.Count; i++)
            {
                // Destroyed enemies stay listed and are skipped; only Reset empties the list.
                if(myTanksTransforms[i] != null)
                {
                    myTanksTransforms[i].myHp.transform.LookAt(camTransform.position);

                    float dist = Vector3.Distance(myTanksTransforms[i].transform.position, playerTr.position);
                    myTanksTransforms[i].myHp.distTxt.text = dist.ToString("0.0") + "m.";

                    Vector3 dirToEnemy = playerTr.position - myTanksTransforms[i].transform.position;
                    float angle = Vector3.Angle(dirToEnemy, myTanksTransforms[i].transform.forward);

                    // Enemies not in position, or destroyed, keep their last attack state.
                    if (myTanksTransforms[i].onPosition && !myTanksTransforms[i].destroyed)
                    {
                        // The player weapon must be within 5 degrees of the tank's forward and
                        // inside shootDistance.
                        if (angle < 5 && Vector3.Distance(myTanksTransforms[i].transform.position, playerTr.position) < myTanksTransforms[i].shootDistance)
                        {
                            myTanksTransforms[i].StartAttack();
                        }
                        else
                        {
                            myTanksTransforms[i].StopAttack();
                        }
                    }
                    
                }
            }
            delayTimer = 0;
        }

        // Bars follow position every frame, while facing and labels change only once per second.
        for (int i = 0; i < myTanksTransforms.Count; i++)
        {
            if (myTanksTransforms[i] != null)
            {
                myTanksTransforms[i].myHp.transform.position = myTanksTransforms[i].transform.position;
            }
        }
    }

    public void AddRepairIcon(GameObject _tank)
    {
        GameObject img = FastPoolManager.GetPool(504).FastInstantiate();
        img.transform.LookAt(camTransform.position);
        img.transform.SetParent(transform);
    }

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

    public HpGUI AddHpLine(Enemy _en)
    {
        // Update reaches the bar through the enemy's myHp, so the caller must store the returned
        // HpGUI there.
        myTanksTransforms.Add(_en);

        GameObject hpLine = FastPoolManager.GetPool(500).FastInstantiate();
        hpLine.transform.LookAt(camTransform.position);
        hpLine.transform.SetParent(this.transform);

        return hpLine.GetComponent<HpGUI>();
    }

    public void Reset()
    {
        myTanksTransforms.Clear();
    }
}
