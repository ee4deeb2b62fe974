/*
 * In the main menu scene, this script finds five game-mode toggles under a toggle group, caches
 * their checkmark images, and writes the saved best scores of the first four into their score
 * labels. Choosing a mode sets GameManager.gameMode from the toggle index and shows only that
 * toggle's checkmark. That checkmark then pulses through a coroutine, and the handle in
 * instanceIEnum is used to stop the previous pulse. ChooseOrBuyLevel requests a banner, starts
 * loading GameManager.LevelName asynchronously and shows the loading screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class GameModeListManager : MonoBehaviour {

	/// <summary>
	/// Parallel arrays: entry i of both belongs to the toggle whose checkmark is shown when mode
	/// (GameManager.GameMode)i is selected, so their order must follow the enum values.
	/// </summary>
	Transform[] gameModeToggleList;
	Image[] gameModeToggleCheckMarkList;
	/// <summary>
	/// Remembers the last selected index so OnEnable can show it again; it starts at 0.
	/// </summary>
	int toggleOption;
	/// <summary>
	/// Handle of the running pulse coroutine, kept so the next selection can stop it.
	/// </summary>
	IEnumerator instanceIEnum;
	float oneWayScore;
	float twoWayScore;
	float timeAttackScore;
	float policaChaseScore;

	// Use this for initialization
	void Awake () {
		// In any other scene nothing is looked up and both arrays stay null, which is what
		// OnEnable checks.
		if (SceneManager.GetActiveScene ().name == "MainMenu_Racer") {			
			int gameModeCount = 5;
			gameModeToggleList = new Transform[gameModeCount];
			gameModeToggleCheckMarkList = new Image[gameModeCount];
			gameModeToggleList [0] = this.transform.Find ("GameModesToggleGroup/OneWayToggle");
			gameModeToggleList [1] = this.transform.Find ("GameModesToggleGroup/TwoWayToggle");
			gameModeToggleList [2] = this.transform.Find ("GameModesToggleGroup/TimeAttackToggle");
			gameModeToggleList [3] = this.transform.Find ("GameModesToggleGroup/PoliceChase");
            gameModeToggleList[4] = this.transform.Find("GameModesToggleGroup/FreeRideToggle");
            toggleOption = 0;
			instanceIEnum = null;
			for (int i = 0; i < gameModeToggleList.Length; i++) {
				gameModeToggleCheckMarkList [i] = gameModeToggleList [i].transform.Find ("Background/Checkmark").GetComponent<Image> ();
			}
			InitScoreDetails ();
		}

	}

	/// <summary>
	/// Unity stops coroutines when the object is disabled, so on each enable the remembered
	/// selection is applied again to restart the pulse, without the button sound.
	/// </summary>
	void OnEnable () {
		if (gameModeToggleList != null)
			ChangeGameModeNoSound (toggleOption);
	}

	void InitScoreDetails(){
		oneWayScore = SaveManager.GetGameModeScore (GameManager.GameMode.OneWay.ToString ());
		twoWayScore = SaveManager.GetGameModeScore (GameManager.GameMode.TwoWay.ToString ());
        timeAttackScore = SaveManager.GetGameModeScore(GameManager.GameMode.TimeAttack.ToString());
        policaChaseScore = SaveManager.GetGameModeScore(GameManager.GameMode.PoliceChase.ToString());
		// The "0,0" format rounds to a whole number, keeps at least two digits and groups
		// thousands with the current culture's separator: 1234 shows as "1,234" and 7 as "07".
		gameModeToggleList [0].transform.Find ("Score/HighestScore").GetComponent<Text>().text = string.Format("{0:0,0}", oneWayScore); 
		gameModeToggleList [1].transform.Find ("Score/HighestScore").GetComponent<Text>().text = string.Format("{0:0,0}", twoWayScore);
        gameModeToggleList[2].transform.Find("Score/HighestScore").GetComponent<Text>().text = string.Format("{0:0,0}", timeAttackScore);
        gameModeToggleList[3].transform.Find("Score/HighestScore").GetComponent<Text>().text = string.Format("{0:0,0}", policaChaseScore);
    }

	public void ChangeGameMode(int index){
		SoundManager.PlaySfx (SoundManager.buttonPressedAudio);
		ChangeGameModeNoSound (index);
	}

	void ChangeGameModeNoSound(int index){
		// The toggle index is cast straight to the enum, so index 2 selects the mode whose value
		// is 2.
		GameManager.gameMode = (GameManager.GameMode)index;
		toggleOption = index;
		for (int i = 0; i < gameModeToggleCheckMarkList.Length; i++) {
			// A pulse cut short leaves its checkmark enlarged, so every checkmark starts at full size.
			gameModeToggleCheckMarkList [i].rectTransform.localScale = Vector3.one;
			if (index == i) {
				gameModeToggleCheckMarkList [i].enabled = true;
				// Stopping the old handle first keeps only one checkmark pulsing at a time.
				if (instanceIEnum != null)
					StopCoroutine (instanceIEnum);
				instanceIEnum = BlinkToggle (gameModeToggleCheckMarkList [i]);
				StartCoroutine (instanceIEnum);
			}else{
				gameModeToggleCheckMarkList [i].enabled = false;
			}
		}
	}


	/// <summary>
	/// Turns the image by -0.8 degrees about z every 0.02 scaled seconds, about 40 degrees per
	/// second when frames keep up.
	/// </summary>
	IEnumerator RotateToggle(Image image){
		while(true){
			image.rectTransform.Rotate(new Vector3(0f, 0f, -0.8f));
			yield return new WaitForSeconds (0.02f);
		}
	}

	/// <summary>
	/// Each cycle grows the scale in 12 steps of 0.005, from 1 to 1.06, then shrinks it back by the
	/// same 12 steps. Realtime waits keep it running when Time.timeScale is 0. A wait still lasts
	/// at least one frame, so the cycle length depends on the frame rate.
	/// </summary>
	IEnumerator BlinkToggle(Image image){
		while (true) {
			for (int i = 0; i < 12; i++) {
				image.rectTransform.localScale = image.rectTransform.localScale + new Vector3 (0.005f, 0.005f, 0f);
				yield return new WaitForSecondsRealtime (0.0025f);
			}
			for (int i = 0; i < 12; i++) {
				image.rectTransform.localScale = image.rectTransform.localScale + new Vector3 (-0.005f, -0.005f, 0f);
				yield return new WaitForSecondsRealtime (0.0025f);
			}
		}
	}



	public void ChooseOrBuyLevel(){
		SoundManager.PlaySfx (SoundManager.buttonPressedAudio);
		StartTheGame ();
	}

	void StartTheGame(){
		// The banner is requested before the scene load starts; GarnorexAds decides whether it
		// actually shows.
		GarnorexAds.ShowBannerAd ();
		// The load starts before the loading screen is shown; both happen in this same call.
		SceneManager.LoadSceneAsync(GameManager.LevelName);
		GameManager.MenuManager.ShowLoadingScreen (true);
	}


}
