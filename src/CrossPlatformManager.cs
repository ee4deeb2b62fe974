/*
 * Replaces this object's children with one control prefab, picked from four by the saved control
 * setting and the auto-speed option, and reads input axes only while a child is attached.
 */
using UnityEngine;

public class CrossPlatformManager : MonoBehaviour 
{

	public Transform SteeringCarControl;
	public Transform SteeringCarControl2;
	public Transform TiltCarControl;
	public Transform TiltCarControl2;

	private void Start()
	{
		// The main menu scene starts with no controls attached.
		if(GameManager.instance.CurrentScene.name != "MainMenu_Racer")
		SetVehicleControlSetting(SaveManager.GetVehicleControlSetting());
	}

	public void SetVehicleControlSetting(int index)
	{
		foreach (Transform child in transform)
		{
			Destroy(child.gameObject);
		}

		Transform obj;
		
		// Index 0 picks tilt and any other index picks steering; with auto-speed on, the second
		// prefab of each pair is used.
		if (index == 0)
		{

			if (!SaveManager.GetAutoSpeedOption())
				obj = (Transform)Instantiate(TiltCarControl, new Vector2(0, 0), Quaternion.identity);

			else
				obj = (Transform)Instantiate(TiltCarControl2, new Vector2(0, 0), Quaternion.identity);
		}
		else
		{

			if (!SaveManager.GetAutoSpeedOption())
				obj = (Transform)Instantiate(SteeringCarControl, new Vector2(0, 0), Quaternion.identity);

			else
				obj = (Transform)Instantiate(SteeringCarControl2, new Vector2(0, 0), Quaternion.identity);

		}

		// Passing false keeps the prefab's local layout instead of its world position.
		obj.SetParent(transform , false);
	}

	public float GetAxis(string name)
	{
		// Returns 0 while no control prefab is attached, as in the main menu.
		if (transform.childCount > 0 )
			return UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis(name);
		else
			return 0;
	}
}
