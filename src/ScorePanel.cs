/*
 * Shows the score on the HUD, registering itself there in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScorePanel : MonoBehaviour {

    // Inner variables
    Text scoreText;

    // Use this for initialization
    void Awake()
    {
        scoreText = transform.Find("ScoreText").GetComponent<Text>();
    }

    public void SetScoreText(int totalScore)
    {
        if (scoreText != null)
        {
            // Zero-padded to seven digits, so 1234 shows as 0001234.
            scoreText.text = string.Format("{0:D7}", totalScore);
        }
    }

    // Use this for initialization
    void Start ()
    {
        GameManager.MenuManager.HUD.ScorePanel = this;
    }

}
