/*
 * Runs an intro fade sequence and picks the game's display language at startup. Start caches the
 * LoadingText object and the Fader image, then starts the fade-in coroutine. The fade-in tween's
 * completion callback starts the fade-out coroutine, and the fade-out's completion loads the
 * "MainMenu_Racer" scene. Both steps share fadeColor and change only its alpha: 0 as the fade-in
 * target, 1 as the fade-out target. The language comes from the saved setting if one exists;
 * otherwise the device language selects Turkish, German or Portuguese when available, with English
 * as the fallback, and that choice is saved.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleTween;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GarnorexLogo : MonoBehaviour
{
    private GameObject loadingText;

    private Image faderImage;
    private Color fadeColor;

    void Start()
    {
        loadingText = transform.Find("LoadingText").gameObject;
        faderImage = transform.Find("Fader").GetComponent<Image>();
        // Copying the fader's starting color means both tweens keep its RGB and change only alpha.
        fadeColor = faderImage.color;
        StartCoroutine(StartCrossFadeIn());

        //Global save key: if it's first time, then it does not have that info in the save system and returns false
        if (ObscuredPrefs.HasKey("LanguageOption"))
        {
            // A saved setting takes priority over the device language.
            I2.Loc.LocalizationManager.CurrentLanguage = SaveManager.GetLanguageSetting();
        }
        else //select according to phones language settings
        {
            // Each device-language branch also requires HasLanguage to find that language in the
            // localization data; if it is missing, the code falls through to English.
            if (Application.systemLanguage == SystemLanguage.Turkish && I2.Loc.LocalizationManager.HasLanguage("Turkish", true, true))
            {
                //Turkish
                I2.Loc.LocalizationManager.CurrentLanguage = "Turkish";
                SaveManager.SetLanguageSetting("Turkish");
            }
            else if (Application.systemLanguage == SystemLanguage.German && I2.Loc.LocalizationManager.HasLanguage("German", true, true))
            {
                //German
                I2.Loc.LocalizationManager.CurrentLanguage = "German";
                SaveManager.SetLanguageSetting("German");
            }
            else if (Application.systemLanguage == SystemLanguage.Portuguese && I2.Loc.LocalizationManager.HasLanguage("Portuguese", true, true))
            {
                //Portugese
                I2.Loc.LocalizationManager.CurrentLanguage = "Portuguese";
                SaveManager.SetLanguageSetting("Portuguese");
            }
            else
            {
                I2.Loc.LocalizationManager.CurrentLanguage = "English";
                SaveManager.SetLanguageSetting("English");
            }
        }
    }

    IEnumerator StartCrossFadeIn()
    {
        // The fade-in tween is created one frame after Start rather than inside it.
        yield return null;
        fadeColor.a = 0;

        // Tweens the fader from its current color to fully transparent over 1 second, linearly,
        // and chains the fade-out when done.
        SimpleTweener.AddTween(
            () => faderImage.color,
            x => faderImage.color = x,
            fadeColor,
            1).Ease(Easing.EaseLinear).OnCompleted(() => StartCoroutine(StartCrossFadeOut()));
    }

    IEnumerator StartCrossFadeOut()
    {
        // The cleared view holds for 2 seconds before the loading text appears and the fader
        // tweens back to opaque over 1 second.
        yield return new WaitForSeconds(2);

        loadingText.SetActive(true);
        fadeColor.a = 1;

        SimpleTweener.AddTween(
            () => faderImage.color,
            x => faderImage.color = x,
            fadeColor,
            1).Ease(Easing.EaseLinear).OnCompleted(() => SceneManager.LoadScene("MainMenu_Racer"));
    }
}
