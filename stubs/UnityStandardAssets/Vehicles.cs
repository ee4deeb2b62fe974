// Stand-in for Unity's Standard Assets (not a rebuild): the car controller's steer angle, which
// the game's Mudguard reads; here nothing drives it, so it is a plain field.
namespace UnityStandardAssets.Vehicles.Car
{
    public class CarController : UnityEngine.MonoBehaviour
    {
        public float CurrentSteerAngle;
    }
}
