/*
 * Signs the player in to Google Play Games and opens its leaderboard and achievement screens,
 * exposing the most recently awakened component statically. Awake activates the Play Games
 * platform before Start authenticates, and scores are reported to a leaderboard chosen by game
 * mode.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class GarnorexGameServices : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so the last component to wake wins; it stays null until one has
    /// woken.
    /// </summary>
    private static GarnorexGameServices instance = null;
    public static GarnorexGameServices Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
        PlayGamesPlatform.Activate();
    }

    // Start is called before the first frame update
    void Start()
    {
        AuthenticationJob();

    }

    void AuthenticationJob()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("Google Play Services: Authentication Succeed");
                try { }
                catch (Exception e) { Debug.Log(e.ToString()); }
            }
            else
            {
                Debug.Log("Google Play Services: Authentication Failed");
            }
        });
    }

    /// <summary>
    /// Show google play games leaderboard UI
    /// </summary>
    public void ShowLeaderBoard()
    {
        // When not signed in, the leaderboard is not shown; only a new authentication starts, so
        // the player must ask again.
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            Debug.Log("Not authenticated");
            AuthenticationJob();
        }
    }

    /// <summary>
    /// Show google play games achievements UI
    /// </summary>
    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }

    public void PushScoreToLeaderBoard(string gameMode, float score)
    {
        try
        {
            string lbid = string.Empty;
            // An unknown mode leaves the ID empty, which the check below uses to skip reporting.
            switch (gameMode)
            {
                case "OneWay":
                    lbid = "LEADERBOARD_ID_ONE_WAY";
                    break;
                case "TwoWay":
                    lbid = "LEADERBOARD_ID_TWO_WAY";
                    break;
                case "TimeAttack":
                    lbid = "LEADERBOARD_ID_TIME_ATTACK";
                    break;
                case "PoliceChase":
                    lbid = "LEADERBOARD_ID_POLICE_CHASE";
                    break;
            }
            if (score > 0 && !string.IsNullOrEmpty(lbid))
            {
                // The cast truncates toward zero, so a score of 12.9 is reported as 12; the result
                // callback ignores success or failure.
                Social.ReportScore(((long)score), lbid, success => { });
            }
        }
        catch (Exception e) { Debug.Log(e.ToString()); }
    }
}
