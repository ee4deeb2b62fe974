/*
 * In Awake, takes each child of this object as a vehicle entry, hides it and disables most of its
 * scripts so the model stays inert. It also records each child's carIndex in a static array whose
 * slots follow child order, mapping a list position to a vehicle id. Because VehicleIdList is
 * static, a later instance's Awake replaces it for all readers.
 */
using UnityEngine;

public class Vehicle3DList : MonoBehaviour
{
    private GameObject[] vehicleList;
    public static int[] VehicleIdList;


    public GameObject[] VehicleList
    {
        get
        {
            return vehicleList;
        }
        set
        {
            vehicleList = value;
        }
    }

    void Awake()
    {
        // Both arrays are sized by child count, so child i fills slot i in each.
        vehicleList = new GameObject[transform.childCount];
        VehicleIdList = new int[transform.childCount];
        DeactiveVehicles();
	}

    private void DeactiveVehicles()
    {
        for (int i=0; i<transform.childCount; i++)
        {
            vehicleList[i] = transform.GetChild(i).gameObject;

            DeactivateVehicleScripts(vehicleList[i]);
            vehicleList[i].SetActive(false);

            // Each child root must carry a CustomizationForGame component for its id to be read.
            VehicleIdList[i] = vehicleList[i].GetComponent<CustomizationForGame>().carIndex;
        }
    }

    private void DeactivateVehicleScripts(GameObject vehicleObject)
    {
        MonoBehaviour[] scriptArray;
        // The scripts are gathered before the SetActive(false) calls below, so scripts under Audio
        // and the hands and Driver objects are still in the list and get disabled.
        scriptArray = vehicleObject.GetComponentsInChildren<MonoBehaviour>();

        // Each vehicle needs children at these exact paths, because a failed Find leaves nothing
        // to deactivate.
        vehicleObject.transform.Find("Audio").gameObject.SetActive(false);
        vehicleObject.transform.Find("Visuals/hands").gameObject.SetActive(false);
        vehicleObject.transform.Find("Visuals/Driver").gameObject.SetActive(false);

        foreach (MonoBehaviour i in scriptArray){

            // Types are matched by their name string, and scripts of these three types stay
            // enabled.
            if(i.GetType().ToString()!= "CustomizationForGame" && i.GetType().ToString() != "TruckSpecial" && i.GetType().ToString()!="VehicleCameraControllerClass")
            {
                i.enabled = false;
            }
        }
    }
}
