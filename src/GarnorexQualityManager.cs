/*
 * Applies and stores the graphics quality level. Awake publishes the singleton. Start lists every
 * quality name except the last, then applies the saved level when it differs from the current one.
 * SetQualitySettings clamps its index into range, applies it and saves it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GarnorexQualityManager : MonoBehaviour {
    private int initialQualityLevel;

    #region Singleton
    private static GarnorexQualityManager instance;

    public static GarnorexQualityManager Instance {
        get { return instance; }
    }
    #endregion

    private List<string> qualityLevels;
    public List<string> QualityLevels {
        get { return qualityLevels; }
    }

    void Awake() {
        instance = this;
    }

    void Start() {
        // Example: with six quality names, QualityLevels holds the first five.
        qualityLevels = new List<string>(QualitySettings.names.Take(QualitySettings.names.Length - 1));

        initialQualityLevel = QualitySettings.GetQualityLevel();

        if (initialQualityLevel != SaveManager.GetQualitySetting()) {
            // Passing false skips expensive changes such as anti-aliasing until later.
            QualitySettings.SetQualityLevel(SaveManager.GetQualitySetting(), false);
        }
    }

    /// <summary>
    /// Example with six names: index 9 is applied and saved as 5, and index -1 becomes 0.
    /// </summary>
    public void SetQualitySettings(int index) {
        if (index >= 0 && index < QualitySettings.names.Length) {
            QualitySettings.SetQualityLevel(index, false);

            SaveManager.SaveQualitySetting(index);
        }
        else if (index >= QualitySettings.names.Length) {
            QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1, false);

            SaveManager.SaveQualitySetting(QualitySettings.names.Length - 1);
        }
        else {
            QualitySettings.SetQualityLevel(0, false);

            SaveManager.SaveQualitySetting(0);
        }
    }
}
