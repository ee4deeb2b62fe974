/*
 * A 2D speed-only gauge. A needle rotates about Vector3.back by the frame-to-frame speed change,
 * or a text shows the player's speed scaled by DistanceUnitMult. If no player exists at Start,
 * Update does nothing for the component's lifetime.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class GaugeBar2D : MonoBehaviour
{
    public bool digitalSpeedometer;

    Transform consoleLineSpeed;

    Text consoleDigitalSpeed;

    float rotationValSpeed;

    float prevSpeed;

    VehicleEngine vehicleEngine;

    // Player selection en valuesiyla değişiyor. true yaparsan milsaat, false yaparsan km saat oluyor
    float distanceUnitMult = 1f;

    public float rotationValMult = 1f;

    /// <summary>
    /// Scales only the digital text, not the needle rotation.
    /// </summary>
    public float DistanceUnitMult { get => distanceUnitMult; set => distanceUnitMult = value; }

    // Use this for initialization
    void Start()
    {
        // Checked only once. A player that appears later is never picked up because vehicleEngine
        // stays null.
        if (GameManager.Player != null)
        {
            vehicleEngine = GameManager.Player.VehicleEngine;
        }

        consoleLineSpeed = transform.Find("SpeedIndicator");
        if (digitalSpeedometer)
            consoleDigitalSpeed = transform.Find("SpeedText").GetComponent<Text>();
        rotationValSpeed = 0;
        prevSpeed = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (vehicleEngine != null)
        {
            if (digitalSpeedometer)
            {
                // Speed including effects is shown only while the multiplier is above 1. Otherwise
                // the speed without effects is used.
                if (GameManager.Player.SpeedMultiplier > 1)
                {
                    consoleDigitalSpeed.text = Mathf.Abs(Mathf.FloorToInt(GameManager.Player.Speed * distanceUnitMult)).ToString();
                }
                else
                {
                    consoleDigitalSpeed.text = Mathf.Abs(Mathf.FloorToInt(GameManager.Player.SpeedWithoutEffects * distanceUnitMult)).ToString();
                }
            }
            else
            {
                ////////////// SPEED
                rotationValSpeed = (vehicleEngine.Speed - prevSpeed) * rotationValMult;

                // The needle is rotated by the delta, so prevSpeed must be updated every frame to
                // keep the needle from drifting.
                consoleLineSpeed.GetComponent<RectTransform>().Rotate(Vector3.back * rotationValSpeed);
                prevSpeed = vehicleEngine.Speed;
            }
        }
    }

}
