/*
 * Drives an enemy aircraft that flies to its assigned point, parents itself there, and keeps
 * turning to face the player while its wintModels spin. Damage updates the health bar before the
 * shared Enemy logic applies it. BreakEngine sets the shared destroyed flag, which stops Update,
 * GetDmg and the attack and spin loops. It then plays the death clip and returns the object to its
 * pool once the clip ends.
 */
using System.Collections;
using UnityEngine;

public class Bomber : Enemy
{
    public override void OnEnable()
    {
        base.OnEnable();
    }

    public override void InitEnemy(Transform _tr)
    {
        base.InitEnemy(_tr);
    }

    private void Update()
    {
        if (destroyed)
            return;

        // The spin is a fixed 7 degrees per frame about each model's local forward axis, so its
        // speed follows the frame rate.
        foreach (var item in wintModels)
            item.Rotate(Vector3.forward * 7, Space.Self);

        if (point == null)
            return;

        if (!onPosition)
        {
            // Within 1 unit the aircraft is parented to the point so it follows the point from
            // then on, and onPosition stops this approach from running again.
            if (Vector3.Distance(transform.position, point.position) < 1)
            {
                transform.SetParent(point);
                onPosition = true;
            }
            transform.position = Vector3.MoveTowards(transform.position, point.position, Time.deltaTime * speed);
        }

        // Each frame the rotation eases toward facing the player at rotSpeed per second.
        Quaternion rotation = Quaternion.LookRotation(player.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, rotSpeed * Time.deltaTime);
    }

    public override bool GetDmg(float _amount)
    {
        if (destroyed)
            return false;

        // The bar gets the fraction of health left after this hit, worked out before base.GetDmg
        // runs: hp 80, maxHP 100 and _amount 20 give 0.6.
        myHp.ChangeHP((hp - _amount) / maxHP);

        return base.GetDmg(_amount);
    }

    public override void DestroyAirCraft()
    {
        attack = false;

        var enemy_M = transform.GetComponentsInChildren<Enemy_Module>();

        foreach (var item in enemy_M)
            item.Disable();

        var effs = transform.GetComponentsInChildren<FPUniversalDespawner>();
        foreach (var item in effs)
            item.OnFastDestroy();

        // The point is released so another enemy can take it; SpawnEnemy sets it on every kind of point.
        point.GetComponent<Point_Controller>().status = false;
        transform.parent = null;
        mark.SetActive(false);
        base.DestroyAirCraft();
    }

    public override void DoDot(GameObject _fire, Collider _col)
    {
        base.DoDot(_fire, _col);
    }

    IEnumerator DotAnimation(GameObject _fire, Collider _col)
    {
        // Each tick deals maxHP / 20 (10 when maxHP is 200) every 0.4 seconds, with the collider
        // off until the ticks end; the fire object then goes back to pool 301.
        _col.enabled = false;

        for (int i = 0; i < Random.Range(5, 15); i++)
        {
            GetDmg(maxHP / 20);
            FlyGUI.init.Hit(_fire.transform.position + Vector3.up, maxHP / 20, false);
            yield return new WaitForSeconds(0.4f);
        }

        _col.enabled = true;

        FastPoolManager.GetPool(301).FastDestroy(_fire);
    }

    IEnumerator WintAnim()
    {
        while (!destroyed)
        {
            foreach (var item in wintSprites)
                item.Rotate(Vector3.forward * 2, Space.Self);

            yield return new WaitForSeconds(0.1f);
        }
    }

    public override void BreakEngine()
    {
        destroyed = true;

        foreach (var item in engineSmokes)
            item.SetActive(true);

        StartCoroutine(BreakWintAnim());

        myAnim.Play("Death_Engine");
        // The model goes back to its pool only after the whole Death_Engine clip has played.
        StartCoroutine(HideModel(myAnim.GetClip("Death_Engine").length));
    }

    public override void StartStopAttack(bool value)
    {
        base.StartStopAttack(value);
    }

    IEnumerator AttackAnimationTesting()
    {
        while (attack)
        {
            if (destroyed)
                yield break;

            Shoot(gunFX);

            yield return new WaitForSeconds(shootDelay);
        }
    }

    IEnumerator BreakWintAnim()
    {
        foreach (var item in wintSprites)
            item.gameObject.SetActive(false);

        foreach (var item in wintModels)
            item.gameObject.SetActive(true);

        // The spin winds down as i drops from 10 at 10 per second, giving about one second of
        // rotation that slows from 10 degrees per frame to none.
        for (float i = 10f; i > 0f; i -= Time.deltaTime * 10f)
        {
            foreach (var item in wintModels)
                item.Rotate(Vector3.forward * i, Space.Self);

            yield return null;
        }
        // A short turn the other way follows as i climbs to 1 at 5 per second, which takes about
        // 0.2 seconds.
        for (float i = 0; i < 1f; i += Time.deltaTime * 5)
        {
            foreach (var item in wintModels)
                item.Rotate(-Vector3.forward * i, Space.Self);

            yield return null;
        }
    }

    public override void BreakLeftWing()
    {
        base.BreakLeftWing();
    }

    public override void BreakRightWing()
    {
        base.BreakRightWing();
    }

    IEnumerator HideModel(float _value)
    {
        yield return new WaitForSeconds(_value);
        FastPoolManager.GetPool(id).FastDestroy(gameObject);
    }

    IEnumerator AttackAnimation()
    {
        while (attack)
        {
            if (destroyed)
                yield break;

            // The loop also ends once PlayerFly_Controller.init is null.
            if (PlayerFly_Controller.init == null)
                yield break;

            Shoot(gunFX);
            yield return new WaitForSeconds(shootDelay);
        }
    }

    void Shoot(ParticleSystem fx)
    {
        GameObject newGo = FastPoolManager.GetPool(201).FastInstantiate();
        // Each shell spawns one unit ahead of the muzzle along its forward axis and carries this
        // enemy's dmg.
        newGo.transform.position = fx.transform.position + fx.transform.forward;
        newGo.transform.rotation = fx.transform.rotation;
        newGo.GetComponent<Enemy_Shell>().InstantiateShell(dmg);

        fx.Play();
    }

    public override void StartAttack()
    {
        base.StartAttack();
    }

    public override void StopAttack()
    {
        base.StopAttack();
    }
}
