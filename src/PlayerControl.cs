// On the player's car root, with VehicleEngine, VehicleCameraControllerClass, VehicleLightManager,
// CustomizationForGame, CollisionDetector, VehicleAudioNew and a Rigidbody; its trigger collider is the child
// Visuals/VehicleCollider (tag PlayerCollider). Input comes from the CrossPlatformManager on the scene object
// "CrossPlatform": axes "Horizontal" (steer) and "Vertical" (throttle, brake below 0). Pickups are on layer "Powerup".
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    public float steerSpeed;

    float speedWithoutEffects;
    float speedMultiplier = 1f;
    float steer;
    bool autoBreak, autoSpeed, slowDown;
    int autoSteer;

    VehicleEngine vehicleEngine;
    VehicleCameraControllerClass vehicleCameraController;
    VehicleLightManager vehicleLightManager;
    CrossPlatformManager crossPlatformManager;

    public float Speed { get { return speedWithoutEffects * speedMultiplier; } }
    public float SpeedWithoutEffects { get { return speedWithoutEffects; } set { speedWithoutEffects = value; } }
    public float SpeedMultiplier { get { return speedMultiplier; } set { speedMultiplier = value; } }
    public float Steer { get { return steer; } }
    public bool AutoBreak { get { return autoBreak; } set { autoBreak = value; } }
    public int AutoSteer { get { return autoSteer; } set { autoSteer = value; } }
    public bool AutoSpeed { get { return autoSpeed; } set { autoSpeed = value; } }
    public bool SlowDown { get { return slowDown; } set { slowDown = value; } }
    public VehicleEngine VehicleEngine { get { return vehicleEngine; } }
    public VehicleCameraControllerClass VehicleCameraController { get { return vehicleCameraController; } }
    public VehicleLightManager VehicleLightManager { get { return vehicleLightManager; } }
    public GameObject VehicleModel { get { return gameObject; } }

    void Awake()
    {
        vehicleEngine = GetComponent<VehicleEngine>();
        vehicleCameraController = GetComponent<VehicleCameraControllerClass>();
        vehicleLightManager = GetComponent<VehicleLightManager>();
    }

    void Start()
    {
        crossPlatformManager = GameObject.Find("CrossPlatform").GetComponent<CrossPlatformManager>();
        autoSpeed = SaveManager.GetAutoSpeedOption();
    }

    void Update()
    {
        steer = 0;
        if (GameManager.CurrentState != GameManager.GameState.Playing)
            return;

        float horizontal = crossPlatformManager.GetAxis("Horizontal");
        float vertical = crossPlatformManager.GetAxis("Vertical");

        // Auto brake brakes fully; a barrier's drag brakes gently down to 40; auto speed holds the throttle unless braking.
        float throttle = autoSpeed && vertical >= 0 ? 1 : vertical;
        if (autoBreak)
            throttle = -1;
        else if (slowDown && speedWithoutEffects > 40)
            throttle = Mathf.Min(throttle, -0.3f);
        vehicleEngine.ThrottleInput = throttle;
        // The engine steps RPM per call; scaled to 50 calls a second whatever the frame rate.
        vehicleEngine.ChangeGear(throttle * Time.deltaTime * 50);

        // Positive steers right (the road moves left); auto steer takes over while it runs or the car auto-brakes.
        steer = (autoBreak || autoSteer != 0 ? autoSteer : horizontal) * steerSpeed;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("NewRecord"))
            GameManager.MenuManager.HUD.OnNewRecord();
        if (other.gameObject.layer != LayerMask.NameToLayer("Powerup"))
            return;
        PowerupCollectable collectable = other.GetComponent<PowerupCollectable>();
        if (collectable != null)
            collectable.OnCollected();
    }
}
