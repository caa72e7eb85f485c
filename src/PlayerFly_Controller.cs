/*
 * Controls the player's turret gun. Before a game it idles the gun and rotates the skybox; during
 * a game it reads cross-platform input to aim and fires pooled shells from a limited belt.
 * StartShoot and EndShoot start and stop the Shooting coroutine, which hands off to Reloading when
 * the belt is empty. StartGame turns the selected player's stats into damage, armor, HP, spread,
 * reload time and view distance. GetDmg applies armor and ends the game on death, and Reset passes
 * session and lifetime totals to FlyGUI before returning to the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityStandardAssets.CrossPlatformInput;
using DG.Tweening;

public class PlayerFly_Controller : FlyUnit
{
    private FlyGUI myGUI;

    [SerializeField] ParticleSystem myFX;
    [SerializeField] ParticleSystem myAmmoFx;

    [SerializeField] Transform gun;
    [SerializeField] Transform shootPos;
    [SerializeField] Transform weaponTr;
    [SerializeField] Transform weaponMo;
    [SerializeField] Transform trueTopTransform;
    [SerializeField] GameObject playerModel;
    [SerializeField] Camera mainCam;
    [SerializeField] Camera aimCam;
    private bool scoped;

    [SerializeField] AudioSource shootSound;
    [SerializeField] AudioSource reload0;
    [SerializeField] AudioSource reload1;
    [SerializeField] AudioSource parashytSound;
    [SerializeField] AudioClip dropingSound;

    /// <summary>
    /// Set in Awake, so whichever instance awoke last is the one reachable here.
    /// </summary>
    public static PlayerFly_Controller init { get; private set; }


    public bool gameStarted;
    bool shooting;
    Coroutine shootingLoop;
    bool reloading;
    float timer;
    float xPos;
    float yPos;

    public bool autoPilot;
    public float timerBot;
    Vector3 angle;

    Animation myAnim;
    /// <summary>
    /// Shells left in the belt, from 0 to maxShellCount; Shooting spends one per shot and Reloading
    /// refills it.
    /// </summary>
    int curentShellCount;
    int maxShellCount = 200;
    /// <summary>
    /// enemyKilledCount, enemyDamageDealed, shootCount and hitCount are cleared in StartGame, while
    /// dealDmgAll, killAll, gamesPlayed and the kill-type counters keep counting across games.
    /// </summary>
    private float enemyKilledCount;
    private float enemyDamageDealed;

    private float shootCount;
    private float hitCount;
    private int dealDmgAll;
    private int killAll;
    private int gamesPlayed;
    private int killByWing;
    private int killByEngine;
    public int killedAces;
    private int critChance;

    /// <summary>
    /// Largest random gun jitter in degrees per shot; StartGame recomputes it from the player's
    /// stat.
    /// </summary>
    float accuracity = 0.2f;
    Quaternion startAngleGun;
    /// <summary>
    /// Rotation that weaponMo eases toward each frame during a game; Shoot sets it to a jittered
    /// copy of startAngleGun.
    /// </summary>
    Quaternion nextRot;
    public Transform GetWeapon
    {
        get
        {
            return weaponMo;
        }
    }

    [SerializeField]Renderer ammoRenderer;
    [SerializeField]Transform[] wints;
    [SerializeField]float wintSpeed;
    public float sense;
    [SerializeField] GameObject aero;
    [SerializeField] Material defaltMat;
    float rota;
    public void SwitchSkin(Material mat)
    {
        aero.GetComponent<Renderer>().material = mat;
    }
    public void SetDefalteMaterial()
    {
        aero.GetComponent<Renderer>().material = defaltMat;
    }
    /// <summary>
    /// Shifts the belt texture by 0.0035 per frame for four frames, 0.014 per shot. After each shot
    /// it is reset to zero while more than 32 shells remain, so the offset only builds up over the
    /// last 32 shells.
    /// </summary>
    IEnumerator ammoMove()
    {
        for (int i = 0; i < 4; i++)
        {
            ammoRenderer.material.mainTextureOffset -= Vector2.left * 0.0035f;
            yield return null;
        }
        if (curentShellCount > 32)
        {
            ammoRenderer.material.mainTextureOffset = Vector3.zero;
        }
    }
    private void Awake()
    {
        init = this;

        myGUI = FindObjectOfType<FlyGUI>();

        // The gun's resting rotation is kept so that recoil jitter is always applied relative to
        // it, not to an already jittered pose.
        startAngleGun = nextRot = weaponMo.localRotation;
        curentShellCount = maxShellCount;
        if (myGUI != null)
        {
            myGUI.AddShootCount(curentShellCount, maxShellCount);
        }


        angle = gun.localEulerAngles;

        StartCoroutine(WintMove());

        myAnim = GetComponent<Animation>();

        myAnim.Play("Player_Reset");

        myAnim.PlayQueued("Player_Idle_1");

        // The renderer's material at start replaces the serialized default, so SetDefalteMaterial
        // restores whatever the model began with.
        defaltMat = aero.GetComponent<Renderer>().material;
    }

    public void LoadCurSkin()
    {
        // Skins start at item index 15; an entry of 2 marks the chosen skin, and if several
        // entries are 2 the last one wins.
        for (int i = 15; i < FlyGUI.init.myData.myItems.Length; i++)
        {
            if (FlyGUI.init.myData.myItems[i] == 2)
            {
                SwitchSkin(Aerocraft_WindowController.init.getMatByID(i));
            }
        }
    }
    /// <summary>
    /// Turns the wints 2 degrees one at a time, one per frame, so each one turns once every
    /// wints.Length frames.
    /// </summary>
    IEnumerator WintMove()
    {
        while (true)
        {
            foreach (var w in wints)
            {
                w.Rotate(Vector3.forward * 2, Space.Self);
                yield return null;
            }
        }
    }
    void Update()
    {
        if (!gameStarted)
        {
            #region Movement Test
            // Menu idle: every 5 s a new random heading of 0..359 and pitch of -10..19 is picked,
            // and the gun eases toward them.
            timer += Time.deltaTime;
            if (RenderSettings.skybox != null)
            {
                rota -= Time.deltaTime * 0.2f;
                RenderSettings.skybox.SetFloat("_Rotation", rota);

            }


            if (timer > 5)
            {
                xPos = Random.Range(0, 360);
                yPos = -10 + Random.Range(0, 30);
                timer = 0;
            }
            gun.localEulerAngles = Vector3.MoveTowards(gun.localEulerAngles, Vector3.up * xPos, Time.deltaTime * 15f);

            Vector3 mot = weaponMo.localEulerAngles;
            mot.x = Mathf.MoveTowardsAngle(mot.x, yPos, Time.deltaTime * 5f);
            weaponMo.localEulerAngles = mot;
            #endregion
        }
        else
        {
            if (autoPilot)
            {
                // Autopilot hits every Enemy in the scene with 100 damage every 2 s and skips
                // manual aiming.
                timerBot += Time.deltaTime;
                if (timerBot > 2f)
                {
                    Enemy[] enemies = FindObjectsOfType<Enemy>();
                    Debug.Log("Bot Find: " + enemies.Length + " Enemyes");
                    if (enemies != null)
                    {
                        for (int i = 0; i < enemies.Length; i++)
                            enemies[i].GetDmg(100f);
                    }
                    timerBot = 0;
                }
                return;
            }
            if (destroyed)
            {
                return;
            }
            float clampFactor;
            // While scoped, aim speed drops to 30 percent for finer control through the aim
            // camera.
            if (scoped)
            {
                clampFactor = 0.3f;
            }
            else
            {
                clampFactor = 1f;

            }
            gun.localEulerAngles += Vector3.up * CrossPlatformInputManager.GetAxis("Horizontal") * sense* clampFactor;
            Vector3 gunAngl = weaponTr.localEulerAngles;

            // Pitch is held between 0 and 45 degrees.
            gunAngl.x += CrossPlatformInputManager.GetAxis("Vertical") * sense * clampFactor;
            if (gunAngl.x > 45)
            {
                gunAngl.x = 45;
            }
            if (gunAngl.x < 0)
            {
                gunAngl.x = 0;
            }
            weaponTr.localEulerAngles = gunAngl;


            // Recoil: weaponMo eases toward the jittered rotation set by the last Shoot.
            weaponMo.localRotation = Quaternion.Lerp(weaponMo.localRotation, nextRot, Time.deltaTime * 10);
        }
    }
    IEnumerator Shooting()
    {
        // Fires one shell per shootDelay while shooting stays set; an empty belt starts Reloading
        // and ends this loop.
        while (shooting)
        {
            if (curentShellCount > 0)
            {
                curentShellCount--;
                Shoot();
                yield return new WaitForSeconds(shootDelay);
            }
            else
            {
                StartCoroutine(Reloading());
                shootSound.Stop();
                yield break;
            }
        }
    }
    IEnumerator dropSound()
    {
        // Plays the casing drop sound 0.4 to 0.7 s after each shot.
        yield return new WaitForSeconds(Random.Range(0.4f, 0.7f));                                    AudioSource.PlayClipAtPoint(dropingSound, transform.position);
    }
    IEnumerator Reloading()
    {
        // Clearing shooting lets a later StartShoot begin a fresh loop once reloading is cleared
        // at the end.
        shooting = false;
        reloading = true;
        reload0.Play();
        myGUI.ReloadingTimer(reloadSpeed);
        yield return new WaitForSeconds(reloadSpeed);
        reload1.Play();
        // Slides the belt texture back from 0.5 toward zero in steps of 0.1, 0.05 s apart, before
        // the belt is refilled and the offset reset.
        for (float i = 0.5f; i > 0; i -= 0.1f)
        {
            ammoRenderer.material.mainTextureOffset = Vector3.left * i;
            yield return new WaitForSeconds(0.05f);
        }
        curentShellCount = maxShellCount;
        myGUI.AddShootCount(curentShellCount, maxShellCount);
        ammoRenderer.material.mainTextureOffset = Vector3.zero;
        reloading = false;
    }

    void Shoot()
    {
        shootCount++;
        GameObject _shell = FastPoolManager.GetPool(200, null, true).FastInstantiate(null);
        _shell.transform.position = shootPos.position;
        _shell.transform.rotation = shootPos.rotation;
        // Damage varies by up to a fifth either way, so dmg 50 gives 40 to 60.
        float newDmg = dmg + Random.Range(-dmg / 5, dmg / 5);
        // The shell is handed a velocity of 300 along the negative forward axis of shootPos.
        _shell.GetComponent<GunShell>().InstantiateShell(newDmg, _shell.transform.forward * -300f, critChance);
        myGUI.AddShootCount(curentShellCount, maxShellCount);
        myFX.Play();
        myAmmoFx.Play();
        // Each shot picks a new recoil target within ±accuracity degrees around y and z.
        nextRot = startAngleGun * Quaternion.Euler(0, Random.Range(-accuracity, accuracity), Random.Range(-accuracity, accuracity));
        StartCoroutine(ammoMove());
        StartCoroutine(dropSound());
    }

    public void AddKilledEnemy(float _hp)
    {
        // killAll and dealDmgAll count across games, while enemyKilledCount and enemyDamageDealed
        // count only the current one.
        killAll++;
        enemyKilledCount++;
        enemyDamageDealed += _hp;
        dealDmgAll += (int)_hp;
        myGUI.EnemyKilled((int)enemyKilledCount);
    }
    public void AddKillByWing()
    {
        killByWing++;
    }
    public void AddKillByEngine()
    {
        killByEngine++;
    }
    public void AddHitEnemy()
    {
        hitCount++;
    }
    public void StartReloading()
    {
        if (curentShellCount >= maxShellCount)
        {
            return;
        }
        if (reloading)
        {
            return;
        }
        // The firing loop is ended; the wings, belt and drop sound go on. Reloading clears
        // shooting, so the next StartShoot starts firing again.
        if (shootingLoop != null) StopCoroutine(shootingLoop);
        StartCoroutine(Reloading());
    }

    public void Scoping()
    {
        scoped = !scoped;
       myGUI.ActivateScope(scoped);
        if (scoped)
        {
            mainCam.enabled = false;
            aimCam.enabled = true;
        }
        else
        {
            mainCam.enabled = true;
            aimCam.enabled = false;
        }

        Debug.Log("Scoping...");
    }
    public void StartShoot()
    {
        if(reloading)
        {
            return;
        }
        if (destroyed)
        {
            return;
        }
        if (!shooting)
        {
            shooting = true;
            shootingLoop = StartCoroutine(Shooting());
            shootSound.Play();
        }
    }
    public void EndShoot()
    {
        if (destroyed)
        {
            return;
        }
        shooting = false;
        // The loop ends now, not after its shot delay, so pressing again at once keeps one loop.
        if (shootingLoop != null) StopCoroutine(shootingLoop);
        shootSound.Stop();
    }
    public override bool GetDmg(float _amount)
    {
        Debug.Log("Incom Dmg: " + _amount);

        // Armor is a percentage reduction, after which the hit is held to 0.5..100. For example,
        // 40 damage with armor 25 becomes 30, and armor of 100 or more still lets 0.5 through.
        _amount -= _amount / 100 * armor;
        _amount = Mathf.Clamp(_amount, 0.5f, 100f);

        Debug.Log("After Armor: " + _amount);

        // A destroyed aircraft takes no more damage but still reports true.
        if (destroyed)
        {
            return true;
        }
        if (hp > 0)
        {
            hp -= _amount;
            myGUI.UpdateHP(maxHP, hp);
        }
        // Returns true when this hit destroys the aircraft. The end-game menu, game end and score
        // report run once, because later hits return early above.
        if (hp <= 0)
        {
            DestroyAirCraft();
            myGUI.EndGameMenuActivate(enemyKilledCount, enemyDamageDealed, shootCount, hitCount);
            FlyGame_Controller.init.EndGame();
            GPS.init.ReportScore((long)enemyKilledCount);
            return true;
        }
        return false;
    }
    public override void DestroyAirCraft()
    {
        // Unscoping first restores the main camera.
        if (scoped)
        {
            Scoping();
        }

        parashytSound.Play();
       
        // EndShoot returns early once destroyed is set, so it has to run before that.
        EndShoot();
        destroyed = true;
        myAnim.Play("Player_Death");
        Debug.Log("Player Destroyed");
    }
    public void StartGame()
    {
        Debug.Log("Loaded Stats");
        PlayerData myAcc = FlyGUI.init.myPlayers[FlyGUI.init.myData.playerSelected];
        // Without the aircraft window the previous stats stay in place and FlyGUI.ActivateData is
        // called instead.
        if (Aerocraft_WindowController.init == null)
        {
            FlyGUI.init.ActivateData();
            Debug.Log("Aerocraft_WindowController == null");
        }
        else
        {

            dmg = Aerocraft_WindowController.init.aerocraftDmg;
            // Each stat adds that percentage of the base value: damage 20 with stat 10 becomes 22.
            dmg += dmg / 100 * myAcc.myStats[0];
            Debug.Log("Dmg: " + dmg);

            armor = Aerocraft_WindowController.init.aerocraftArmor;
            armor += armor / 100 * myAcc.myStats[1];
            Debug.Log("Armor: " + armor);
            maxHP = Aerocraft_WindowController.init.aerocraftHp;
            maxHP += maxHP / 100 * myAcc.myStats[2];
            Debug.Log("MaxHP: " + maxHP);
            accuracity = 0.2f;
            // Spread shrinks by the stat's percentage and bottoms out at 0. Reload time starts at
            // 5 s and cannot drop below 1 s, so stat 50 gives 2.5 s.
            accuracity -= accuracity / 100 * myAcc.myStats[3];
            if (accuracity < 0)
            {
                accuracity = 0;
            }
            Debug.Log("Accurity: " + accuracity);

            reloadSpeed = 5;
            reloadSpeed -= reloadSpeed / 100 * myAcc.myStats[4];
            if (reloadSpeed < 1)
            {
                reloadSpeed = 1;
            }
            Debug.Log("ReloadSpeed: " + reloadSpeed);

            // View distance is 110 plus the stat, set on both cameras.
            aimCam.farClipPlane = mainCam.farClipPlane = 110 + myAcc.myStats[5];

            Debug.Log("See Distance: " + aimCam.farClipPlane);


            // Crit chance stays 15 whatever the stat holds.
            critChance = 15 + 0 * myAcc.myStats[6];
            Debug.Log("Crit Chance: "+critChance);
            Debug.Log("Aerocraft_WindowController Inited");
        }

        // Starting a game refills HP, hides the menu model and clears the per-game counters.
        hp = maxHP;
        myGUI.UpdateHP(maxHP, hp);
        gameStarted = true;
        playerModel.SetActive(false);
        shootCount = hitCount = enemyKilledCount = enemyDamageDealed = 0;
        gamesPlayed++;

    }
    public void Reset()
    {
        // Hands per-game and lifetime totals to FlyGUI, then restores the menu pose and clears the
        // game flags.
        FlyGUI.init.PushDataTOCheck(enemyKilledCount, killAll, enemyDamageDealed, dealDmgAll, gamesPlayed, killByWing, killByEngine, killedAces);
        myAnim.Play("Player_Reset");
        myAnim.PlayQueued("Player_Idle_1");
        FlyGame_Controller.init.MenuCamera();
        destroyed = false;
        gameStarted = false;
        playerModel.SetActive(true);
    }
}
