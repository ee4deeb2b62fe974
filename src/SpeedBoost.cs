/*
 * Nitro button: pressing starts a boost and releasing ends it. Starting widens the camera's field
 * of view by 5, ramps the player's speed multiplier to boostAmount and turns on a vignette effect.
 * Ending goes through Cancel to narrow the view back, then fades the multiplier to 1. Coroutine
 * handles are kept so a new press or release stops the previous fades first. Init must run before
 * the first press, since it caches the camera, player and effect.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

public class SpeedBoost : Powerup, IPointerDownHandler, IPointerUpHandler
{
    Camera activeCamera;
    float startField;
    float endField;

    IEnumerator enumCamera;
    IEnumerator enumSpeed;

    float boostAmount = 1.5f;
    float boostTime = 1f;
    float fadeInTime = 3f;
    float fadeOutTime = 2f;

    PlayerControl player;
    bool hasNitro;

    UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration boostEffect;

    public float BoostAmount
    {
        get { return boostAmount; }
        set { boostAmount = value; }
    }

    public bool HasNitro
    {
        get { return hasNitro; }
        set { hasNitro = value; }
    }

    public void Init()
    {
        activeCamera = GameManager.Player.VehicleCameraController.ActiveCamera;
        // startField is the boosted view and endField the normal one.
        startField = activeCamera.fieldOfView + 5;
        endField = activeCamera.fieldOfView;

        boostAmount = GameManager.Player.VehicleEngine.NitroMult;

        // Engines with a nitro multiplier under 1.2 hide the button.
        if(boostAmount<1.2f)
        {
            gameObject.SetActive(false);
        }

        hasNitro = true;

        boostEffect = activeCamera.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>();
        player = GameManager.Player;
    }

    void ChangeActiveCamera()
    {
        activeCamera = GameManager.Player.VehicleCameraController.ActiveCamera;
        startField = activeCamera.fieldOfView + 5;
        endField = activeCamera.fieldOfView;

        boostEffect = activeCamera.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>();
    }

    public void OnPointerDown(PointerEventData data)
    {
        // Recaches the camera, view targets and effect if the player switched cameras.
        if (GameManager.Player.VehicleCameraController.ActiveCamera != activeCamera)
        {
            ChangeActiveCamera();
        }

        StartPowerUp();
    }

    public void OnPointerUp(PointerEventData data)
    {
        EndPowerUp();
    }

    public void StartPowerUp()
    {
        if (hasNitro)
        {
            // Other powerups are cancelled before this one becomes the active one.
            PowerupManager.CancelAllPowerups();
            PowerupManager.ActivePowerup = this;

            SoundManager.PlayBonusSfx(SoundManager.carBoostAudio);

            // Notifies with code 2 and the full duration, 3 + 1 = 4 s.
            GameManager.instance.OnPowerUpClicked(2, fadeInTime + boostTime);

            if(enumCamera != null)
                StopCoroutine(enumCamera);

            if(enumSpeed != null)
                StopCoroutine(enumSpeed);

            boostEffect.enabled = true;
            player.AutoSpeed = true;

            // The view widens in a quarter of the fade-in, 0.75 s, while speed ramps over the full
            // 3 s.
            enumCamera = LerpCameraFadeIn(fadeInTime / 4);
            StartCoroutine(enumCamera);

            enumSpeed = LerpSpeedMultFadeIn(fadeInTime);
            StartCoroutine(enumSpeed);

            GameManager.Player.VehicleLightManager.StartNitro();
        }
    }

    // Nitro speed up
    IEnumerator LerpCameraFadeIn(float overTime)
    {
        float startTime = Time.time;
        float startVal = activeCamera.fieldOfView;
        while (Time.time < startTime + overTime)
        {
            activeCamera.fieldOfView = Mathf.Lerp(startVal, startField, (Time.time - startTime) / overTime);
            yield return null;
        }
    }

    // Nitro speed up
    IEnumerator LerpSpeedMultFadeIn(float overTime)
    {
        float startTime = Time.time;
        // Starting from the current value lets a press during a fade-out continue smoothly.
        float startVal = player.SpeedMultiplier;
        while (Time.time < startTime + overTime)
        {
            player.SpeedMultiplier = Mathf.Lerp(startVal, boostAmount, (Time.time - startTime) / overTime);
            yield return null;
        }

        // Snaps to the exact target, since the last lerp step stops short of 1.
        player.SpeedMultiplier = boostAmount;
    }

    // Nitro speed down
    IEnumerator LerpSpeedMultFadeOut(float overTime)
    {
        float startTime = Time.time;
        float startVal = player.SpeedMultiplier;
        while (Time.time < startTime + overTime)
        {
            player.SpeedMultiplier = Mathf.Lerp(startVal, 1f, (Time.time - startTime) / overTime);
            yield return null;
        }

        player.SpeedMultiplier = 1f;
    }

    // Nitro speed down
    IEnumerator LerpCameraFadeOut(float overTime)
    {
        float startTime = Time.time;
        float startVal = activeCamera.fieldOfView;
        while (Time.time < startTime + overTime)
        {
            activeCamera.fieldOfView = Mathf.Lerp(startVal, endField, (Time.time - startTime) / overTime);
            yield return null;
        }
    }

    public override void ApplyPowerup()
    {

    }

    public override void Cancel()
    {
        GameManager.Player.VehicleLightManager.StopNitro();
        // Notifies with code 3; the fades below start from wherever the boost fades were stopped.
        GameManager.instance.OnPowerUpClicked(3, fadeInTime + boostTime);

        if (enumCamera != null)
            StopCoroutine(enumCamera);

        if (enumSpeed != null)
            StopCoroutine(enumSpeed);

        enumCamera = LerpCameraFadeOut(fadeOutTime);
        StartCoroutine(enumCamera);

        boostEffect.enabled = false;
        // AutoSpeed goes back to the player's saved setting.
        player.AutoSpeed = SaveManager.GetAutoSpeedOption();
    }
    
    public void EndPowerUp()
    {
        SoundManager.StopBonusSfx();
        Cancel();

        // Speed fades back over three times the camera fade-out, 6 s.
        enumSpeed = LerpSpeedMultFadeOut(fadeOutTime * 3);
        StartCoroutine(enumSpeed);
    }
}
