/*
 * Saves the parent SettingsController's slider settings each time this menu is disabled, once that
 * controller reports it is instantiated.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MenuScreen
{
    private SettingsController settingsController;

    protected override void Awake()
    {
        base.Awake();
        settingsController = GetComponentInParent<SettingsController>();
    }

	private void OnDisable()
	{
		if (settingsController.instantiated)
		{
			settingsController.SaveSliderSettings();
		}
	}
}
