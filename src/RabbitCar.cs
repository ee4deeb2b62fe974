/*
 * Drives the police-chase rabbit, a TrafficCar that paces itself around the player. A loop started
 * in OnEnable calls ControlTheFront about every 0.1 s. That method raycasts ahead to dodge or
 * follow cars, starts the HUD escape countdown when the rabbit strays too far, and applies the
 * target speed held in tempTiltVal. Crashes, PlayerIsClose and collisions all work by moving
 * tempTiltVal, while crashOccured and playerIsClose stop the in-range easing from fighting them.
 */
using System.Collections;
using UnityEngine;

public class RabbitCar : TrafficCar {

    public LayerMask car_mask;
    
    float tiltSpeed = 5;
    float lenght = 35;

    Vector3 rayStartPos;
    Vector3 rayDirection;
    RaycastHit car_hit;
    RaycastHit car_hit2;

    /// <summary>
    /// Handles for the player-close easing, the escape countdown and the main control loop, kept so
    /// that each can be stopped.
    /// </summary>
    IEnumerator instanceIEnumR, instanceIEnumR2, instanceIEnumRMain;

    bool playerIsClose;
    /// <summary>
    /// Target speed that ControlTheFront passes to ChangeSpeed on every tick.
    /// </summary>
    float tempTiltVal;

    int health;

    public override void ChangeSpeed(float actualSpeed)
    {
        base.ChangeSpeed(actualSpeed);
    }

    void ControlTheFront()
    {
        rayStartPos = transform.localPosition + new Vector3(0, .5f, halfSizeOfTheCar);
        // Reduces to (0, 0.5, lenght), a ray pointing forward and slightly up from the car's
        // front.
        rayDirection = rayStartPos + new Vector3(0, 0.5f, lenght) - rayStartPos;

        Debug.DrawRay(rayStartPos, rayDirection, Color.red);

        if (Physics.Raycast(rayStartPos, rayDirection, out car_hit, rayDirection.magnitude, car_mask))
        {
            // Reacts only while no lane change is running. It first tries its own lane change,
            // then asks the car in front to move, then matches that car's speed minus 2. For
            // anything else the mask hits, it falls back to the player's speed minus 2.
            if (instanceIEnumMovePosition == null)
            {
                if (!ChangeLane(0))
                {
                    if(car_hit.collider.name.Contains("TrafficCollider") && car_hit.collider.transform.parent.GetComponent<TrafficCar>().ChangeLane(0))
                    {
                        // Nothing..
                    }
                    else if(car_hit.collider.name.Contains("TrafficCollider"))
                        ChangeSpeed(car_hit.collider.transform.parent.GetComponent<TrafficCar>().actualSpeed - 2f);
                    else
                        ChangeSpeed(GameManager.Player.SpeedWithoutEffects - 2f);
                }
            }
        }
        else if (!playerIsClose)
        {
            // Beyond twice either creation range, the escape countdown starts unless one is
            // already running.
            if(transform.localPosition.z > GameManager.instance.RangeForCreation * 2)
            {
                CheckRabbitOut();
            }
            else if (transform.localPosition.z < GameManager.instance.RangeForCreationBack * 2)
            {
                CheckRabbitOut();
            }
            else
            {
                // Back in range, so any running escape countdown is stopped, and a new one may start.
                if (instanceIEnumR2 != null)
                {
                    StopCoroutine(instanceIEnumR2);
                    instanceIEnumR2 = null;
                }

                if (!crashOccured)
                {
                    // Eases toward 10 above its base speed when slower than the player and 10
                    // below otherwise. With base 80 and the player at 100 the target is 90,
                    // closing 5 × deltaTime of the gap each tick.
                    if (initialActualSpeed < GameManager.Player.SpeedWithoutEffects)
                        tempTiltVal = Mathf.Lerp(tempTiltVal, initialActualSpeed + 10, tiltSpeed * Time.deltaTime);
                    else
                        tempTiltVal = Mathf.Lerp(tempTiltVal, initialActualSpeed - 10, tiltSpeed * Time.deltaTime);
                }
            }
        }

        if (GameManager.MenuManager != null && GameManager.MenuManager.HUD && GameManager.MenuManager.HUD.DistanceWithThiefPanel)
        {
            GameManager.MenuManager.HUD.DistanceWithThiefPanel.ChangeDistanceValue(transform.localPosition.z);
        }

        // Runs on every tick, so the speed always ends up following tempTiltVal.
        ChangeSpeed(tempTiltVal);
    }

    void CheckRabbitOut()
    {
        if (instanceIEnumR2 == null)
        {
            instanceIEnumR2 = CheckRabbitOutTime();
            StartCoroutine(instanceIEnumR2);
        }
    }

    IEnumerator CheckRabbitOutTime()
    {
        yield return GameManager.MenuManager.HUD.DistanceWithThiefPanel.UpdateRemainingTime();
        // Cleared once the panel's countdown finishes, so CheckRabbitOut can start another.
        instanceIEnumR2 = null;
    }

    public override void SlowDownTheTrafficCar(float endValue)
    {
        // Coroutines cannot start on an inactive object, so the slowdown is skipped then; a
        // running slowdown is replaced.
        if (isActiveAndEnabled)
        {
            if (instanceIEnum != null)
                StopCoroutine(instanceIEnum);

            instanceIEnum = SlowDownTrafficCar(endValue);
            StartCoroutine(instanceIEnum);
        }
    }

    public void DestroyJobs(int fromWhere)
    {
        // A fromWhere of zero or less also stops the control loop; positive values leave it
        // running.
        if (instanceIEnumRMain != null && fromWhere <= 0)
            StopCoroutine(instanceIEnumRMain);

        TurnOnBrakes();
        StartCoroutine(TurnFlashersOn());
        ChangeSpeed(0);

        StartCoroutine(FlashObject());
    }

    protected override IEnumerator SlowDownTrafficCar(float endValue)
    {
        // Blocks PlayerIsClose and the in-range easing until this routine ends.
        crashOccured = true;

        // The player-close easing is cut short, so its flag is cleared here instead.
        if (instanceIEnumR != null)
        {
            StopCoroutine(instanceIEnumR);
            playerIsClose = false;
        }

        float startTime = Time.time;
        // After a crash the target jumps to 20 above the player's speed, then eases toward 30
        // above its base speed.
        tempTiltVal = GameManager.Player.SpeedWithoutEffects + 20;

        float overTime = GameManager.Player.VehicleEngine.GetBrakingDistanceAccelerationMatrix();

        TurnOnBrakes();

        yield return new WaitForSeconds(1);

        TurnOffBrakes();

        // overTime counts from startTime, so the one-second brake wait is part of it. An overTime
        // of 1 s or less skips the easing.
        while (Time.time < startTime + overTime)
        {
            tempTiltVal = Mathf.Lerp(tempTiltVal, initialActualSpeed + 30, (Time.time - startTime) / overTime);
            yield return null;
        }

        tempTiltVal = initialActualSpeed + 30;
        crashOccured = false;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (instanceIEnumRMain != null)
            StopCoroutine(instanceIEnumRMain);

        // Restarted on every enable, so a respawned rabbit gets a fresh loop, health of 100 and a
        // target equal to its base speed.
        instanceIEnumRMain = ControlTheWay();
        StartCoroutine(instanceIEnumRMain);

        tempTiltVal = initialActualSpeed;
        playerIsClose = false;

        health = 100;

        if (GameManager.MenuManager.HUD.HealthBarPanel != null)
        {
            GameManager.MenuManager.HUD.HealthBarPanel.OnRabbitHit(health, 2f);
        }

        overTimeMult = 0.75f;
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag.Contains("TrafficCarCollider"))
        {
            otherTrafficCar = collision.collider.transform.parent.GetComponent<TrafficCar>();

            // Outside the creation ranges, the rabbit clears the other car out of its way.
            if (transform.localPosition.z > GameManager.instance.RangeForCreation ||
                transform.localPosition.z < GameManager.instance.RangeForCreationBack)
            {
                otherTrafficCar.DestroyTheTrafficCar();
            }
            else
            {
                // A car ahead sets the rabbit's speed and target 2 below its own. A car behind is
                // nudged 2 faster and then slowed toward 0.
                if (collision.collider.bounds.center.z > transform.localPosition.z)
                {
                    ChangeSpeed(otherTrafficCar.actualSpeed - 2);
                    tempTiltVal = otherTrafficCar.actualSpeed - 2;
                }
                else
                {
                    otherTrafficCar.ChangeSpeed(otherTrafficCar.actualSpeed + 2);
                    otherTrafficCar.SlowDownTheTrafficCar(0);
                }
            }
        }
    }



    public void DecreaseHealth(int healthVal, int fromWhere)
    {
        health -= healthVal;

        if (GameManager.MenuManager.HUD.HealthBarPanel != null)
        {
            GameManager.MenuManager.HUD.HealthBarPanel.OnRabbitHit(health, 2f);
        }

        // The catch happens only once health goes below zero: from 100, hits of 30 leave 70, 40,
        // 10 and then -20.
        if (health < 0)
        {
            if(GameManager.instance.OnRabbitCatch != null)
                GameManager.instance.OnRabbitCatch(true);

            GameManager.LevelManager.CallAnotherRabbit(fromWhere);
        }
    }

    public void PlayerIsClose(float value)
    {
        if (instanceIEnumR != null)
            StopCoroutine(instanceIEnumR);

        if (!crashOccured)
        {
            // The easing is skipped while a crash slowdown runs.
            instanceIEnumR = PlayerIsCloseIEnum(initialActualSpeed + value);
            StartCoroutine(instanceIEnumR);
        }
    }

    IEnumerator PlayerIsCloseIEnum(float endValue)
    {
        playerIsClose = true;

        float startTime = Time.time;
        float overTime = 3;

        while (Time.time < startTime + overTime)
        {
            tempTiltVal = Mathf.Lerp(tempTiltVal, endValue, (Time.time - startTime) / overTime);
            yield return null;
        }

        playerIsClose = false;
    }

    IEnumerator ControlTheWay()
    {
        // Waits a frame so OnEnable finishes before the first check.
        yield return null;
        while (true)
        {
            ControlTheFront();
            yield return new WaitForSeconds(.1f);
            yield return new WaitForEndOfFrame();
        }
    }
}
