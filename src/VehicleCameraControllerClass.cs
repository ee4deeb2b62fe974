/*
 * Manages the vehicle's cameras. Start collects the customization cameras and the in-game cameras
 * from child groups and caches Camera.main. Outside the named scene, Start also applies the saved
 * camera options and the saved camera choice. ChangeCamera switches off the main camera and every
 * in-game camera from slot 2 up, then turns on one of them. It also updates cameraType and
 * activeCameraId, toggles the model's glasses, and sets slots 0 and 1 through SetCameras.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class VehicleCameraControllerClass : MonoBehaviour
{
    public enum CameraType
    {
        MainCamera = 0,
        HelmetCamera = 1,
        OuterCamera_1 = 2,
        OuterCamera_2 = 3
    }

    public CameraType cameraType;

    /// <summary>
    /// Holds -1 for the main camera, or 2 to 4 for an in-game slot. It stays 0 until ChangeCamera
    /// runs.
    /// </summary>
    private int activeCameraId;
    private List<Transform> customizationCameraList;
    public List<Transform> CustomizationCameraList { get { return customizationCameraList; } set { customizationCameraList = value; } }

    private Camera mainCam;
    private GameObject rearCameraHUD;
    private Transform[] inGameCameras;
    private Transform rightMirrorCanvas;

    public Camera ActiveCamera
    {
        get
        {
            // A negative id means the main camera. Any other id indexes inGameCameras directly.
            if (activeCameraId < 0)
            {
                return mainCam;
            }
            else
            {
                return inGameCameras[activeCameraId].GetComponent<Camera>();
            }
        }
    }
    public Camera MainCamera { get { return mainCam; } }

    void Start()
    {
        // Set the customization camera list
        customizationCameraList = new List<Transform>();
        Transform customizationCameraParent = transform.Find("CameraController/CustomizationCameras").transform;
        for (int i = 0; i < customizationCameraParent.childCount; i++)
        {
            customizationCameraList.Add(customizationCameraParent.GetChild(i));
        }
        mainCam = Camera.main;

        // Collect the in-game cameras
        Transform inGameCamParent = transform.Find("CameraController/InGameCameras");
        inGameCameras = new Transform[inGameCamParent.childCount];
        for (int i = 0; i < inGameCamParent.childCount; i++)
        {
            inGameCameras[i] = inGameCamParent.GetChild(i);
        }
        rearCameraHUD = GameManager.MenuManager.transform.Find("HudMenu/RearCamera").gameObject;



        // Outside this scene the saved settings are applied. The index 3 camera is unparented, so
        // it stops following the controller's transform.
        if (SceneManager.GetActiveScene().name != "MainMenu_Racer")
        {
            SetCameras(SaveManager.GetCameraOption(0), SaveManager.GetCameraOption(1));
            inGameCameras[3].SetParent(null);
            ChangeCamera(SaveManager.GetCameraSetting());
            GameManager.MenuManager.HUD.NitroButton.GetComponent<SpeedBoost>().Init();
        }
    }

    public void SetCameras(bool index1, bool index2)
    {
        // Slots 0 and 1 are only toggled here. The rear-camera HUD follows slot 1.
        inGameCameras[0].gameObject.SetActive(index1);
        inGameCameras[1].gameObject.SetActive(index2);
        rearCameraHUD.SetActive(index2);
    }

    // Cycles through the helmet camera and the two outer cameras.
    public void CycleCamera()
    {
        // Worked values: id 2 gives index 2, id 3 gives index 3, and id 4 gives index 1. This
        // cycles helmet, outer 1, outer 2. From the main camera (-1), (1 % 3) + 1 gives index 2.
        ChangeCamera(((activeCameraId + 2) % 3) + 1);
    }

    public void SaveCameraSetting()
    {
        // Maps ids 2-4 back to the indices 1-3 that ChangeCamera takes, and the main camera (-1) to 0.
        SaveManager.SaveCameraSetting(activeCameraId < 0 ? 0 : activeCameraId - 1);
    }

    // Index = 0 -> Main, 1 -> Helmet, 2 -> Outer 1, 3 -> Outer 2
    public void ChangeCamera(int index)
    {
        // Everything is switched off first, so exactly one view is active after a valid index.
        for (int i = 2; i < inGameCameras.Length; i++)
        {
            inGameCameras[i].gameObject.SetActive(false);
        }
        mainCam.gameObject.SetActive(false);

        switch (index)
        {
            case 0:
                mainCam.gameObject.SetActive(true);
                cameraType = CameraType.MainCamera;
                activeCameraId = -1;
                break;

            case 1:
                inGameCameras[2].gameObject.SetActive(true);
                cameraType = CameraType.HelmetCamera;
                activeCameraId = 2;
                GameManager.Player.VehicleModel.GetComponent<CustomizationForGame>().DeactivateGlasses();
                SetCameras(SaveManager.GetCameraOption(0), SaveManager.GetCameraOption(1));
                break;

            case 2:
                inGameCameras[3].gameObject.SetActive(true);
                cameraType = CameraType.OuterCamera_1;
                activeCameraId = 3;
                GameManager.Player.VehicleModel.GetComponent<CustomizationForGame>().ActivateGlasses();
                SetCameras(false, false);
                break;

            case 3:
                inGameCameras[4].gameObject.SetActive(true);
                cameraType = CameraType.OuterCamera_2;
                activeCameraId = 4;
                GameManager.Player.VehicleModel.GetComponent<CustomizationForGame>().DeactivateGlasses();
                SetCameras(false, false);
                break;

            // Any other index leaves the main camera and every slot from 2 up switched off.
            // cameraType and activeCameraId keep their previous values.
            default:
                break;
        }
    }
}
