/*
 * Horn powerup: plays a truck or car horn, toggles the vehicle lights, then casts two forward rays
 * at fixed lateral offsets to find traffic cars ahead and asks each car hit to change lane. A hit
 * on the +x ray gets ChangeLane(1) and a hit on the -x ray gets ChangeLane(-1). A single car hit
 * by both rays gets ChangeLane(0). Applying it does not report completion to PowerupManager, and
 * Cancel does nothing.
 */
using SimpleTween;
using UnityEngine;

public class HornFlasher : Powerup
{
    //SimpleTween tween variable
    private SimpleTween.Tween tween;
    private SimpleTween.Tween tween2;
    
    private Camera helmetCamera;
    private bool isTruck;
    private RaycastHit car_hit;
    private RaycastHit car_hit2;
    [Tooltip("Factor by which to slow down time")]
    public float speedFactor = 0.5f;

    [Tooltip("Duration of the effect")]
    public float duration = 5.0f;

    [Tooltip("Fade in/out time for the effect")]
    public float fadeTime = 0.5f;
    [Tooltip("Fade in/out time for the effect")]
    public float fadeTimeOut = 2.5f;

    [Tooltip("Amount of credits to award the player for collecting the powerup")]
    public int creditBonus = 200;

    public float length = 25;
    public LayerMask car_mask = 0x000B;

    void Awake()
    {
        // Defaults to the car horn, so IsTruck must be set after Awake to get the truck horn.
        isTruck = false;
    }

    public override void ApplyPowerup()
    {
        if (isTruck)
        {
            // play the sound for the horn
            SoundManager.PlayBonusSfx(SoundManager.truckHornAudio);
        }
        else
        {
            // play the car sound for the horn.
            SoundManager.PlayBonusSfx(SoundManager.carHornAudio);
        }

        GameManager.Player.VehicleLightManager.SelectorOnOff();

        Vector3 start1 = new Vector3(0.75f, 0.5f, 0.0f);
        // The ray's reach grows with speed: length 25 at speed 30 gives a direction of (0, 0, 40),
        // so the ray is cast 40 units ahead.
        Vector3 end1 = new Vector3(0.75f, 0.5f, length + GameManager.Player.SpeedWithoutEffects / 2.0f) - start1;
        
        Debug.DrawRay(start1, end1, Color.red);

        bool car1Detected = Physics.Raycast(start1, end1, out car_hit, end1.magnitude, car_mask);

        Vector3 start2 = new Vector3(-0.75f, 0.5f, 0.0f);
        Vector3 end2 = new Vector3(-0.75f, 0.5f, length + GameManager.Player.SpeedWithoutEffects / 2.0f) - start2;

        bool car2Detected = Physics.Raycast(start2, end2, out car_hit2, end2.magnitude, car_mask);

        if (car1Detected && car2Detected)
        {
            // When both rays hit the same collider, one car spans both offsets, so it gets a
            // single ChangeLane(0) instead of two opposing calls.
            if (car_hit.collider != car_hit2.collider)
            {
                // The collider is expected on a child of the object that carries TrafficCar.
                car_hit.collider.transform.parent.GetComponent<TrafficCar>().ChangeLane(1);
                car_hit2.collider.transform.parent.GetComponent<TrafficCar>().ChangeLane(-1);
            }
            else
            {
                car_hit.collider.transform.parent.GetComponent<TrafficCar>().ChangeLane(0);
            }
        }
        else if (car1Detected)
        {
            car_hit.collider.transform.parent.GetComponent<TrafficCar>().ChangeLane(1);
        }
        else if (car2Detected)
        {
            car_hit2.collider.transform.parent.GetComponent<TrafficCar>().ChangeLane(-1);
        }
    }

    public override void Cancel()
    {
    }

    public bool IsTruck {
        get { return isTruck; }
        set { isTruck = value; }
    }
}
