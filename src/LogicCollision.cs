/*
 * Sits on a child of a traffic car and reacts when that car's trigger meets other traffic, a
 * rabbit car or the player. Most cases act only when this car is behind the other one, matching
 * its speed to just below the car ahead. Crash flags set by CollisionDetector spread backwards
 * through the queue, so following cars slow and show flashers. Cars outside the creation range are
 * destroyed instead. Brake lights go on for 5 s through TurnOnOffBrakes.
 */
using UnityEngine;
using System.Collections;

public class LogicCollision : MonoBehaviour
{

    TrafficCar trafficCar;
    TrafficCar trafficCar2;

    void OnEnable()
    {
        // OnEnable runs on every re-enable, so a reused car gets its parent cached again and its
        // brake lights reset.
        trafficCar = transform.parent.GetComponent<TrafficCar>();
        trafficCar.TurnOffBrakes();
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Contains("TrafficCarCollider"))
        {
            trafficCar2 = collider.transform.parent.GetComponent<TrafficCar>();

            // Out of the creation range, the collision is not resolved; both cars are destroyed.
            if (trafficCar.TrafficCarCollider.bounds.center.z > GameManager.instance.RangeForCreation ||
                trafficCar.TrafficCarCollider.bounds.center.z < GameManager.instance.RangeForCreationBack)
            {
                trafficCar2.DestroyTheTrafficCar();
                trafficCar.DestroyTheTrafficCar();
            }
            else if (trafficCar.TrafficCarCollider.bounds.center.z < trafficCar2.TrafficCarCollider.bounds.center.z)
            {
                // Player auto-brake is checked in this first branch, so it takes precedence. While
                // it is active, a car behind always becomes crashed and follows at 2 below the car
                // ahead.
                if ((!trafficCar.CrashOccured && trafficCar2.CrashOccured) || GameManager.Player.AutoBreak)
                {
                    trafficCar.CrashOccured = true;
                    trafficCar.ChangeSpeed(trafficCar2.actualSpeed - 2);
                    trafficCar.SlowDownTheTrafficCar(0);
                    StartCoroutine(TurnOnOffBrakes(trafficCar));
                    StartCoroutine(trafficCar.TurnFlashersOn());
                }
                else if (!trafficCar2.CrashOccured && trafficCar.CrashOccured)
                {
                    trafficCar2.CrashOccured = true;
                    trafficCar2.ChangeSpeed(trafficCar.actualSpeed + 2);
                    trafficCar2.SlowDownTheTrafficCar(0);
                    StartCoroutine(TurnOnOffBrakes(trafficCar2));
                    StartCoroutine(trafficCar2.TurnFlashersOn());
                }
                else if (trafficCar2.CrashOccured && trafficCar.CrashOccured)
                {
                    // If both cars are crashed and the one ahead is below 20, both stop dead.
                    // Otherwise the car ahead slows and this one follows at its speed minus 2.
                    if (trafficCar2.actualSpeed < 20)
                    {
                        trafficCar.ChangeSpeed(0);
                        trafficCar2.ChangeSpeed(0);
                        StartCoroutine(TurnOnOffBrakes(trafficCar));
                        StartCoroutine(trafficCar.TurnFlashersOn());
                        StartCoroutine(TurnOnOffBrakes(trafficCar2));
                        StartCoroutine(trafficCar2.TurnFlashersOn());
                    }
                    else
                    {
                        trafficCar2.SlowDownTheTrafficCar(0);
                        trafficCar.ChangeSpeed(trafficCar2.actualSpeed - 2);
                        trafficCar.SlowDownTheTrafficCar(0);
                        StartCoroutine(TurnOnOffBrakes(trafficCar));
                        StartCoroutine(trafficCar.TurnFlashersOn());
                        StartCoroutine(TurnOnOffBrakes(trafficCar2));
                        StartCoroutine(trafficCar2.TurnFlashersOn());
                    }
                }
                else if (trafficCar2.actualSpeed > 0.5f)
                {
                    trafficCar.ChangeSpeed(trafficCar2.actualSpeed - 2);
                    StartCoroutine(TurnOnOffBrakes(trafficCar));
                }
                else
                {
                    trafficCar.ChangeSpeed(0);
                    StartCoroutine(TurnOnOffBrakes(trafficCar));
                    StartCoroutine(trafficCar.TurnFlashersOn());
                }
            }
        }
        else if (collider.tag.Contains("RabbitCar"))
        {
            trafficCar2 = collider.transform.parent.GetComponent<TrafficCar>();
            if (trafficCar.TrafficCarCollider.bounds.center.z > GameManager.instance.RangeForCreation ||
                trafficCar.TrafficCarCollider.bounds.center.z < GameManager.instance.RangeForCreationBack)
            {
                // Only this car is destroyed here; the rabbit is left alone.
                trafficCar.DestroyTheTrafficCar();
            }
            else if (trafficCar.TrafficCarCollider.bounds.center.z < trafficCar2.TrafficCarCollider.bounds.center.z)
            {
                // This branch tests this car's own speed, not the rabbit's, before following at
                // the rabbit's speed minus 2.
                if (trafficCar.actualSpeed > 0.5f)
                {
                    trafficCar.ChangeSpeed(trafficCar2.actualSpeed - 2);
                    StartCoroutine(TurnOnOffBrakes(trafficCar));
                }
                else
                {
                    trafficCar.ChangeSpeed(0);
                    StartCoroutine(TurnOnOffBrakes(trafficCar));
                    StartCoroutine(trafficCar.TurnFlashersOn());
                }
            }
        }
        else if (collider.tag.Contains("Player"))
        {
            if (trafficCar.TrafficCarCollider.bounds.center.z < collider.bounds.center.z)
            {
                // Only a faster car behind the player is slowed, to 2 below the player's speed. A
                // slower car is left alone.
                if (trafficCar.actualSpeed > GameManager.Player.SpeedWithoutEffects)
                {
                    if (trafficCar.actualSpeed > 0.5f)
                    {
                        trafficCar.ChangeSpeed(GameManager.Player.SpeedWithoutEffects - 2);
                        StartCoroutine(TurnOnOffBrakes(trafficCar));
                    }
                    else
                    {
                        trafficCar.ChangeSpeed(0);
                        StartCoroutine(TurnOnOffBrakes(trafficCar));
                        StartCoroutine(trafficCar.TurnFlashersOn());
                    }
                }
            }
        }
    }


    /// <summary>
    /// Each call keeps the lights on for its own 5 s. Overlapping calls each turn them off when
    /// their own wait ends.
    /// </summary>
    IEnumerator TurnOnOffBrakes(TrafficCar trafficCar)
    {
        trafficCar.TurnOnBrakes();
        yield return new WaitForSeconds(5);
        trafficCar.TurnOffBrakes();
    }
}
