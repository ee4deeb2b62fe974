/*
 * Simulates a geared engine for the player's vehicle. ChangeGear takes a throttle or brake input,
 * moves the RPM, shifts between gears 1 and 4 at RPM thresholds, and derives speed from RPM and
 * gear ratio. It then writes that speed and a steering speed to GameManager.Player. Customization
 * indexes must be assigned before Start turns them into multipliers. A coroutine pauses the game
 * after a minute spent at low speed.
 */
using System.Collections;
using UnityEngine;

public class VehicleEngine : MonoBehaviour
{
	public delegate void OnImpact ();

	public delegate void OnCrash ();
	
	private int[] customizationIndexes = new int[4];

	private float[] gearRatios = new float[6]
	{
		4.5f,
		2.6f,
		1.63f,
		1.2f,
		1.0f,
		3.3f
	};
	
	private float[] maxSpeedRatios = new float[6]
	{
		1.48f,
		1.21f,
		1.025f,
		0.89f,
		0.785f,
		0.702f
	};
	
	private float axleGearRatio = 8.0f;

	private float rpmMin = 3000.0f;
	private float rpmMax = 9000.0f;
	private float rpmIdle = 6500.0f;
	
	private float accelerationMult, brakeDistMult, steeringMult, nitroMult;

	public OnImpact onImpact;
	public OnCrash onCrash;

	bool processContacts = true;
	bool computeExtendedTireData = true;
	
	int wheelDataLength = 4;

	float localImpactVelocityMagnitude = 20.0f;
	float localDragVelocityMagnitude;
	float localCrashVelocityMagnitude = 28.0f;
	
	bool isHardImpact;
	bool isHardCrash;
	bool isHardDrag;
	bool lowSpeed;

	Transform carTransform;
	Vector3 carPosition;
	
	float speed;
	float rPM;
	int gear;
	
	float throttleInput;

	float speedLock = -1.0f; // -1.0f == none

	private void Start()
	{
		speed = 0.0f;
		rPM = 4000.0f;
		gear = 1;

		carTransform = transform;
		carPosition = transform.position;

		// Gear slot 4, the highest reachable, takes its ratio from the first customization index,
		// which must be 0 to 5; a lower ratio gives a higher speed at the same RPM.
		gearRatios[4] = maxSpeedRatios[customizationIndexes[0]];
		// Index 0 gives 0.6 and index 2 gives 1.0; braking is 3.7 plus 0.15 per step, nitro 1.2
		// plus 0.1 per step.
		accelerationMult = (customizationIndexes[1] * 0.2f) + 0.6f;
		brakeDistMult = (customizationIndexes[2] * 0.15f) + 3.7f;
		nitroMult = (customizationIndexes[3] * 0.1f) + 1.2f;
	}

	public void RefreshSteeringMult (int steeringIndex)
	{
		steeringMult = (steeringIndex * 0.09f) + 0.5f;
	}
	
	private float CalculateSpeed ()
	{
		if (speedLock >= 0.0f) return speedLock;
		
		// Because 0.00595 * 20 is 0.119, speed is 0.119 * RPM / (ratio * 8); in gear 1 (ratio 2.6)
		// at 4000 RPM that is 476 / 20.8, about 22.9. CalculateRPM is the exact inverse.
		return (float)((0.00595 * rPM * 20.0) / (gearRatios[gear] * axleGearRatio));
	}

	public void LockTheSpeed (float value)
	{
		speedLock = value;
	}

	public void UnlockTheSpeed()
	{
		speedLock = -1.0f;
	}

	private float CalculateRPM (float speed)
	{
		return (float)((speed * (gearRatios[gear] * axleGearRatio)) / 0.119);
	}

	public void ChangeGear (float RPMMult)
	{
		// RPM only moves while strictly between 3000 and 9000, or when the input pushes it back
		// inside from a limit.
		if (((rPM > rpmMin) && (rPM < rpmMax)) || ((RPMMult < 0 && rPM >= rpmMax) || (RPMMult > 0 && rPM <= rpmMin)))
		{
			switch (gear)
			{
				case 0:
					RPMMult *= 2.0f * accelerationMult;
					break;
				case 1:
					RPMMult *= 1.5f * accelerationMult;
					break;
				case 2:
					RPMMult *= 1.25f * accelerationMult;
					break;
				case 3:
					RPMMult *= 0.6f * accelerationMult;
					break;
				case 4:
					RPMMult *= 0.3f * accelerationMult;
					break;
			}

			if (RPMMult < 0)
			{
				RPMMult *= brakeDistMult;
			}
			
			// Example: gear 1, acceleration multiplier 0.6 and input 1 give 1 * 1.5 * 0.6 = 0.9,
			// so RPM rises by 0.9 * 150 / 2 = 67.5.
			rPM = rPM + (RPMMult * 150 / (gear + 1));
		}

		// Upshift happens at 6500 RPM, not at the 9000 ceiling; after either shift, RPM is
		// recomputed from the current speed so speed carries across the change.
		if (rPM >= rpmIdle && gear < 4)
		{
			++gear;
			rPM = CalculateRPM(GameManager.Player.SpeedWithoutEffects);
		}
		else if (rPM <= rpmMin && gear > 1)
		{
			--gear;
			rPM = CalculateRPM(GameManager.Player.SpeedWithoutEffects);
		}

		speed = CalculateSpeed();

		if (speed >= 50.0f && !isHardImpact)
		{
			isHardDrag = true;
			isHardImpact = true;
			isHardCrash = true;
		}
		else if (speed < 50.0f && isHardImpact)
		{
			isHardDrag = false;
			isHardImpact = false;
			isHardCrash = false;
		}

		// The coroutine sets lowSpeed itself, so this starts it once per slow spell; the
		// activeSelf check keeps it from starting on an inactive object.
		if (speed <= 20 && !lowSpeed && gameObject.activeSelf)
		{
			StartCoroutine("LowSpeedEnum");
		}
		else if (speed > 20 && lowSpeed && gameObject.activeSelf)
		{
			StopCoroutine("LowSpeedEnum");
			lowSpeed = false;
		}

		GameManager.Player.SpeedWithoutEffects = speed;
		// Steering speed is speed * steeringMult / 10 with a floor of 5: speed 100 at multiplier
		// 0.5 gives exactly 5.
		GameManager.Player.steerSpeed = (speed * steeringMult / 10) > 5.0f ? (speed * steeringMult / 10) : 5.0f;
	}

	IEnumerator LowSpeedEnum()
	{
		lowSpeed = true;

		yield return new WaitForSeconds(60.0f);

		GameManager.MenuManager.PauseGame();
		lowSpeed = false;
	}

	public float GetBrakingDistanceAccelerationMatrix()
	{
		return (20.0f / brakeDistMult);
	}

	public int[] CustomizationIndexes { get { return customizationIndexes; } set { customizationIndexes = value; } }

	public Transform CarTransform { get { return carTransform; } set { carTransform = value; } }

	public float RPM { get { return rPM; } set { rPM = value; } }

	public float Speed { get { return speed; } set { speed = value; } }

	public float ThrottleInput { get { return throttleInput; } set { throttleInput = value; } }

	public float LocalImpactVelocityMagnitude { get { return localImpactVelocityMagnitude; } set { localImpactVelocityMagnitude = value; } }

	public float LocalDragVelocityMagnitude { get { return localDragVelocityMagnitude; } set { localDragVelocityMagnitude = value; } }
	
	public bool IsHardImpact { get { return isHardImpact; } set { isHardImpact = value; } }

	public float LocalCrashVelocityMagnitude { get { return localCrashVelocityMagnitude; } set { localCrashVelocityMagnitude = value; } }

	public bool IsHardCrash { get { return isHardCrash; } set { isHardCrash = value; } }

	public Vector3 CarPosition { get { return carPosition; } set { carPosition = value; } }

	public int WheelDataLength { get { return wheelDataLength; } set { wheelDataLength = value; } }

	public bool ProcessContacts { get { return processContacts; } set { processContacts = value; } }

	public bool ComputeExtendedTireData { get { return computeExtendedTireData; } set { computeExtendedTireData = value; } }

	public bool IsHardDrag { get { return isHardDrag; } set { isHardDrag = value; } }

	public float NitroMult { get { return nitroMult; } set { nitroMult = value; } }
}
