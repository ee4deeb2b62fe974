/*
 * Handles the player's trigger hits with traffic cars and rabbit cars. It sorts each hit by where
 * the other car sits: ahead of the player, behind the player, or alongside. Fast hits from behind
 * can end the game in Offline and TwoWay modes. Other hits start WaitForCrash, which turns on
 * auto-brake and auto-steer through a slow-down coroutine. While that runs, AutoBreak stays true,
 * so OnTriggerEnter starts no second crash. Side contacts briefly lock lateral movement through
 * LockUnlockCall, and rabbit hits also deal random damage.
 */
using UnityEngine;
using System.Collections;
using System;

public class CollisionDetector : MonoBehaviour
{

    TrafficCar trafficCar;
    VehicleEngine vehicleEngine;
    GameObject autoBreakWarning;

    Collider carCollider;
    Collider otherCollider;

    IEnumerator barrierIEnum;

    float halfVehicleSizeZ;
    public float HalfVehicleSizeZ { get { return halfVehicleSizeZ; } set { halfVehicleSizeZ = value; } }

    void Start()
    {
        carCollider = transform.Find("Visuals/VehicleCollider").GetComponent<Collider>();
        // Half the collider's length along z. It is used to find the player's front and rear edges
        // from its centre.
        halfVehicleSizeZ = carCollider.bounds.size.z / 2;
        vehicleEngine = transform.GetComponent<VehicleEngine>();
        autoBreakWarning = GameManager.MenuManager.HUD.transform.Find("AutoBreak").gameObject;
    }


    void OnTriggerEnter(Collider collider)
    {
        otherCollider = collider;
        if (collider.tag.Contains("TrafficCarCollider"))
        {
            TrafficCar otherTrafficCar = collider.transform.parent.GetComponent<TrafficCar>();

            // Compares the other car's front edge with the player's rear edge plus 0.05. For
            // example, with the player centred at z 10 and a half-length of 2, the limit is 8.05.
            // A car centred at 5 with a half-length of 2 has its front at 7, so it counts as
            // behind the player and goes to the else branch.
            if ((collider.bounds.center.z + otherTrafficCar.HalfSizeOfTheCarZ) > ((carCollider.bounds.center.z - halfVehicleSizeZ) + 0.05f))
            {
                // A closing speed above 20 ends the game at once in these two modes. In other
                // modes it falls through to the normal crash handling.
                if ((GameManager.Player.SpeedWithoutEffects - otherTrafficCar.actualSpeed) > 20)
                {
                    if ((GameManager.gameMode == GameManager.GameMode.Offline) ||
                        (GameManager.gameMode == GameManager.GameMode.TwoWay)) //Enable this for tutorial
                    {
                        FinishTheGame();
                        return;
                    }
                }

                // A slow-down already in progress blocks a new one, because AutoBreak is only
                // cleared when that coroutine finishes.
                if (!GameManager.Player.AutoBreak)
                {
                    StartCoroutine(WaitForCrash(collider, false));
                }
            }
            else
            {
                // Keeps a car that is behind the player just slower than the player, so it drops
                // back.
                otherTrafficCar.ChangeSpeed(GameManager.Player.SpeedWithoutEffects - 2);
            }
        }
        else if (collider.tag.Contains("RabbitCar")) //Screen shake for rabbit
        {
            // The rabbit counts as ahead when its rear edge is at least the player's front edge
            // minus 0.1.
            if ((collider.bounds.center.z - collider.transform.parent.GetComponent<TrafficCar>().HalfSizeOfTheCarZ) >= ((carCollider.bounds.center.z + halfVehicleSizeZ) - 0.1f))
            {
                if (!GameManager.Player.AutoBreak)
                {
                    StartCoroutine(WaitForCrash(collider, true));
                    // Uses Speed, not SpeedWithoutEffects. The int Range excludes its upper bound,
                    // so a difference of 30 deals 30 to 59 damage.
                    int speed = (int)(GameManager.Player.Speed - collider.transform.parent.GetComponent<TrafficCar>().actualSpeed);
                    collider.transform.parent.GetComponent<RabbitCar>().DecreaseHealth(UnityEngine.Random.Range(speed, speed * 2), 1);
                }
                collider.transform.parent.GetComponent<RabbitCar>().PlayerIsClose(10);
            }
            else if ((collider.bounds.center.z + collider.transform.parent.GetComponent<TrafficCar>().HalfSizeOfTheCarZ) < ((carCollider.bounds.center.z - halfVehicleSizeZ) + 0.05f))
            {
                collider.transform.parent.GetComponent<RabbitCar>().DecreaseHealth(UnityEngine.Random.Range(50, 100), -1);
            }
            else
            {
                // Side contact: lateral movement is locked towards the side the rabbit is on, true
                // when it is to the right (greater x).
                if (collider.bounds.center.x > carCollider.bounds.center.x)
                {
                    LockUnlockCall(true);
                }
                else
                {
                    LockUnlockCall(false);
                }
                collider.transform.parent.GetComponent<RabbitCar>().DecreaseHealth(UnityEngine.Random.Range(20, 40), 0);
            }
        }
    }


    void FinishTheGame()
    {
        GameManager.instance.GameOver();
    }

    // Wait car to crash. Crash means, wait to change lane of the collided car to the left or right.
    IEnumerator WaitForCrash(Collider collider, bool isRabbit) // If the car from back is a Rabbit vehicle
    {
        // Marks the traffic car as crashed. LogicCollision reads this flag when the car then meets
        // other traffic.
        vehicleEngine.onCrash.Invoke(); // Invoke on crash event
        trafficCar = collider.transform.parent.GetComponent<TrafficCar>();
        trafficCar.CrashOccured = true;

        if ((GameManager.gameMode == GameManager.GameMode.Offline) ||
        (GameManager.gameMode == GameManager.GameMode.TwoWay)) //Enable this for tutorial
        {
            // In these modes, a car that has almost stopped (speed 1 or less) counts as a wreck
            // and ends the game instead of triggering auto-brake.
            if (trafficCar.actualSpeed <= 1) // It is crashed. Finish the game
            {
                FinishTheGame();
                yield return new WaitForSeconds(1);
                yield break;
            }
        }

        // The car is ahead in the same lane. A normal car is set 2 faster than the player so it
        // pulls away while the player brakes with no steering.
        if ((collider.bounds.center.z - collider.transform.parent.GetComponent<TrafficCar>().HalfSizeOfTheCarZ) >= ((carCollider.bounds.center.z + halfVehicleSizeZ) - 0.1f))
        {
            if (!isRabbit) // BMW, coming from same lane
            {
                trafficCar.ChangeSpeed(GameManager.Player.SpeedWithoutEffects + 2);
                StartCoroutine(SlowDownTrafficCarWithSteer(0));
            }
            else // If car coming from back is a rabbit car and same lane
            {
                StartCoroutine(SlowDownTrafficCarWithSteerRabbit(0));
            }
        }
        else
        {
            // Equal x counts as the car being on the left for the lock, yet steer -1 is chosen
            // below. Otherwise the lock side and the steer direction move away from each other.
            if (collider.bounds.center.x > carCollider.bounds.center.x)
            {
                LockUnlockCall(true);
            }
            else
            {
                LockUnlockCall(false);
            }
            if (collider.bounds.center.x < carCollider.bounds.center.x)
            {
                StartCoroutine(SlowDownTrafficCarWithSteer(1));
            }
            else
            {
                StartCoroutine(SlowDownTrafficCarWithSteer(-1));
            }
        }
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Stops any earlier lock coroutine first, so at most one lock is timing out at a time.
    /// </summary>
    void LockUnlockCall(bool condition)
    {
        if (barrierIEnum != null)
        {
            StopCoroutine(barrierIEnum);
        }
        barrierIEnum = LockUnlockIEnum(condition);
        StartCoroutine(barrierIEnum);
    }


    IEnumerator LockUnlockIEnum(bool condition)
    {
        // Clears any previous lock before applying the new one. The lock then lasts 0.1 s and both
        // the movement and the speed are released.
        GameManager.LevelManager.UnlockTheMovement();
        GameManager.Player.VehicleEngine.UnlockTheSpeed();
        GameManager.LevelManager.LockTheMovement(condition);

        yield return new WaitForSeconds(0.1f);

        GameManager.LevelManager.UnlockTheMovement();
        GameManager.Player.VehicleEngine.UnlockTheSpeed();
    }


    // Slow down the car, if its not rabbit car
    IEnumerator SlowDownTrafficCarWithSteer(int steerVal)
    {
        GameManager.Player.AutoSteer = steerVal;
        GameManager.Player.AutoBreak = true;

        autoBreakWarning.SetActive(true);
        trafficCar.SlowDownTheTrafficCar(0);
        // Polls every 0.2 s until the player is down to 20 or below.
        while (GameManager.Player.SpeedWithoutEffects > 20)
        {
            yield return new WaitForSeconds(0.2f);
        }
        // Holds the brake a little longer, based on the braking value. If it returns 2.5, the wait
        // is 2 s. After that, the warning is hidden and control returns to the player.
        yield return new WaitForSeconds(5 / GameManager.Player.VehicleEngine.GetBrakingDistanceAccelerationMatrix());
        autoBreakWarning.SetActive(false);
        GameManager.Player.AutoBreak = false;
        GameManager.Player.AutoSteer = 0;
    }

    //These lines are used, if car coming from back is a Rabbit car
    IEnumerator SlowDownTrafficCarWithSteerRabbit(int steerVal)
    {
        GameManager.Player.AutoSteer = steerVal;
        GameManager.Player.AutoBreak = true;

        // The rabbit variant records the starting speed and halts once the player drops to 60% of
        // it. For example, from 100 it stops at 60 or below. It shows no warning.
        float speedOfThePlayer = GameManager.Player.SpeedWithoutEffects;
        trafficCar.SlowDownTheTrafficCar(GameManager.Player.SpeedWithoutEffects / 2);
        while (GameManager.Player.SpeedWithoutEffects > (speedOfThePlayer * 3 / 5))
        {
            yield return new WaitForSeconds(0.2f);
        }
        GameManager.Player.AutoBreak = false;
        GameManager.Player.AutoSteer = 0;
    }
}
