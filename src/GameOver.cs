/*
 * Runs when the end-of-game screen appears. It mutes the player vehicle audio and, for a completed
 * level, unlocks the next level, switches the panel layout on level 10 and counts completions
 * toward a rate-us prompt. The navigation buttons load a scene and set timeScale back to 1, since
 * the fuel game over leaves it at 0 and the value persists across scenes.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour {

    public GameObject rateUsDialog;

	void Awake () {

	}

	void Start () {
		GameObject.FindWithTag ("Player").GetComponent<EVP.VehicleAudio> ().enabled = false;
        GameStatus ();
    }

    // Update is called once per frame
    void Update()
    {

    }

	void GameStatus(){

		if (PlayerPrefs.GetString ("GameOver").Contains("LevelComplete")) {

			// Only finishing the highest unlocked level unlocks the next one, and level 10, the
			// last, unlocks nothing. Replaying an earlier level unlocks nothing.
			if (PlayerPrefs.GetInt("LevelId") == PlayerPrefs.GetInt("UnlockedLevel") && PlayerPrefs.GetInt("UnlockedLevel") < 10) {
				PlayerPrefs.SetInt ("UnlockedLevel", PlayerPrefs.GetInt ("UnlockedLevel") + 1);
			}

			if (PlayerPrefs.GetInt ("LevelId") == 10) {
				transform.GetChild (1).gameObject.SetActive (false);
				transform.GetChild (2).gameObject.SetActive (false);
				transform.GetChild (4).gameObject.SetActive (true);
			}

			// Both branches add 1 to CallRU. On the third counted completion CallRateUs runs, and
			// it resets the count to 0 only when the player has not rated. After rating, the count
			// keeps rising past 3 and the prompt never appears again.
			if (PlayerPrefs.GetInt ("CallRU") == 0) {
				PlayerPrefs.SetInt ("CallRU", 1);
			} else {
				PlayerPrefs.SetInt ("CallRU", PlayerPrefs.GetInt ("CallRU") + 1);
			}


			if (PlayerPrefs.GetInt ("CallRU") == 3) {
				CallRateUs ();		//Call rate us screen
			}
		}
	}

    public void OnRemoveAds(string name)
    {

    }

    public void OnHome(){
		SceneManager.LoadScene ("MainMenu");
		Time.timeScale = 1f;
	}

	public void OnRestart(){
		SceneManager.LoadScene ("GamePlay");
		Time.timeScale = 1f;
	}

	public void OnNext(){
		PlayerPrefs.SetInt ("LevelId", PlayerPrefs.GetInt ("LevelId") + 1);
		SceneManager.LoadScene ("GamePlay");
		Time.timeScale = 1f;
	}

	public void OnFeedback(){
		rateUsDialog.SetActive (false);
	}

	public void OnReview(){
		// Setting RateUs to 1 makes CallRateUs skip the dialog from then on.
		PlayerPrefs.SetInt ("RateUs", 1);
		rateUsDialog.SetActive (false);
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.app");
	}
		
	public void OnCross(){
		rateUsDialog.SetActive (false);
	}

	void CallRateUs(){
		if (PlayerPrefs.GetInt ("RateUs") == 0) {
			rateUsDialog.SetActive (true);
			PlayerPrefs.SetInt ("CallRU", 0);
		}
	}



    public void Skip_to_next_level_inapp(string str_skip_level)
    {
        IAPPlugin.BuyProduct(str_skip_level);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Inapp:GamePlay_Screen:Skip_to_next_level_inapp_BtnClick", 0f);
    }
}
