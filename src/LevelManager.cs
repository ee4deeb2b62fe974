/*
 * Runs an endless road by moving MapRoot toward negative z and sideways as the player drives. Each
 * frame, Update turns player speed and steer into a delta. MoveTheObject applies that delta with
 * an x clamp, CheckTheDragWithBarriers reacts when the clamp is reached, and scroll and distance
 * are tracked. When the scroll position comes within the horizon, GenerateBlocks asks the current
 * LevelSection for a block, moves through the sections, keeps four blocks, places a one-time
 * record marker and adjusts traffic density. StartGame calls Reset and selects the start section,
 * so it comes before play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// This is the length of one block along z. Each GenerateBlocks call pushes the scroll position
    /// this far ahead, and the record checks count blocks in this unit.
    /// </summary>
    const float kBlockSize = 100.0f;

    /// <summary>
    /// This section is used at start and is the wrap target after the last section, so sections
    /// with a lower index are skipped when the cycle wraps.
    /// </summary>
    [SerializeField] int startSectionIndex = 1;
    [SerializeField] float horizonDist = 250;

    /// <summary>
    /// These are the default x limits. The "right" value is the lower Mathf.Clamp bound and the
    /// "left" value is the upper one.
    /// </summary>
    float initialLeftBarrier = 7.7f;
    float initialRightBarrier = -7.7f;

    FlareManager flareManager;
    public FlareManager FlareManager
    {
        get { return flareManager; }
    }

    GameObject lineChangerPrefab;
    public GameObject LineChangerPrefab
    {
        get { return lineChangerPrefab; }
    }

    float leftBarrier;
    float rightBarrier;
    bool drag;

    List<GameObject> blocks = new List<GameObject>();

    /// <summary>
    /// This is the z where the next block row goes. It falls as the map moves and rises by
    /// kBlockSize for each generated block.
    /// </summary>
    float currentScrollPos;
    float currentScrollX;
    LevelSection[] levelSections;
    int currentSection;
    Transform mapRoot;

    /// <summary>
    /// Holds the last distance bucket that picked a random density. Reset sets it to zero, so the
    /// first bucket past the top tier always triggers a pick.
    /// </summary>
    int densityChangeTrigger;

    public GameObject newRecordGameObject;
    GameObject instantiatedNewRecord;
    /// <summary>
    /// Together these allow one record marker per run: it is shown once and recycled once after it
    /// is passed.
    /// </summary>
    bool newRecordShown;
    bool destroyNewRecord;

    float totalDistance;
    public float TotalDistance
    {
        get { return totalDistance; }
    }

    public float CurrentScrollX
    {
        get { return currentScrollX; }
    }

    public Transform MapRoot
    {
        get { return mapRoot; }
    }

    GamePlayController gamePlayController;

    void Awake()
    {
        // The sections come in hierarchy order, and currentSection and startSectionIndex index
        // into this array.
        levelSections = GetComponentsInChildren<LevelSection>();

        gamePlayController = transform.GetComponent<GamePlayController>();

        mapRoot = GameObject.Find("MapRoot").transform;

        flareManager = GameObject.Find("Flares").GetComponent<FlareManager>();

        lineChangerPrefab = Resources.Load("ChangeLaneForTraffic") as GameObject;
    }

    public void Reset()
    {
        // Reset clears scroll and distance state and restores the limits, but it leaves MapRoot's
        // position as it is.
        currentSection = 0;
        currentScrollPos = 0.0f;
        currentScrollX = -1.8f;
        totalDistance = 0.0f;
        // A marker spawned and not yet recycled goes back to its pool.
        if (instantiatedNewRecord && !destroyNewRecord)
            instantiatedNewRecord.Recycle();
        newRecordShown = false;
        destroyNewRecord = false;
        instantiatedNewRecord = null;
        densityChangeTrigger = 0;
        UnlockTheMovement();

        if (levelSections != null)
        {
            for (int i = 0; i < levelSections.Length; i++)
            {
                levelSections[i].Reset();
            }
        }

        for (int i = 0; i < blocks.Count; i++)
        {
            blocks[i].Recycle();
        }
        blocks.Clear();
    }

    public void StartGame()
    {
        Reset();

        // The map shifts by -1.8 on x, the same offset that Reset stores in currentScrollX; Update
        // overwrites posDelta every frame.
        posDelta = new Vector3(1.8f, 0, 0);

        MoveTheObject(mapRoot.gameObject);

        SetCurrentSectionIndex(startSectionIndex);
    }

    float zSpeed = 0.0f;
    float zDelta;
    float xSpeed;
    Vector3 pos;
    Vector3 posDelta;

    void Update()
    {
        zSpeed = 0.0f;
        xSpeed = 0.0f;

        // Outside Playing both speeds stay zero, but the map is still moved and clamped, so
        // barrier contact is still checked.
        if (GameManager.CurrentState == GameManager.GameState.Playing)
        {
            zSpeed = GameManager.Player.Speed * GameManager.instance.speedDecreaserRatio;
            xSpeed = GameManager.Player.Steer;
        }

        zDelta = zSpeed * Time.deltaTime;
        posDelta = new Vector3(xSpeed * Time.deltaTime, 0, zDelta);
        
        MoveTheObject(mapRoot.gameObject);
        CheckTheDragWithBarriers();

        currentScrollPos -= zDelta;
        // This is the clamped map x, which later serves as the x for new blocks and for the record
        // marker.
        currentScrollX = pos.x;
        // Dividing by the ratio counts unscaled speed: with speed 20, ratio 0.5 and dt 0.1, zDelta
        // is 1 and distance grows by 2.
        totalDistance += zDelta / GameManager.instance.speedDecreaserRatio;

        // At most one block is made per frame. Starting at 0 with a horizon of 250, rows land near
        // 0, 100 and 200; at 300 generation pauses until the scroll falls below 250 again.
        if (currentScrollPos < horizonDist)
        {
            GenerateBlocks();
        }
    }

    void GenerateBlocks()
    {
        LevelSection section = levelSections[currentSection];

        // The row starts before its block is generated, and the record check runs before the block
        // is added, so blocks.Count excludes the new block.
        section.StartNewBlockRow(currentScrollPos);

        GameObject block = section.GenerateBlock(currentScrollX, currentScrollPos);

        AddNewRecordObjectWithCheck();

        block.transform.parent = mapRoot;
        blocks.Add(block);

        if (section.IsCompleted())
        {
            section.Reset();

            int nextSection = currentSection + 1;

            // After the last section the cycle returns to startSectionIndex, not to zero.
            if (nextSection == levelSections.Length)
            {
                nextSection = startSectionIndex;
            }

            SetCurrentSectionIndex(nextSection);
        }

        currentScrollPos += kBlockSize;

        // The four newest blocks are kept; the front of the list holds the oldest block and is
        // recycled first.
        while (blocks.Count > 4)
        {
            blocks[0].Recycle();
            blocks.RemoveAt(0);
        }

        ChangeTrafficDensity();
    }

    void AddNewRecordObjectWithCheck()
    {
        // The marker appears once the record lies within the distance run plus one block per
        // stored block and the new one. For example, with distance 800, 3 blocks and record 1150,
        // 800 + 400 = 1200 > 1150.
        if (!newRecordShown && totalDistance + (blocks.Count + 1) * kBlockSize > SaveManager.GetTotalDistance(GameManager.LevelName))
        {
            instantiatedNewRecord = ShowNewRecordText(currentScrollX, currentScrollPos);
            instantiatedNewRecord.transform.Find("RecordText").GetComponent<TextMesh>().text = I2.Loc.ScriptLocalization.Get("Distance Record");
            // The record is scaled by the HUD unit factor and shown in thousands with one decimal,
            // so 12345 with factor 1 reads 12.3.
            instantiatedNewRecord.transform.Find("DistanceText").GetComponent<TextMesh>().text = ((SaveManager.GetTotalDistance(GameManager.LevelName) * GameManager.MenuManager.HUD.GaugeBar2D.DistanceUnitMult) / 1000).ToString("F1") + " " + GameManager.MenuManager.HUD.GetRecordText();
            instantiatedNewRecord.transform.parent = mapRoot;
            newRecordShown = true;
        }

        //Destroy new record object when player passes the record distance
        else if (newRecordShown && !destroyNewRecord && totalDistance - (blocks.Count + 1) * kBlockSize > SaveManager.GetTotalDistance(GameManager.LevelName))
        {
            // With 4 blocks and record 1150, this runs once distance passes 1650. destroyNewRecord
            // then keeps Reset from recycling the marker again.
            instantiatedNewRecord.Recycle();
            destroyNewRecord = true;
        }
    }

    void ChangeTrafficDensity()
    {
       // This runs after every generated block, and fixed tiers are reapplied on each call.
       // Random.Range(2, 5) gives 2, 3 or 4, and distances at or below the lowest tier leave
       // density unchanged.
       if (GameManager.gameMode == GameManager.GameMode.Classic || GameManager.gameMode == GameManager.GameMode.TwoWay)
        {
            // Above 15000 a new random density is picked each time distance enters a new 2000
            // bucket. For example, 16100 is bucket 8, so the next pick comes at 18000.
            if (totalDistance > 15000.0f && ((int)totalDistance / 2000) != densityChangeTrigger)
            {
                gamePlayController.ChangeTrafficDensity(Random.Range(2, 5));
                densityChangeTrigger = (int)totalDistance / 2000;
            }
            else if (totalDistance > 10000.0f && totalDistance <= 15000.0f)
            {
                gamePlayController.ChangeTrafficDensity(4);
            }
            else if (totalDistance > 5000.0f && totalDistance <= 10000.0f)
            {
                gamePlayController.ChangeTrafficDensity(3);
            }
            else if (totalDistance > 2500.0f && totalDistance <= 5000.0f)
            {
                gamePlayController.ChangeTrafficDensity(2);
            }
        }

        else if (GameManager.gameMode == GameManager.GameMode.TimeAttack)
        {
            // This uses the same scheme with 1000-long buckets past 7000: 7300 is bucket 7, so the
            // next pick comes at 8000.
            if (totalDistance > 7000.0f && ((int)totalDistance / 1000) != densityChangeTrigger)
            {

                gamePlayController.ChangeTrafficDensity(Random.Range(2, 5));
                densityChangeTrigger = (int)totalDistance / 1000;
            }

            else if (totalDistance > 4000.0f && totalDistance <= 7000.0f)
            {
                gamePlayController.ChangeTrafficDensity(3);
            }
            else if (totalDistance > 1000.0f && totalDistance <= 4000.0f)
            {
                gamePlayController.ChangeTrafficDensity(2);
            }
        }

        else
        {
            // All other modes set density 1 on every block.
            gamePlayController.ChangeTrafficDensity(1);
        }
    }

    GameObject ShowNewRecordText(float xPos, float zPos)
    {
        Vector3 NewRecordPos = new Vector3(xPos, 0, zPos);
        // The marker is placed at a world position here and then parented to MapRoot by the
        // caller, so it scrolls with the road.
        GameObject puantiye = newRecordGameObject.Spawn();
        puantiye.transform.position = NewRecordPos;
        puantiye.transform.rotation = Quaternion.identity;       
        return puantiye;
    }

    void SetCurrentSectionIndex(int idx)
    {
        currentSection = idx;
    }

    void MoveTheObject(GameObject obj)
    {
        // The result also stays in pos, which Update, LockTheMovement and the drag check read
        // afterward.
        pos = obj.transform.position;
        pos -= posDelta;
        pos.x = Mathf.Clamp(pos.x, rightBarrier, leftBarrier);
        obj.transform.position = pos;
    }

    public void LockTheMovement(bool condition)
    {
        //The situation is because of condition parameter. It can be left up or right down
        if (condition)
        {
            // true sets the lower x bound to the current x, so the map cannot move further toward
            // negative x until UnlockTheMovement.
            rightBarrier = pos.x;
        }
        else
        {
            // false sets the upper bound to the current x instead.
            leftBarrier = pos.x;
        }

    }

    public void UnlockTheMovement()
    {
        rightBarrier = initialRightBarrier;
        leftBarrier = initialLeftBarrier;
    }

    public void EnlargeInitialBarriers(float amount)
    {
        // A positive amount moves both defaults toward zero; an amount of 1 gives -6.7 to 6.7. The
        // flares shift too, and unlocking applies the new limits and drops any lock.
        initialLeftBarrier -= amount;
        initialRightBarrier += amount;
        flareManager.EnlargeFlareLocations(amount);
        UnlockTheMovement();
    }

    void CheckTheDragWithBarriers()
    {
        // Exact equality works because Mathf.Clamp returns the bound itself when x is out of
        // range. A lock from LockTheMovement counts as a bound too.
        if (pos.x == rightBarrier || pos.x == leftBarrier)
        {
            // The drag flag makes impact, flare and slowdown fire once per contact instead of
            // every frame.
            if (!drag)
            {
                GameManager.Player.VehicleEngine.LocalImpactVelocityMagnitude = GameManager.Player.Speed / 4;
                GameManager.Player.VehicleEngine.onImpact.Invoke();
                if (pos.x == rightBarrier)
                {
                    // Flare 0 marks the lower bound and flare 1 marks the upper bound.
                    flareManager.PlayFlare(0);
                }
                else
                {
                    flareManager.PlayFlare(1);
                }
                GameManager.Player.SlowDown = true;
                drag = true;

            }
            // Drag is refreshed on every frame of contact, so it follows the current speed.
            GameManager.Player.VehicleEngine.LocalDragVelocityMagnitude = GameManager.Player.Speed / 4;
        }

        else
        {
            // Leaving the bound undoes everything the first contact set.
            if (drag)
            {
                drag = false;
                GameManager.Player.VehicleEngine.LocalDragVelocityMagnitude = 0.0f;
                flareManager.StopFlares();
                GameManager.Player.SlowDown = false;
            }
        }
    }

    public void CallAnotherRabbit(int fromWhere)
    {
        // The wait before the new car is a random 5 to 10 seconds.
        StartCoroutine(CallAnotherRabbitEnum(Random.Range(5f, 10f), fromWhere));
    }

    IEnumerator CallAnotherRabbitEnum(float waitTime, int fromWhere)
    {
        // The old car is removed and the limits unlocked at once; only the new car waits.
        gamePlayController.DestroyRabbitCar(fromWhere);
        UnlockTheMovement();
        yield return new WaitForSeconds(waitTime);
        gamePlayController.GenerateRabbitCar();
    }
}
