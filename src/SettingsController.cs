/*
 * Drives the settings menu. Awake finds its controls by hierarchy path and fills the quality list.
 * Start loads saved values into them through SetPreviousSettings and only then attaches dropdown
 * listeners. The public handlers save each change and, outside the main menu scene, apply it to
 * the live player, camera or controls. Audio and steering sliders change levels at once but are
 * written to the save only by SaveSliderSettings.
 */
using I2.Loc;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour {

    public bool instantiated = false;

    Slider musicSlider;
    Slider sfxSlider;
    Slider steeringSlider;

    CrossPlatformManager crossPlatformManager;

    VehicleCameraControllerClass cameraController;

    Dropdown langDropDown;

    Dropdown speedometerDropDown;

    float currentSFXLevel;
    float currentMusicLevel;

    int sensivitySetting;
    int toggleOption = 0;

    Dropdown qualityDropDown;

    GameObject[] toggleImages;
    Image[] controlToggleImages;


    /// <summary>
    /// Member order must match the language dropdown order, since dropdown indices are cast to and
    /// from these names.
    /// </summary>
    enum Languages {
        English,
        Turkish,
        German,
        Portuguese
    }

    void Awake() {
        toggleOption = 0;
        // Default steering value until SetPreviousSettings loads the saved one.
        sensivitySetting = 6;

        // Indices 0 and 1 are the two mirror camera checkmarks and 2 is the auto speed checkmark;
        // ChangeCameraSetting and ChangeAutoSpeedSettings take these indices from the UI.
        toggleImages = new GameObject[3];
        toggleImages[0] = transform.Find("SettingsMenu/Quality/QualitySettings/LeftMirror/Background/Checkmark").gameObject;
        toggleImages[1] = transform.Find("SettingsMenu/Quality/QualitySettings/RightMirror/Background/Checkmark").gameObject;
        toggleImages[2] = transform.Find("SettingsMenu/Control/ControlLayout/ControlSettings/AutoSpeedSettings/LeftMirror/Background/Checkmark").gameObject;

        controlToggleImages = new Image[2];
        controlToggleImages[0] = transform.Find("SettingsMenu/Control/ControlLayout/ControlSettings/TiltContToggle/CheckImage").GetComponent<Image>();
        controlToggleImages[1] = transform.Find("SettingsMenu/Control/ControlLayout/ControlSettings/SteeringContToggle/CheckImage").GetComponent<Image>();


        crossPlatformManager = GameObject.Find("CrossPlatform").GetComponent<CrossPlatformManager>();

        speedometerDropDown = transform.Find("SettingsMenu/Speedometer/SpeedometerDropdown").GetComponent<Dropdown>();
        langDropDown = transform.Find("SettingsMenu/Language/LanguageDropdown").GetComponent<Dropdown>();
        qualityDropDown = transform.Find("SettingsMenu/Quality/MainQualitySettings").GetComponent<Dropdown>();

        // Options are filled in Awake so that Start can set a saved quality index that already
        // exists in the list.
        qualityDropDown.ClearOptions();
        qualityDropDown.AddOptions(GarnorexQualityManager.Instance.QualityLevels);

    }

    // Use this for initialization
    void Start() {

        // The main menu scene has no player, so the player's camera, controls and steering are
        // touched only in other scenes.
        if (SceneManager.GetActiveScene().name != "MainMenu_Racer") {
            cameraController = GameManager.Player.VehicleCameraController;
        }

        musicSlider = transform.Find("SettingsMenu/Audio/AudioSettings/MusicSlider").GetComponent<Slider>();
        sfxSlider = transform.Find("SettingsMenu/Audio/AudioSettings/SoundFXSlider").GetComponent<Slider>();

        steeringSlider = transform.Find("SettingsMenu/Control/ControlLayout/SteeringSensivitySlider").GetComponent<Slider>();

        SetPreviousSettings();

        // Listeners are added after SetPreviousSettings sets the dropdown values, so loading does
        // not call these handlers and re-save or reapply settings.
        speedometerDropDown.onValueChanged.AddListener(ChangeSpeedometer);
        langDropDown.onValueChanged.AddListener(ChangeLanguage);
        qualityDropDown.onValueChanged.AddListener(ChangeQualitySetting);

    }

    public void SetPreviousSettings() {

        toggleOption = SaveManager.GetVehicleControlSetting();
        sensivitySetting = SaveManager.GetSteeringSetting();
        steeringSlider.value = sensivitySetting;

        currentMusicLevel = SaveManager.GetMusicVolume();
        currentSFXLevel = SaveManager.GetAudioEffectVolume();

        musicSlider.value = currentMusicLevel;
        sfxSlider.value = currentSFXLevel;

        // The sliders hold the saved levels; the slider events may have scaled the current ones already.
        SetMusicLevel(musicSlider.value);
        SetSoundFXLevel(sfxSlider.value);


        // A checkmark is shown when its saved flag is false; the toggle handlers below keep that
        // inversion.
        toggleImages[0].SetActive(!SaveManager.GetCameraOption(0));
        toggleImages[1].SetActive(!SaveManager.GetCameraOption(1));

        toggleImages[2].SetActive(!SaveManager.GetAutoSpeedOption());


        ChangeControlSetting(toggleOption);


        instantiated = true;

        speedometerDropDown.value = SaveManager.GetSpeedometerSetting();
        // The saved name is parsed to its enum index, e.g. "German" gives 2; Enum.Parse throws for
        // a name outside the four members.
        langDropDown.value = (int)(Languages)Enum.Parse(typeof(Languages), SaveManager.GetLanguageSetting());
        qualityDropDown.value = SaveManager.GetQualitySetting();
    }

    /// <summary>
    /// Selects the vehicle control setting and marks its toggle.
    /// </summary>
    /// <param name="index">index</param>
    public void ChangeControlSetting(int index) {
        // Saved first, then only the image at index is enabled; an index outside 0 and 1 leaves
        // both hidden.
        SaveManager.SaveVehicleControlSetting(index);

        toggleOption = index;

        for (int i = 0; i < controlToggleImages.Length; i++) {
            if (index == i) {
                controlToggleImages[i].enabled = true;
            } else {
                controlToggleImages[i].enabled = false;
            }
        }

        if (SceneManager.GetActiveScene().name != "MainMenu_Racer") {
            crossPlatformManager.SetVehicleControlSetting(index);
        }

    }

    /// <summary>
    /// Toggles the mirror camera at the given index.
    /// </summary>
    /// <param name="index">index</param>
    public void ChangeCameraSetting(int index) {
        SoundManager.PlaySfx(SoundManager.buttonPressedAudio);

        // The flag saved is the checkmark state before the flip, which is the inverse of the new
        // state, matching how SetPreviousSettings reads it back.
        SaveManager.SaveCameraOptions(index, toggleImages[index].activeSelf);

        toggleImages[index].SetActive(!toggleImages[index].activeSelf);

        if (SceneManager.GetActiveScene().name != "MainMenu_Racer") {
            // Each camera is passed as on when its checkmark is hidden.
            cameraController.SetCameras(!toggleImages[0].activeSelf, !toggleImages[1].activeSelf);
        }

    }

    /// <summary>
    /// Toggles the auto speed option shown by the toggle at the given index.
    /// </summary>
    /// <param name="index"></param>
    public void ChangeAutoSpeedSettings(int index) {

        // Same save-then-flip inversion as ChangeCameraSetting: AutoSpeed ends up true when the
        // checkmark is hidden.
        SaveManager.SaveAutoSpeedOption(toggleImages[index].activeSelf);

        toggleImages[index].SetActive(!toggleImages[index].activeSelf);

        if (SceneManager.GetActiveScene().name != "MainMenu_Racer") {
            GameManager.Player.AutoSpeed = !toggleImages[index].activeSelf;
            // Reapplies the stored control option after AutoSpeed changes.
            crossPlatformManager.SetVehicleControlSetting(toggleOption);
        }
    }

    public void ChangeLanguage(int langID) {
        // The index maps through the enum to a name, e.g. 1 gives "Turkish", which becomes both
        // the current language and the saved setting.
        LocalizationManager.CurrentLanguage = ((Languages)langID).ToString();
        SaveManager.SetLanguageSetting(LocalizationManager.CurrentLanguage);
    }

    public void PlaySoundEffectForSettings() {
        SoundManager.PlaySfx(SoundManager.buttonPressedAudio);
    }

    public void ChangeSpeedometer(int speedometerID) {
        SaveManager.SetSpeedometerSetting(speedometerID);
        // Saves the choice and passes the same index to the HUD.
        GameManager.MenuManager.HUD.SetRecordText(speedometerID);
    }

    public void ChangeQualitySetting(int index) {
        GarnorexQualityManager.Instance.SetQualitySettings(index);
    }

    public void SetMusicLevel(float soundLvl) {

        // Values below -18 dB are multiplied by 4 so the low end drops off faster. For example,
        // -20 becomes -80. SaveSliderSettings stores the slider's level, so a load scales it once.
        if (soundLvl < -18f) {
            currentMusicLevel = soundLvl * 4;
        } else {
            currentMusicLevel = soundLvl;
        }
        SoundManager.SetMusicLvl(currentMusicLevel);
    }


    public void SetSteeringSensivity(float sensivityLevel) {
        // Rounds the slider value, e.g. 6.4 to 6; it reaches the save and the vehicle only through
        // SaveSliderSettings.
        sensivitySetting = Mathf.RoundToInt(sensivityLevel);
    }


    public void SetSoundFXLevel(float soundLvl) {

        // Same curve as SetMusicLevel: -19 becomes -76 while -18 stays -18.
        if (soundLvl < -18f) {
            currentSFXLevel = soundLvl * 4;
        } else {
            currentSFXLevel = soundLvl;
        }
        SoundManager.SetSfxLvl(currentSFXLevel);
    }


    /***
	 * When called sound preferences and steering settings are updated with current preferences.
	 **/
    public void SaveSliderSettings() {
        SaveManager.SaveAudioMusicVolume(musicSlider.value);
        SaveManager.SaveAudioEffectVolume(sfxSlider.value);
        SaveManager.SaveSteeringSetting(sensivitySetting);

        if (SceneManager.GetActiveScene().name != "MainMenu_Racer") {
            // Outside the main menu the new steering value is also applied to the player's engine
            // at once.
            GameManager.Player.VehicleEngine.RefreshSteeringMult(sensivitySetting);
        }
    }

}
