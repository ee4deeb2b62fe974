/*
 * Keeps a serialized list of VehiclePart components on a GameObject and has no logic of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class VehiclePartList : MonoBehaviour
{
    public List<VehiclePart> vehiclePartList = new List<VehiclePart>();
}
