/*
 * Drives one pooled enemy aircraft. InitEnemy sets its path point and target. Update flies it to
 * that point, parents it there so the point's DOTween path carries it, and keeps it turned toward
 * the player. OnEnable restores the pose, health, modules and propeller visuals saved in Awake, so
 * a reused instance undoes earlier breaks. Damage arrives through GetDmg, and the break methods
 * play death animations and return the object to its pool through HideModel. The destroyed flag
 * stops movement, propeller spin and attack loops, which fire pooled Enemy_Shell objects every
 * shootDelay.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Enemy : FlyUnit
{
    public int                  id;
    public bool                 rare;
    public bool                 attack;
    /// <summary>
    /// Handle of the running attack loop, kept so it can be stopped at once.
    /// </summary>
    Coroutine                   attackLoop;

    public float                rotSpeed = 250.0f;
    public float                damping = 10.0f;

    public ParticleSystem       gunFX;   
    public HpGUI                myHp;    
    public Animation            myAnim;
    public GameObject           mark;

    public GameObject[]         wingsParts;
    public Transform[]          wintModels;
    public Transform[]          wintSprites;
    public GameObject[]         engineSmokes;
    
    public Transform            point;
    public Transform            player;
    public Transform            shootPoint;

    /// <summary>
    /// Wing part local poses captured in Awake and restored on each OnEnable.
    /// </summary>
    private Vector3[]           wingsPos;
    private Quaternion[]        wingsRot;

    public bool onPosition;
    public bool lookTOPath = false;
    public float desiredRot;

    void Awake()
    {
        // Save wings position
        wingsPos = new Vector3[wingsParts.Length];
        wingsRot = new Quaternion[wingsParts.Length];

        for (int i = 0; i < wingsPos.Length; i++)
        {
            wingsPos[i] = wingsParts[i].transform.localPosition;
            wingsRot[i] = wingsParts[i].transform.localRotation;
        }
    }

    public virtual void OnEnable()
    {
        onPosition = false;

        destroyed = false;
        hp = maxHP;

        if (myHp != null)
        {
            myHp.ChangeHP(1f);
            myHp.Attack(false);
        }

        Enemy_Module[] modules = transform.GetComponentsInChildren<Enemy_Module>();
        foreach (Enemy_Module module in modules) 
        {
            module.Enable();
        }

        // Undo wing breaks: restore poses and remove the Rigidbody that BreakLeftWing or
        // BreakRightWing added.
        for (int i = 0; i < wingsPos.Length; i++)
        {
            wingsParts[i].transform.localPosition = wingsPos[i];
            wingsParts[i].transform.localRotation = wingsRot[i];
        }

        foreach (GameObject m in wingsParts)
        {
            if (m.GetComponent<Rigidbody>())
            {
                m.GetComponent<Rigidbody>().velocity = Vector3.zero;
                Destroy(m.GetComponent<Rigidbody>());
            }
        }

        foreach (Transform m in wintSprites)
        {
            m.gameObject.SetActive(true);
        }

        // Spinning propeller sprites show while flying; the models stay hidden at zero scale until
        // BreakWintAnim shows them.
        foreach (Transform m in wintModels)
        {
            m.localScale = Vector3.zero;
        }
        
        foreach (GameObject m in engineSmokes)
        {
            m.SetActive(false);
        }

        mark.SetActive(true);

        // Coroutines end when the object is disabled, so each enable restarts the spin.
        StartCoroutine(WintAnim());
    }
    
    public virtual void InitEnemy(Transform _tr)
    {
        destroyed = false;
        attack    = false;

        onPosition  = false;
        // About a 5% chance of a rare enemy, which counts toward killedAces when destroyed.
        rare        = UnityEngine.Random.Range(0f, 1f) > .95f;

        point       = _tr;

        myAnim.Play("Idle");
        player      = PlayerFly_Controller.init.GetWeapon;
    }

    void Update()
    {
        if (destroyed)           return;
        if (point == null)       return;

        if(!lookTOPath)
        {
            if (!onPosition)
            {
                // Within 1 unit the enemy attaches to the point and rides its path at a path speed
                // of speed/2. Until then it moves toward the point at speed units per second.
                if (Vector3.Distance(transform.position, point.position) < 1f)
                {
                    transform.SetParent(point);
                    point.GetComponent<DOTweenPath>().tween.timeScale = speed/2;
                    onPosition = true;
                }

                transform.position = Vector3.MoveTowards(transform.position, point.position, Time.deltaTime * speed);
            }

            Quaternion rot = Quaternion.LookRotation(player.position - transform.position);
            // Slerp clamps t to 1. At 250 × 0.016 ≈ 4 per frame, the enemy turns to face the
            // player at once at common frame rates.
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, rotSpeed * Time.deltaTime);
        }
    }

    // damage and "zero hp"
    public override bool GetDmg(float _amount)
    {
        if (destroyed)
            return false;

        // Armor is subtracted and the result kept in 1–200, so 30 damage against 40 armor still
        // deals 1.
        _amount -= armor;
        _amount = Mathf.Clamp(_amount, 1, 200);

        Debug.Log("Hit Enemy: " + _amount);

        if (myHp.gameObject.activeSelf)
        {
            // Predicts the bar from the hp held before base.GetDmg subtracts this hit.
            myHp.ChangeHP((hp - _amount) / maxHP);
        }

        return base.GetDmg(_amount);
    }

    // aircraft can't fly
    public override void DestroyAirCraft()
    {
        if(rare)
            PlayerFly_Controller.init.killedAces += 1;

        attack   = false;

        Enemy_Module[] modules = transform.GetComponentsInChildren<Enemy_Module>();
        foreach (Enemy_Module module in modules)  
        {
            module.Disable();
        }

        FPUniversalDespawner[] fixers = transform.GetComponentsInChildren<FPUniversalDespawner>();
        foreach (FPUniversalDespawner f in fixers)
        {
            f.OnFastDestroy();
        }

        // On a perpendikula point the enemy stays parented and moves with the path for 5 seconds
        // before the point is freed. Otherwise the point is freed and the enemy detached now.
        if (point.GetComponent<Point_Controller>().perpendikula)
            Invoke("LateOnParent", 5f);
        else
        {
            point.GetComponent<Point_Controller>().status = false;
            LateOnParent();
        }

        mark.SetActive(false);
        base.DestroyAirCraft();
    }

    void LateOnParent()
    {
        point.GetComponent<Point_Controller>().status = false;
        transform.parent = null;
        
    }

    public virtual void DoDot(GameObject _fire, Collider _col)
    {
        StartCoroutine(DotAnimation(_fire, _col));
    }

    /// <summary>
    /// Burn damage: the fire's collider is off while it ticks. Each tick deals maxHP/20 (before
    /// armor) every 0.4 s, then the fire returns to pool 301.
    /// </summary>
    IEnumerator DotAnimation(GameObject _fire, Collider _col)
    {
        _col.enabled = false;

        for (int i = 0; i < UnityEngine.Random.Range(5, 15); i++)
        {
            GetDmg(maxHP / 20f);

            FlyGUI.init.Hit(_fire.transform.position + Vector3.up, (maxHP / 20f), false);

            yield return new WaitForSeconds(0.4f);
        }

        _col.enabled = true;

        FastPoolManager.GetPool(301).FastDestroy(_fire);
    }

    // animate rotation wings of Enemy

    IEnumerator WintAnim()
    {
        // Turns each sprite 2 degrees every 0.05 s, about 40 degrees per second, until destroyed.
        while (!destroyed)
        {
            foreach (Transform m in wintSprites)
            {
                m.Rotate(Vector3.forward * 2f, Space.Self);
            }

            yield return new WaitForSeconds(0.05F);
        }
    }

    /// <summary>
    /// Setting destroyed stops Update, the propeller spin and any attack loop on its next pass.
    /// </summary>
    public virtual void BreakEngine()
    {
        destroyed = true;

        foreach (GameObject m in engineSmokes)
        {
            m.SetActive(true);
        }

        StartCoroutine(BreakWintAnim());

        myAnim.Play("Death_Engine");
        StartCoroutine(HideModel(myAnim.GetClip("Death_Engine").length));
    }

    public virtual void StartStopAttack(bool value)
    {
        if (value)
        {
            if (!attack)
            {
                attack = true;
                attackLoop = StartCoroutine(AttackAnimationTesting());
            }
        }
        else 
        {
            attack = false;
            if (attackLoop != null) StopCoroutine(attackLoop);
        }
    }

    IEnumerator AttackAnimationTesting()
    {
        while (attack)
        {
            if (destroyed)
            {
                attack = false;
                yield break;
            }

            Shoot(gunFX);
            yield return new WaitForSeconds(shootDelay);
        }
    }

    IEnumerator BreakWintAnim()
    {
        foreach(Transform m in wintSprites)
        {
            m.gameObject.SetActive(false);
        }

        foreach (Transform m in wintModels)
        {
            m.localScale = Vector3.one;
        }

        // Spins the revealed models hard, slowing from 10 to 0 degrees per frame over about one
        // second. A short reverse turn of about 0.2 s follows.
        for (float r = 10; r > 0; r -= Time.deltaTime * 10)
        {
            foreach (Transform m in wintModels)
            {
                m.Rotate(Vector3.down * r, Space.Self);
            }

            yield return null;
        }

        for (float r = 0; r < 1; r += Time.deltaTime * 5)
        {
            foreach (Transform m in wintModels)
            {
                m.Rotate(Vector3.up * r, Space.Self);
            }

            yield return null;
        }
    }

    // hide model
    public virtual void BreakLeftWing()
    {
        wingsParts[0].AddComponent<Rigidbody>().AddRelativeTorque( (Vector3.left + Vector3.down),     ForceMode.Impulse);
        wingsParts[1].AddComponent<Rigidbody>().AddRelativeTorque( (Vector3.left * 2 + Vector3.down * 2), ForceMode.Impulse);

        myAnim.Play("Death_LeftWing");
        StartCoroutine(HideModel(myAnim.GetClip("Death_LeftWing").length));
    }

    // hide model
    public virtual void BreakRightWing()
    {
        wingsParts[2].AddComponent<Rigidbody>().AddRelativeTorque((Vector3.right + Vector3.down), ForceMode.Impulse);
        wingsParts[3].AddComponent<Rigidbody>().AddRelativeTorque((Vector3.right * 2 + Vector3.down * 2), ForceMode.Impulse);

        myAnim.Play("Death_RightWing");
        StartCoroutine(HideModel(myAnim.GetClip("Death_RightWing").length));
    }

    /// <summary>
    /// Returns this object to the pool whose id equals this enemy's id after _value seconds;
    /// OnEnable resets it on reuse.
    /// </summary>
    IEnumerator HideModel(float _value)
    {
        yield return new WaitForSeconds(_value);
        FastPoolManager.GetPool(id).FastDestroy(gameObject);
    }

    // atack animations
    IEnumerator AttackAnimation()
    {
        // Works like AttackAnimationTesting but also stops when the player controller is gone;
        // StartAttack uses it.
        while (attack)
        {
            if (destroyed)
            {
                attack = false;
                yield break;
            }

            if(PlayerFly_Controller.init == null)
            {
                yield break;
            }

            Shoot(gunFX);
            yield return new WaitForSeconds(shootDelay);
        }
    }

    // create a projectile that leaves a trail
    private void Shoot(ParticleSystem fx)
    {
        // Shells come from pool 201 and take the shoot point's pose; InstantiateShell then
        // resolves the hit.
        GameObject sh = FastPoolManager.GetPool(201).FastInstantiate();
        sh.transform.position = shootPoint.position;
        sh.transform.rotation = shootPoint.rotation;
        sh.GetComponent<Enemy_Shell>().InstantiateShell(dmg);

        fx.Play();
    }

    /// <summary>
    /// Unlike StartStopAttack, this also switches the HP bar's attack display; the attack flag
    /// prevents a second loop.
    /// </summary>
    public virtual void StartAttack()
    {
        if (!attack)
        {
            attack = true;
            myHp.Attack(true);
            attackLoop = StartCoroutine(AttackAnimation());
        }
    }

    public virtual void StopAttack()
    {
        myHp.Attack(false);
        attack = false;
        // The loop ends now, not after its shot delay, so a quick StartAttack keeps one loop.
        if (attackLoop != null) StopCoroutine(attackLoop);
    }

    public void EnemyWin()
    {
        onPosition = false;

        if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
        {
            myAnim.Play("GoOutLeft");
        }
        else
        {
            myAnim.Play("GoOutRight");
        }

        // The HP bar goes back to pool 500 and is nulled; OnEnable checks for null before using
        // it.
        FastPoolManager.GetPool(500).FastDestroy(myHp);
        myHp = null;

        // Allows a fixed 5 s for the exit animation before pooling.
        StartCoroutine(HideModel(5f));
    }
}
