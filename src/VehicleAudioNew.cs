// On the player's car beside VehicleEngine: its "Audio/Engine" and "Audio/Impact" children carry AudioSources.
// Simulates a gearbox from the engine's speed for the sound and the gauges, and answers the engine's impact and
// crash events.
using System;
using UnityEngine;

public class VehicleAudioNew : MonoBehaviour
{
    [Serializable]
    public class EngineData
    {
        public int gears = 5;
        public float speedPerGear = 40f;
        public float idleRpm = 1000f;
        public float gearDownRpm = 4500f;
        public float maxRpm = 8000f;
    }

    public EngineData engine = new EngineData();
    public AudioClip impactClip;
    public int simulatedGear = 1;
    public float simulatedEngineRpm;

    VehicleEngine vehicleEngine;
    AudioSource engineAudio;
    AudioSource impactAudio;
    WheelAudioDataNew bumpData = new WheelAudioDataNew();

    void Awake()
    {
        vehicleEngine = GetComponent<VehicleEngine>();
        engineAudio = transform.Find("Audio/Engine").GetComponent<AudioSource>();
        impactAudio = transform.Find("Audio/Impact").GetComponent<AudioSource>();
        simulatedEngineRpm = engine.idleRpm;
        // The engine invokes these without a null check.
        vehicleEngine.onImpact += OnImpact;
        vehicleEngine.onCrash += OnCrash;
    }

    void Start()
    {
        engineAudio.Play();
    }

    void Update()
    {
        // Each gear spans speedPerGear; its RPM climbs from gearDownRpm (idle in first) to maxRpm, the last gear
        // keeps climbing until maxRpm.
        float speed = Mathf.Abs(vehicleEngine.Speed);
        simulatedGear = Mathf.Clamp((int)(speed / engine.speedPerGear) + 1, 1, engine.gears);
        float t = Mathf.Clamp01((speed - (simulatedGear - 1) * engine.speedPerGear) / engine.speedPerGear);
        float targetRpm = Mathf.Lerp(simulatedGear == 1 ? engine.idleRpm : engine.gearDownRpm, engine.maxRpm, t);
        simulatedEngineRpm = Mathf.Lerp(simulatedEngineRpm, targetRpm, Mathf.Clamp01(Time.deltaTime * 8));

        engineAudio.pitch = 0.5f + simulatedEngineRpm / engine.maxRpm;
        engineAudio.volume = 0.6f + 0.4f * Mathf.Abs(vehicleEngine.ThrottleInput);
    }

    void OnImpact()
    {
        // A bump within half a second of the last one is not played again.
        if (Time.time - bumpData.lastWheelBumpTime < 0.5f && bumpData.lastWheelBumpTime > 0)
            return;
        bumpData.lastWheelBumpTime = Time.time;
        impactAudio.clip = impactClip;
        impactAudio.volume = Mathf.Clamp01(vehicleEngine.LocalImpactVelocityMagnitude / 30f);
        impactAudio.Play();
    }

    void OnCrash()
    {
        SoundManager.PlaySfx(SoundManager.carCrashAudio);
    }
}
