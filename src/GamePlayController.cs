/*
 * Spawns traffic around the player on a repeating timer and, in PoliceChase mode, spawns the
 * rabbit car being chased. A coroutine reads the player's speed each cycle, spawns trafficDensity
 * cars ahead (and behind when the player is slow), and waits less as speed rises. Every spawned
 * car goes through VehicleLocationArrangementLogic, which takes a lane x from trafficPositions and
 * parents the car under the map root.
 */
using UnityEngine;
using System.Collections;

public class GamePlayController : MonoBehaviour {
    
    // Traffic Arrangements
    private float[] trafficPositions = { -5.6f, -1.8f, 1.8f, 5.6f };
    
    // Main references
    public TrafficCar[] rabbitCars;
    private PlayerControl playerControl;
    /// <summary>
    /// Number of rabbits cleared so far; each one adds 5 to the next rabbit's base speed.
    /// </summary>
    int clearedRabbitCount;

    public TrafficCar[] trafficCars2;
   
    float generatedVehicleCount;
    Transform mapRoot;
    GameObject trafficObj;
    GameObject rabbitCar;
    /// <summary>
    /// Last index picked by GetRandomVehicle, shared by the rabbit and traffic arrays.
    /// </summary>
    int lastRandom;
    int trafficDensity;
    float vehicleSpeed;


    // Use this for initialization
    void Start ()
    {
        playerControl = GameManager.Player;
        mapRoot = GameManager.LevelManager.MapRoot;

        generatedVehicleCount = 0;
        vehicleSpeed = 0;
        trafficDensity = 1;

        clearedRabbitCount = 0;

        StartCoroutine(GenerateVehicles());

        // The first rabbit spawns only in PoliceChase mode and only when the rabbit array is
        // non-empty.
        if(GameManager.gameMode == GameManager.GameMode.PoliceChase && rabbitCars != null && rabbitCars.Length>0)
            GenerateRabbitCar();
    }
   
    /// <summary>
    /// Counts the rabbit as cleared before its RabbitCar stops it, so the next GenerateRabbitCar
    /// call starts faster. Does nothing if no rabbit has been spawned.
    /// </summary>
    public void DestroyRabbitCar(int fromWhere)
    {
        if (rabbitCar != null)
        {
            clearedRabbitCount++;
            rabbitCar.GetComponent<RabbitCar>().DestroyJobs(fromWhere);
        }
    }

    public void GenerateRabbitCar()
    {
        rabbitCar = rabbitCars[GetRandomVehicle(rabbitCars)].Spawn().gameObject;
        // The rabbit is placed ahead of the spawn range by a random 0 to 50 units.
        VehicleLocationArrangementLogic(rabbitCar, 0, 4, GameManager.instance.RangeForCreation + Random.Range(0, 50));
        // Base speed rises by 5 per cleared rabbit up to 120, then is raised to at least the
        // player's speed minus 40. For example, 3 cleared gives 65, and a player at 150 lifts it
        // to 110.
        rabbitCar.GetComponent<TrafficCar>().InitialActualSpeed = Mathf.Min(50 + (clearedRabbitCount * 5), 120);
        rabbitCar.GetComponent<TrafficCar>().InitialActualSpeed = Mathf.Max(rabbitCar.GetComponent<TrafficCar>().InitialActualSpeed, GameManager.Player.SpeedWithoutEffects - 40f);
    }

    // Main logic, generates all vehicles at certain time intervals
    IEnumerator GenerateVehicles()
    {
        // Waits one frame so other Start methods run before the first spawn.
        yield return null;
        while (true)
        {
            vehicleSpeed = playerControl.Speed;
            GenerateTrafficVehicles(trafficDensity, vehicleSpeed);
            // Faster play spawns more often: at speed 100 the wait is 1.5 s, and at 50 it is 2 s.
            yield return new WaitForSeconds(2.5f - vehicleSpeed / 100);
        }
    }

    public void ChangeTrafficDensity(int density)
    {
        trafficDensity = density;
    }

    /// <summary>
    /// Avoids picking the same index twice in a row by stepping to the next index. Works on
    /// whichever array is passed in.
    /// </summary>
    int GetRandomVehicle(TrafficCar[] trafficCars2)
    {
        int random = Random.Range(0, trafficCars2.Length);
        if (random == lastRandom)
        {
            random = Mathf.Clamp(random + 1, 0, trafficCars2.Length - 1);
        }
        lastRandom = random;

        return random;
    }

    /// <summary>
    /// Chooses how far beyond the spawn range a car appears. Cars faster than the player's speed
    /// minus 10 are pushed out by their speed times generatedVehicleCount, which cycles 1 to 5:
    /// player 100, car 95 and a count of 2 give 100 + 190 = 290. Slower cars land between the
    /// player's speed minus 10 and plus 20, e.g. 90 to 120.
    /// </summary>
    float CalculateRangeSolution(float trafficCarSpeed, float vehicleSpeed)
    {
        if (trafficCarSpeed > vehicleSpeed - 10)
        {
            generatedVehicleCount = (generatedVehicleCount % 5) + 1;
            return vehicleSpeed + trafficCarSpeed * generatedVehicleCount;
        }
        else
            return Random.Range(vehicleSpeed - 10, vehicleSpeed + 20);
    }

    void VehicleLocationArrangementLogic(GameObject trafficObj, int xMinIndex, int xMaxIndex, float zLoc)
    {
        // The car picks its own lane from the positions between the given indexes and returns its
        // x.
        float xLoc = trafficObj.GetComponent<TrafficCar>().SetSuitablePositionsReturnRandomVal(trafficPositions, xMinIndex, xMaxIndex);
        trafficObj.transform.parent = mapRoot;
        trafficObj.transform.position = new Vector3(xLoc, 0, zLoc);
    }

    void GenerateTrafficVehicles(int count, float vehicleSpeed)
    {
        if (GameManager.gameMode != GameManager.GameMode.TwoWay)
        {
            for (int i = 0; i < count; i++)
            {
                trafficObj = trafficCars2[GetRandomVehicle(trafficCars2)].Spawn().gameObject;
                VehicleLocationArrangementLogic(trafficObj, 0, 4, GameManager.instance.RangeForCreation + 
                    CalculateRangeSolution(trafficObj.GetComponent<TrafficCar>().actualSpeed, vehicleSpeed));
            }
    
    
            // Below speed 50, cars also appear behind the player, 0 to 50 units inside
            // RangeForCreationBack.
            if (vehicleSpeed < 50)
            {
                for (int i = 0; i < count; i++)
                {
                    trafficObj = trafficCars2[GetRandomVehicle(trafficCars2)].Spawn().gameObject;
                    VehicleLocationArrangementLogic(trafficObj, 0, 4, GameManager.instance.RangeForCreationBack - Random.Range(0, 50));
                }
            }
        }
        else  // two way
        {
            for (int i = 0; i < count; i++)
            {
                trafficObj = trafficCars2[GetRandomVehicle(trafficCars2)].Spawn().gameObject;
                // In TwoWay mode, forward traffic is limited to indexes 2 to 4.
                VehicleLocationArrangementLogic(trafficObj, 2, 4, GameManager.instance.RangeForCreation + 
                    CalculateRangeSolution(trafficObj.GetComponent<TrafficCar>().actualSpeed, vehicleSpeed));
            }

            // The bound is redrawn on each check, so between 0 and count oncoming cars appear.
            // They use indexes 0 to 2 and are reversed after placement.
            for (int i = 0; i < Random.Range(0, count + 1); i++)
            {
                trafficObj = trafficCars2[GetRandomVehicle(trafficCars2)].Spawn().gameObject;
                VehicleLocationArrangementLogic(trafficObj, 0, 2, GameManager.instance.RangeForCreation + 
                    CalculateRangeSolution(trafficObj.GetComponent<TrafficCar>().actualSpeed, vehicleSpeed));
                trafficObj.GetComponent<TrafficCar>().ReverseDirection();
            }

            if (vehicleSpeed < 50)
            {
                for (int i = 0; i < count; i++)
                {
                    trafficObj = trafficCars2[GetRandomVehicle(trafficCars2)].Spawn().gameObject;
                    VehicleLocationArrangementLogic(trafficObj, 2, 4, GameManager.instance.RangeForCreationBack - Random.Range(0, 50));
                }
            }
        }
    }
}
