/*
 * Moves a set of cloud objects past the camera, lets the player turn the menu camera by dragging
 * from a touch on the player model, and spawns enemies during a match. Update handles touches only
 * outside a match and while FlyGUI has not set menu. It recycles clouds every frame and runs the
 * spawn timer only when both this controller and PlayerFly_Controller report that the game has
 * started. StartGame, EndGame and MenuCamera switch between states: EndGame clears the player flag
 * to stop spawning and resets the spawner, while MenuCamera leaves the match and restores the
 * saved camera pose.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlyGame_Controller : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it is still null for code that runs before this Start.
    /// </summary>
    public static FlyGame_Controller init = null;

    [SerializeField] private GameObject menuCam, gameCam;
    [SerializeField] private Transform[] clouds;
    [SerializeField, Range(0.1f, 20f)] private float cloudSpeed;
    [SerializeField, Range(0.01f, 1f)] private float cloudyIntens;
    [SerializeField, Range(0, 200)] private float maxDistance;
    [SerializeField, Range(0, 50)] private float sideDistance;
    [SerializeField, Range(0, 50)] private float upDistance;

    [SerializeField] private Point_Controller[] points;

    /// <summary>
    /// Seconds between spawns. The interval shrinks by 0.1 after each spawn, and EndGame sets it
    /// back to 20; the Range attribute limits only the inspector.
    /// </summary>
    [SerializeField, Range(0.1f, 20f)] private float spwnSpeed = 20f;
    private float spwnTimer = 0f;

    public bool gameStarted = false;

    private Camera myMainCam;
    private bool touched;

    public bool menu;
    private float angleCam;
    private Vector3 pos;
    private Quaternion rot;

    /// <summary>
    /// Spawns in the current match; every ten spawns raise the highest enemy pool id that can be
    /// picked.
    /// </summary>
    private int spawnedCount = 0;

    private void Start()
    {
        // Logs the ascending order for all six orderings of the same three values.
        LogSortedOrder(2, 4, 6);
        LogSortedOrder(4, 2, 6);
        LogSortedOrder(6, 4, 2);
        LogSortedOrder(2, 6, 4);
        LogSortedOrder(4, 6, 2);
        LogSortedOrder(6, 2, 4);

        init = this;
        myMainCam = menuCam.GetComponent<Camera>();

        // The menu camera's starting pose, which MenuCamera restores.
        pos = myMainCam.transform.position;
        rot = myMainCam.transform.rotation;

    }

    void Update()
    {
        if (!gameStarted && !menu)
        {
            // A drag begins only when a touch ray hits a collider tagged Player; any touch counts,
            // not just the first.
            if (!touched)
            {
                if (Input.touchCount >= 1)
                {
                    foreach (Touch t in Input.touches)
                    {
                        RaycastHit hit;
                        Ray r = myMainCam.ScreenPointToRay(t.position);

                        if (Physics.Raycast(r, out hit))
                        {
                            if (hit.collider.tag == "Player")
                            {
                                Debug.Log("Touch Player");
                                touched = true;
                            }
                        }
                    }
                }
            }

            if (touched)
            {
                if (Input.touchCount <= 0)
                {
                    touched = false;
                }
                else
                {
                    // Only the first touch steers. A horizontal delta of 20 px gives -2 degrees
                    // about a downward axis, which is 2 degrees about the up axis around the world
                    // origin; the axis length does not matter.
                    angleCam = Input.touches[0].deltaPosition.x * -0.1f;
                    menuCam.transform.RotateAround(Vector3.zero, new Vector3(0, -2, 0), angleCam);
                }
            }
        }

        foreach (Transform c in clouds)
        {
            // Clouds drift toward negative z in world space at cloudSpeed units per second and
            // turn to face whichever camera is live.
            c.Translate(-Vector3.forward * Time.deltaTime * cloudSpeed, Space.World);

            if (!gameStarted)
            {
                c.rotation = menuCam.transform.rotation;
            }
            else
            {
                c.rotation = gameCam.transform.rotation;
            }

            // A cloud past -maxDistance is recycled to +maxDistance: with maxDistance 100 it jumps
            // from below -100 to 100. It gets a new size (30..49 by 15..29, since the integer
            // Range excludes the top) and a side offset of 10 to 10+sideDistance on a random side,
            // which keeps a 10-unit gap around the centre line.
            if (c.position.z < -maxDistance)
            {
                c.localScale = new Vector3(Random.Range(30, 50), Random.Range(15, 30), 1f);
                bool side = Random.Range(0f, 1f) >= 0.5f;

                float d = Random.Range(0f, sideDistance);

                d += 10f;

                if (side)
                {
                }
                else
                {
                    d *= -1;
                }

                c.position = Vector3.forward * maxDistance + Vector3.up * Random.Range(-upDistance, upDistance) + Vector3.left * d;

                // The cloud stays visible with probability cloudyIntens: at 0.3, any roll of 0.3
                // or more hides it, so about 30% of recycled clouds show.
                bool hidden = (Random.Range(0f, 1f) >= cloudyIntens);

                if (hidden)
                {
                    c.gameObject.SetActive(false);
                }
                else
                {
                    c.gameObject.SetActive(true);
                }
            }
        }

        // Spawning needs both flags. EndGame clears only the player's flag, which stops spawning
        // while this controller still counts as started.
        if (!gameStarted || !PlayerFly_Controller.init.gameStarted)
        {
            return;
        }

        SpawnTimer();
    }

     void LogSortedOrder(int a, int b, int c)
    {
        string txt = "Input: " + a + ", " + b + ", " + c;

        // Each branch fires only when its value is strictly the smallest, so an input with a tied
        // minimum, such as 2, 2, 4, prints the input line alone.
        if (a < b && a < c)
        {
            if (b < c)
                txt += "/ Output: " + a + "," + b + "," + c + "\n";
            else
                txt += "/ Output: " + a + "," + c + "," + b + "\n";
        }

        if (b < a && b < c)
        {
            if (a < c)
                txt += "/ Output: " + b + "," + a + "," + c + "\n";
            else
                txt += "/ Output: " + b + "," + c + "," + a + "\n";
        }

        if (c < a && c < b)
        {
            if (b < a)
                txt += "/ Output: " + c + "," + b + "," + a + "\n";
            else
                txt += "/ Output: " + c + "," + a + "," + b + "\n";
        }

        print(txt);

    }

    public void UpdateClouds(Material _cloud, float _cloudIntensity, float _cloudSpeed)
    {
        Debug.Log("Work");
        // The new intensity and speed also govern later recycling in Update. Here each cloud is
        // shown with probability _cloudIntensity and given the new material.
        cloudyIntens = _cloudIntensity;
        cloudSpeed = _cloudSpeed;

        foreach (Transform cloud in clouds)
        {
            cloud.gameObject.SetActive(false);

            if (Random.Range(0f, 1f) < _cloudIntensity)
            {
                cloud.gameObject.SetActive(true);
            }
            
            cloud.GetComponent<Renderer>().material = _cloud;
        }
    }

    

    void SpawnTimer()
    {
        spwnTimer += Time.deltaTime;

        // Intervals run 20, 19.9, 19.8 seconds and so on as spawns go by.
        if (spwnTimer >= spwnSpeed)
        {
            SpawnEnemy();
            spwnSpeed -= 0.1f;
            spwnTimer = 0f;
        }

    }

    void SpawnEnemy()
    {
        List<int> free = new List<int>();

        // Only points whose status is false are candidates. With none free, the spawn is skipped
        // and spawnedCount does not rise.
        for (int i = 0; i < points.Length; i++)
        {
            if (!points[i].status)
            {
                free.Add(i);
            }
        }

        if (free.Count <= 0)
        {
            return;
        }

        spawnedCount++;
        
        // Integer Range excludes the top and returns the minimum when both ends are equal. So
        // spawns 1 to 19 use id 100, spawns 20 to 29 use 100 or 101, and the id is capped at 109.
        int eID = Random.Range(100, 100 + (spawnedCount / 10));

        if (eID > 109)
        {
            eID = 109;
        }

        Debug.Log("spawnID: " + eID + " / spawnCount: " + spawnedCount);

        int p = free[Random.Range(0, free.Count)];

        // Marks the point as busy; EndGame frees all points again.
        points[p].status = true;

        GameObject enemy = FastPoolManager.GetPool(eID).FastInstantiate();

        enemy.GetComponent<Enemy>().myHp = WorldCanvas_Controller.init.AddHpLine(enemy.GetComponent<Enemy>());

        // Path points restart their DOTweenPath at the enemy's speed and carry the enemy as a
        // child. Other points place it at the point's x times 5 and z times 10, at height 0, with
        // no parent.
        if (points[p].perpendikula)
        {
            points[p].GetComponent<DG.Tweening.DOTweenPath>().tween.timeScale = enemy.GetComponent<Enemy>().speed;
            points[p].GetComponent<DG.Tweening.DOTweenPath>().DORestart();
            enemy.transform.SetParent(points[p].transform);
            enemy.transform.position = points[p].transform.position;
            enemy.transform.rotation = points[p].transform.rotation;
            enemy.GetComponent<Enemy>().lookTOPath = true;
            enemy.GetComponent<Enemy>().InitEnemy(points[p].transform);
        }
        else
        {
            enemy.transform.position = new Vector3(points[p].transform.position.x * 5, 0f, points[p].transform.position.z * 10);
            enemy.GetComponent<Enemy>().InitEnemy(points[p].transform);
            enemy.GetComponent<Enemy>().lookTOPath = false;
        }
        
    }

    public void StartGame()
    {
        gameStarted = true;
        gameCam.SetActive(true);
        menuCam.SetActive(false);
        // The timer starts full, so the first enemy spawns on the first frame that spawning runs.
        spwnTimer = spwnSpeed;
    }

    public void EndGame()
    {
        PlayerFly_Controller.init.gameStarted = false;

        // Every enemy in the scene gets EnemyWin before the hp lines and spawn state are reset, so
        // the next match starts with a 20 s interval and all points free.
        Enemy[] enemies = FindObjectsOfType<Enemy>();

        foreach (Enemy e in enemies)
        {
            e.EnemyWin();
        }

        WorldCanvas_Controller.init.Reset();

        spwnSpeed = 20f;
        spwnTimer = 0f;

        spawnedCount = 0;

        foreach (Point_Controller p in points)
        {
            p.status = false;
        }
    }

    public void MenuCamera()
    {
        gameStarted = false;
        gameCam.SetActive(false);
        menuCam.SetActive(true);

        // Restores the pose saved in Start, undoing any drag rotation.
        myMainCam.transform.position = pos;
        myMainCam.transform.rotation = rot;

        System.GC.Collect();
    }
}
