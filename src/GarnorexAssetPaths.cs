/*
 * Static asset-path strings. VEHICLE_PREFABS_PATH is built from MAIN_PATH once.
 */
using UnityEngine;

public class GarnorexAssetPaths {
	public static string VERSION = "1.0";
	public static string MAIN_PATH = "Assets/__Garnorex/";
	public static string VEHICLE_PREFABS_PATH = MAIN_PATH + "Prefabs/VehiclePrefabs/";
}
