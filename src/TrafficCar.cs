// A traffic car prefab root (with a Rigidbody) that GamePlayController spawns. Children: "TrafficCollider"
// (BoxCollider tagged TrafficCarCollider, RabbitCar's tagged RabbitCar, on a layer of the car masks), a SideChecker
// with a left and a right probe child one lane (3.8) aside, the LogicCollision trigger ahead, the close-call trigger,
// and the "BrakeLights" and "Flashers" objects. It leaves MapRoot and keeps its lane under MapRoot's x itself.
using System.Collections;
using UnityEngine;

public class TrafficCar : MonoBehaviour
{
    public float actualSpeed;
    [SerializeField] protected float initialActualSpeed = 60f;
    protected float halfSizeOfTheCar;
    protected bool crashOccured;
    protected IEnumerator instanceIEnum;
    protected IEnumerator instanceIEnumMovePosition;
    protected float overTimeMult = 1f;
    protected TrafficCar otherTrafficCar;

    Collider trafficCarCollider;
    SideChecker sideChecker;
    float[] lanes;
    int lane, laneMin, laneMax;
    float laneX;
    int direction = 1;
    static int lastLane = -1;

    public float InitialActualSpeed { get { return initialActualSpeed; } set { initialActualSpeed = value; } }
    public float HalfSizeOfTheCarZ { get { return halfSizeOfTheCar; } }
    public bool CrashOccured { get { return crashOccured; } set { crashOccured = value; } }
    public Collider TrafficCarCollider { get { return trafficCarCollider; } }

    protected void Awake()
    {
        trafficCarCollider = transform.Find("TrafficCollider").GetComponent<Collider>();
        halfSizeOfTheCar = trafficCarCollider.bounds.size.z / 2;
        sideChecker = GetComponentInChildren<SideChecker>();
    }

    protected virtual void OnEnable()
    {
        actualSpeed = initialActualSpeed;
        crashOccured = false;
        instanceIEnum = null;
        instanceIEnumMovePosition = null;
        overTimeMult = 1f;
        direction = 1;
        transform.rotation = Quaternion.identity;
        TurnOffBrakes();
        Show("Flashers", false);
    }

    /// <summary>
    /// Drives at its own speed while the road scrolls at the player's (both scaled like LevelManager's scroll).
    /// Out of MapRoot, so localPosition is relative to the player as RabbitCar reads it.
    /// </summary>
    protected void Update()
    {
        if (transform.parent != null)
            transform.parent = null;
        float roadSpeed = GameManager.CurrentState == GameManager.GameState.Playing ? GameManager.Player.Speed : 0;
        Vector3 pos = transform.position;
        pos.x = GameManager.LevelManager.MapRoot.position.x + laneX;
        pos.z += (direction * actualSpeed - roadSpeed) * GameManager.instance.speedDecreaserRatio * Time.deltaTime;
        transform.position = pos;
    }

    // The road's lane markers (the LineChanger pickups) send traffic into a free lane.
    protected void OnTriggerEnter(Collider other)
    {
        if (other.GetComponentInChildren<ChangeLineCollector>() != null)
            ChangeLane(0);
    }

    public virtual void ChangeSpeed(float actualSpeed)
    {
        this.actualSpeed = Mathf.Max(0, actualSpeed);
    }

    public virtual void SlowDownTheTrafficCar(float endValue)
    {
        if (!isActiveAndEnabled)
            return;
        if (instanceIEnum != null)
            StopCoroutine(instanceIEnum);
        instanceIEnum = SlowDownTrafficCar(endValue);
        StartCoroutine(instanceIEnum);
    }

    protected virtual IEnumerator SlowDownTrafficCar(float endValue)
    {
        TurnOnBrakes();
        float startSpeed = actualSpeed;
        float startTime = Time.time;
        float overTime = GameManager.Player.VehicleEngine.GetBrakingDistanceAccelerationMatrix() * overTimeMult;
        while (Time.time < startTime + overTime)
        {
            actualSpeed = Mathf.Lerp(startSpeed, endValue, (Time.time - startTime) / overTime);
            yield return null;
        }
        actualSpeed = endValue;
        instanceIEnum = null;
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        if (!collision.collider.tag.Contains("TrafficCarCollider"))
            return;
        otherTrafficCar = collision.collider.transform.parent.GetComponent<TrafficCar>();
        // Spawned into another car out of sight: this one goes; otherwise the car behind keeps behind.
        if (transform.position.z > GameManager.instance.RangeForCreation || transform.position.z < GameManager.instance.RangeForCreationBack)
            DestroyTheTrafficCar();
        else if (collision.collider.bounds.center.z > trafficCarCollider.bounds.center.z)
        {
            ChangeSpeed(otherTrafficCar.actualSpeed - 2);
            TurnOnBrakes();
        }
    }

    /// <summary>
    /// 1 moves toward +x, -1 toward -x, 0 to either free side. False while a change runs, at the last lane of its
    /// direction, or when the SideChecker sees a car there.
    /// </summary>
    public bool ChangeLane(int side)
    {
        if (instanceIEnumMovePosition != null || lanes == null || !isActiveAndEnabled)
            return false;
        if (side == 0)
        {
            int first = Random.Range(0, 2) == 0 ? 1 : -1;
            return ChangeLane(first) || ChangeLane(-first);
        }
        int target = lane + side;
        if (target < laneMin || target >= laneMax)
            return false;
        bool towardRight = (side > 0) == (direction > 0);
        if (towardRight ? sideChecker.AnyCarOnRight() : sideChecker.AnyCarOnLeft())
            return false;
        lane = target;
        instanceIEnumMovePosition = MovePosition(lanes[target]);
        StartCoroutine(instanceIEnumMovePosition);
        return true;
    }

    IEnumerator MovePosition(float targetX)
    {
        float startX = laneX;
        float startTime = Time.time;
        float overTime = 1.5f * overTimeMult;
        while (Time.time < startTime + overTime)
        {
            laneX = Mathf.Lerp(startX, targetX, (Time.time - startTime) / overTime);
            yield return null;
        }
        laneX = targetX;
        instanceIEnumMovePosition = null;
    }

    public void TurnOnBrakes()
    {
        Show("BrakeLights", true);
    }

    public void TurnOffBrakes()
    {
        Show("BrakeLights", false);
    }

    public IEnumerator TurnFlashersOn()
    {
        for (int i = 0; i < 10; i++)
        {
            Show("Flashers", i % 2 == 0);
            yield return new WaitForSeconds(0.4f);
        }
    }

    // Blinks the car out and sends it back to the pool (a caught getaway car).
    protected IEnumerator FlashObject()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < 8; i++)
        {
            foreach (Renderer r in renderers)
                r.enabled = i % 2 == 1;
            yield return new WaitForSeconds(0.2f);
        }
        DestroyTheTrafficCar();
    }

    public void DestroyTheTrafficCar()
    {
        gameObject.Recycle();
    }

    public void ReverseDirection()
    {
        direction = -1;
        transform.rotation = Quaternion.Euler(0, 180, 0);
    }

    /// <summary>
    /// Picks a lane in [min, max), not the one the last car took, and returns its world x on the road as it is now.
    /// </summary>
    public float SetSuitablePositionsReturnRandomVal(float[] lanes, int min, int max)
    {
        this.lanes = lanes;
        laneMin = min;
        laneMax = max;
        lane = Random.Range(min, max);
        if (lane == lastLane && max - min > 1)
            lane = min + (lane - min + 1) % (max - min);
        lastLane = lane;
        laneX = lanes[lane];
        return GameManager.LevelManager.MapRoot.position.x + laneX;
    }

    void Show(string child, bool on)
    {
        transform.Find(child).gameObject.SetActive(on);
    }
}
