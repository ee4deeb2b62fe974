/*
 * Drives 3D needles for speed and engine RPM each frame. Each needle is rotated by the change in
 * its value since the last frame times a multiplier, instead of being set to an absolute angle. As
 * a result, the needle pose at Start corresponds to a value of 0. In digital mode, floored speed
 * text replaces the speed needle, while the RPM needle still turns.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class GaugeBar : MonoBehaviour
{
    public bool digitalSpeedometer;

    Transform consoleLineRPM;
    Transform consoleLineSpeed;

    UnityEngine.UI.Text consoleDigitalSpeed;

    float rotationValSpeed;
    float rotationValRPM;

    float prevSpeed;
    float prevRPM;

    VehicleEngine vehicleEngine;
    VehicleAudioNew vehicleAudioNew;

    public float rotationValMult = 4.2f;
    public float rotationValRPMMult = 0.032f;

    // Use this for initialization
    void Start()
    {
        vehicleEngine = GameManager.Player.VehicleEngine;
        vehicleAudioNew = vehicleEngine.transform.GetComponent<VehicleAudioNew>();


        consoleLineRPM = transform.GetChild(0);
        consoleLineSpeed = transform.GetChild(1);
        // The child order is fixed: 0 is the RPM needle, 1 is the speed needle, and child 0 of
        // child 2 holds the digital text.
        if (digitalSpeedometer)
            consoleDigitalSpeed = transform.GetChild(2).GetChild(0).GetComponent<UnityEngine.UI.Text>();
        rotationValSpeed = 0;
        prevSpeed = 0;

        rotationValRPM = 0;
        prevRPM = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (digitalSpeedometer)
        {
            // Flooring happens before Abs, so -3.7 shows as 4.
            consoleDigitalSpeed.text = Mathf.Abs(Mathf.FloorToInt(vehicleEngine.Speed)).ToString();
        }
        else
        {
            ////////////// SPEED
            rotationValSpeed = (vehicleEngine.Speed - prevSpeed) * rotationValMult;

            consoleLineSpeed.Rotate(Vector3.up * rotationValSpeed);
            prevSpeed = vehicleEngine.Speed;
        }


        ////////////// RPM
        // final gear reached
        if (vehicleAudioNew.simulatedGear >= vehicleAudioNew.engine.gears)
        {
            // At or past the last gear, the needle shows the mean of simulated RPM and
            // gearDownRpm. For example, 6000 and 3000 give 4500. prevRPM stores the same blend so
            // the next delta is consistent.
            rotationValRPM = ((vehicleAudioNew.simulatedEngineRpm / 2 + vehicleAudioNew.engine.gearDownRpm / 2) - prevRPM) * rotationValRPMMult;

            consoleLineRPM.Rotate(Vector3.up * rotationValRPM);
            prevRPM = vehicleAudioNew.simulatedEngineRpm / 2 + vehicleAudioNew.engine.gearDownRpm / 2;
        }
        // gear up happening
        else
        {
            // For example, going from 2000 to 2500 RPM gives 500 × 0.032 = 16 degrees this frame.
            rotationValRPM = (vehicleAudioNew.simulatedEngineRpm - prevRPM) * rotationValRPMMult;

            consoleLineRPM.Rotate(Vector3.up * rotationValRPM);
            prevRPM = vehicleAudioNew.simulatedEngineRpm;


        }
    }
}
