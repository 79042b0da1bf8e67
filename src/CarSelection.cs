/*
 * Runs the car selection screen: the player steps through four cars with left and right, buys
 * locked ones with in-game cash, and starts play with the chosen car. State is shared through
 * PlayerPrefs. "UnlockedCar" holds how many cars, counted from the first, are owned; "CarId" is
 * the 1-based car that gameplay will use; and "Cash" is the balance. A car counts as owned when
 * child 4 of its details panel is inactive. Navigation reads that child, while buying and the
 * start-up setup clear it together with child 5.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CarSelection : MonoBehaviour {

	/// <summary>
	/// Parallel to carDetails: index i is car id i+1. The navigation methods act on the first
	/// active entry in index order.
	/// </summary>
	public GameObject[] cars;
	/// <summary>
	/// Child 4 of each panel has a first child whose Text holds the price that OnBuy parses.
	/// </summary>
	public GameObject[] carDetails;
	public Text totalCash;
	public GameObject selectButton;
	public GameObject not_enough_coins;
    public GameObject loading;
    public GameObject Unlock_Cars_inapp_btn;


    // Use this for initialization
    void Awake () {

	}

	void Start () {
		// The cash shown here becomes the working balance: OnBuy compares and subtracts against
		// this text, not against PlayerPrefs.
		totalCash.text = PlayerPrefs.GetInt ("Cash").ToString ();
		SetDefaultCar ();
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Cars_Selection_Screen:Screen_Open", 0f);
    }

    // Update is called once per frame
    void Update()
    {

        // Runs every frame. Once all four cars are owned, it hides the in-app unlock button and
        // children 4 and 5 of panels 1 to 3; panel 0 is already cleared by SetDefaultCar.
        if (PlayerPrefs.GetInt("UnlockedCar") >= 4)
        {
            Unlock_Cars_inapp_btn.SetActive(false);
            carDetails[1].transform.GetChild(4).gameObject.SetActive(false);
            carDetails[1].transform.GetChild(5).gameObject.SetActive(false);
            carDetails[2].transform.GetChild(4).gameObject.SetActive(false);
            carDetails[2].transform.GetChild(5).gameObject.SetActive(false);
            carDetails[3].transform.GetChild(4).gameObject.SetActive(false);
            carDetails[3].transform.GetChild(5).gameObject.SetActive(false);
        }

    }

	/// <summary>
	/// A stored count of 0 is raised to 1, so the first car is always owned. Example: with
	/// UnlockedCar 3, children 4 and 5 are hidden on panels 0 to 2, cars[2] and its panel are
	/// shown, and CarId becomes 3, so the screen opens on the last owned car.
	/// </summary>
	void SetDefaultCar(){
		if (PlayerPrefs.GetInt ("UnlockedCar") == 0) {
			PlayerPrefs.SetInt ("UnlockedCar", 1);
		} 

		for (int i = 0; i < PlayerPrefs.GetInt ("UnlockedCar"); i++) {
			carDetails [i].transform.GetChild (4).gameObject.SetActive (false);
			carDetails [i].transform.GetChild (5).gameObject.SetActive (false);
		}
		cars [PlayerPrefs.GetInt ("UnlockedCar") - 1].SetActive (true);
		carDetails [PlayerPrefs.GetInt ("UnlockedCar") - 1].SetActive (true);

		PlayerPrefs.SetInt ("CarId", PlayerPrefs.GetInt ("UnlockedCar"));
	}

	/// <summary>
	/// At the last car (index 3) no branch matches and nothing changes. CarId is only rewritten
	/// when the newly shown car is owned, so moving onto a locked car keeps the previous owned
	/// choice and hides the select button.
	/// </summary>
	public void OnRight(){

		if (cars [0].activeSelf) {
			cars [0].SetActive (false);
			cars [1].SetActive (true);
			carDetails [0].SetActive (false);
			carDetails [1].SetActive (true);
			if (!carDetails [1].transform.GetChild (4).gameObject.activeSelf) {
				PlayerPrefs.SetInt ("CarId", 2);
				selectButton.SetActive (true);
			} else {
				selectButton.SetActive (false);
			}
		} else if (cars [1].activeSelf) {
			cars [1].SetActive (false);
			cars [2].SetActive (true);
			carDetails [1].SetActive (false);
			carDetails [2].SetActive (true);
			if (!carDetails [2].transform.GetChild (4).gameObject.activeSelf) {
				PlayerPrefs.SetInt ("CarId", 3);
				selectButton.SetActive (true);
			} else {
				selectButton.SetActive (false);
			}
		} else if (cars [2].activeSelf) {
			cars [2].SetActive (false);
			cars [3].SetActive (true);
			carDetails [2].SetActive (false);
			carDetails [3].SetActive (true);
			if (!carDetails [3].transform.GetChild (4).gameObject.activeSelf) {
				PlayerPrefs.SetInt ("CarId", 4);
				selectButton.SetActive (true);
			} else {
				selectButton.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Mirrors OnRight; at the first car nothing changes.
	/// </summary>
	public void OnLeft(){
		
		if (cars [3].activeSelf) {
			cars [3].SetActive (false);
			cars [2].SetActive (true);
			carDetails [3].SetActive (false);
			carDetails [2].SetActive (true);
			if (!carDetails [2].transform.GetChild (4).gameObject.activeSelf) {
				PlayerPrefs.SetInt ("CarId", 3);
				selectButton.SetActive (true);
			} else {
				selectButton.SetActive (false);
			}
		} else if (cars [2].activeSelf) {
			cars [2].SetActive (false);
			cars [1].SetActive (true);
			carDetails [2].SetActive (false);
			carDetails [1].SetActive (true);
			if (!carDetails [1].transform.GetChild (4).gameObject.activeSelf) {
				PlayerPrefs.SetInt ("CarId", 2);
				selectButton.SetActive (true);
			} else {
				selectButton.SetActive (false);
			}
		} else if (cars [1].activeSelf) {
			cars [1].SetActive (false);
			cars [0].SetActive (true);
			carDetails [1].SetActive (false);
			carDetails [0].SetActive (true);
			if (!carDetails [0].transform.GetChild (4).gameObject.activeSelf) {
				PlayerPrefs.SetInt ("CarId", 1);
				selectButton.SetActive (true);
			} else {
				selectButton.SetActive (false);
			}
		}
	}

	public void OnStore(){
		SceneManager.LoadScene ("Store");
	}

	public void OnSelect(){

		foreach (GameObject c in cars) {
			c.SetActive (false);
		}

        this.loading.SetActive(true);
        // The interstitial is skipped once "RemoveAds" is nonzero; a missing key counts as 0.
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(6);
        }

        SceneManager.LoadScene("GamePlay");
    }

	public void OnBack(){
		SceneManager.LoadScene ("LevelSelection");
	}

	/// <summary>
	/// Only ids 2, 3 and 4 are handled; any other id does nothing. The price text and the displayed
	/// cash are parsed with int.Parse, which throws if either is not a plain integer. Example: cash
	/// 5000 and price 3000 leave 2000, which is both shown and saved.
	/// </summary>
	public void OnBuy(int id){

		if (id == 2) {
			if (int.Parse (totalCash.text) >= int.Parse (carDetails [1].transform.GetChild (4).GetChild(0).GetComponent<Text> ().text)) {
				totalCash.text = (int.Parse (totalCash.text) - int.Parse (carDetails [1].transform.GetChild (4).GetChild(0).GetComponent<Text> ().text)).ToString ();
				PlayerPrefs.SetInt ("Cash", int.Parse (totalCash.text));
				carDetails [1].transform.GetChild (4).gameObject.SetActive (false);
				carDetails [1].transform.GetChild (5).gameObject.SetActive (false);
				// UnlockedCar is set to this id, so on the next visit SetDefaultCar treats every
				// car up to and including it as owned.
				PlayerPrefs.SetInt ("UnlockedCar", 2);
				PlayerPrefs.SetInt ("CarId", 2);
				selectButton.SetActive (true);
			} else {
				not_enough_coins.SetActive (true);
			}
		}

		if (id == 3) {
			if (int.Parse (totalCash.text) >= int.Parse (carDetails [2].transform.GetChild (4).GetChild(0).GetComponent<Text> ().text)) {
				totalCash.text = (int.Parse (totalCash.text) - int.Parse (carDetails [2].transform.GetChild (4).GetChild(0).GetComponent<Text> ().text)).ToString ();
				PlayerPrefs.SetInt ("Cash", int.Parse (totalCash.text));
				carDetails [2].transform.GetChild (4).gameObject.SetActive (false);
				carDetails [2].transform.GetChild (5).gameObject.SetActive (false);
				PlayerPrefs.SetInt ("UnlockedCar", 3);
				PlayerPrefs.SetInt ("CarId", 3);
				selectButton.SetActive (true);
			} else {
				not_enough_coins.SetActive (true);
			}
		}

		if (id == 4) {
			if (int.Parse (totalCash.text) >= int.Parse (carDetails [3].transform.GetChild (4).GetChild(0).GetComponent<Text> ().text)) {
				totalCash.text = (int.Parse (totalCash.text) - int.Parse (carDetails [3].transform.GetChild (4).GetChild(0).GetComponent<Text> ().text)).ToString ();
				PlayerPrefs.SetInt ("Cash", int.Parse (totalCash.text));
				carDetails [3].transform.GetChild (4).gameObject.SetActive (false);
				carDetails [3].transform.GetChild (5).gameObject.SetActive (false);
				PlayerPrefs.SetInt ("UnlockedCar", 4);
				PlayerPrefs.SetInt ("CarId", 4);
				selectButton.SetActive (true);
			} else {
				not_enough_coins.SetActive (true);
			}
		}

	}


    /// <summary>
    /// Starts a purchase of the given product id and logs a design event. No car is unlocked in
    /// this method; Update only reacts once UnlockedCar reaches 4.
    /// </summary>
    public void cars_unlock_inapp(string str_unlock_cars)
    {
        IAPPlugin.BuyProduct(str_unlock_cars);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Inapp:Cars_Selection_Screen:Cars_Unlock_Inapp_BtnClick", 0f);
    }

}
