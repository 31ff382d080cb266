/*
 * Runs a bus stop: while a collider stays in this trigger a radial spinner fills, and when it is
 * full the stop is switched off and QuestManager moves to the next station or finishes the
 * mission. Entering the trigger also spawns passengers at the station's five spawn points, for
 * pickup at once or for drop after a delay, and removes them seconds later. All progress lives in
 * QuestManager.Instance, which this class reads and writes directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ParkingSpotCollider : MonoBehaviour {

	GameObject[] spwned_Array;
	public int Coins;
	public string Distance;
	public GameObject Spinner;
	/// <summary>
	/// Spinner fill from 0 to 1; it is not reset on exit, so partial progress carries over when the
	/// collider comes back.
	/// </summary>
	double spinner_value=0;
	bool runspinner ;
	int startIndex;
	int endIndex;

	void Update() {
		if(runspinner){
			if(spinner_value<1f){
				// Fills at 0.15 per second, so a spinner starting at 0 is full after about 6.7
				// seconds inside the trigger.
				spinner_value = (spinner_value + 0.15 * Time.deltaTime);
				Spinner.gameObject.GetComponent<Image>().fillAmount = (float)spinner_value;
			}
			else{
				// Disable runs before Enable, so the current stop is off before the next station
				// is activated or the mission ends.
				DisableStation();
				Debug.Log ("Calling enable station");
				EnableStation();
				runspinner = false;
				spinner_value = 0;
				Spinner.SetActive(false);

			}


		}
	}

	void OnTriggerEnter(Collider other){
		
		// Subtracts one from QuestManager's counters to index Pick_Drop_Array; mission 2, station
		// 3 reads row 1, column 2.
		RequestToPassenger (QuestManager.Instance.missionNumber-1,QuestManager.Instance.stationIndex-1);
	}
	void OnTriggerStay(Collider other)
	{
		// Runs each physics step while any collider stays inside, since no tag is checked, and
		// restarts filling.
		if (spinner_value != 1f) {
			Spinner.SetActive (true);
			runspinner = true;

		}
	}
	void OnTriggerExit(Collider other)
	{
		runspinner = false;
		Spinner.SetActive (false);

	}
	void DisableStation() {
		// Leaves the mission's last station (totalStationsForThisMission−1) active; this object's
		// renderer and collider are hidden in every case so the trigger cannot fire again.
		if (QuestManager.Instance.stationNumberToDisable != QuestManager.Instance.totalStationsForThisMission-1) {
			QuestManager.Instance.booolStationsArray [QuestManager.Instance.stationNumberToDisable] = false;
			QuestManager.Instance.StationsArray [QuestManager.Instance.stationNumberToDisable].SetActive (false);
		} 
		GetComponent<MeshRenderer> ().enabled=false;
		GetComponent<Collider> ().enabled=false;
	}
	public void EnableStation() {
		// Until stationIndex reaches the total, the next station is enabled and a quest generated
		// for it; otherwise the mission is finished.
		if (QuestManager.Instance.stationIndex != QuestManager.Instance.totalStationsForThisMission) {
			QuestManager.Instance.booolStationsArray [QuestManager.Instance.stationIndex] = true;
			QuestManager.Instance.GenerateQuest (QuestManager.Instance.stationIndex);
			QuestManager.Instance.loadMission = false;

		}
		else
		{
			MoPubAds.showAd (MoPubAds._interstitialOnGpEndId);
			QuestManager.Instance.StationsArray [QuestManager.Instance.stationNumberToDisable].SetActive (true);
			QuestManager.Instance.loadMission = true;
			// Unlocks one level only when unlocked levels do not exceed the current level:
			// unlocked 3 and level 3 give 4, unlocked 5 and level 3 stay 5.
			if (PlayerPrefs.GetInt ("unlockedLevels") <= PlayerPrefs.GetInt ("levelNumber"))
				PlayerPrefs.SetInt ("unlockedLevels", PlayerPrefs.GetInt ("unlockedLevels") + 1);
			QuestManager.Instance.levelcomplete_Dialog.SetActive (true);
		}
	}

	public void RequestToPassenger(int missionNum,int stationNum){
		
		// Value 1 spawns passengers for pickup now, 0 spawns them for drop after 4.9 seconds, and
		// any other value spawns nothing.
		if (QuestManager.Instance.Pick_Drop_Array [missionNum] [stationNum] == 1) {
			SetIndexesForSpawnPositions (missionNum, stationNum);
			SpawnPassengesForPickUp (missionNum, stationNum);

		} else if (QuestManager.Instance.Pick_Drop_Array [missionNum] [stationNum] == 0) {
			SetIndexesForSpawnPositions (missionNum, stationNum);
			StartCoroutine (DelayInDroping (missionNum, stationNum));


		}
	}


	IEnumerator DelayInDroping(int missionNum,int stationNum) {
		yield return new WaitForSeconds(4.9f);
		SpawnPassengesForDrop (missionNum, stationNum);
		yield return null;
	}

	void SpawnPassengesForPickUp(int m, int s){
		int endIndexTemp = endIndex + 1;
		Debug.Log ("Pick Passengers : " + QuestManager.Instance.Passenger_Quantity_Array [m] [s]);
		spwned_Array = new GameObject[QuestManager.Instance.Passenger_Quantity_Array [m] [s]];
		for (int i=0;i<QuestManager.Instance.Passenger_Quantity_Array [m] [s] ; i++) {
			// At most five passengers appear; with quantity 7 at station 1, points 5 to 9 are used
			// and slots 5 and 6 stay null, because startIndex still advances.
			if (startIndex < endIndexTemp) {
				spwned_Array [i] = Instantiate (QuestManager.Instance.passenger_Holding_Array [Random.Range (0, 2)], QuestManager.Instance.station_Spawn_points_Array [startIndex].transform.position, Quaternion.identity) as GameObject;
				spwned_Array [i].transform.GetComponent<LookAtPassenger> ().StartLooking = true;
			}
			startIndex += 1;
		}
		StartCoroutine (PickedVanish ());
	}
	IEnumerator PickedVanish(){
		yield return new WaitForSeconds(4.9f);
		for (int i = 0; i < spwned_Array.Length; i++) {
			Destroy (spwned_Array [i] );
		}
	}

	void SpawnPassengesForDrop(int m, int s){
		int endIndexTemp = endIndex + 1;
		Debug.Log ("Drop Passengers : " + QuestManager.Instance.Passenger_Quantity_Array [m] [s]);
		spwned_Array = new GameObject[QuestManager.Instance.Passenger_Quantity_Array [m] [s]];

		for (int i=0;i<QuestManager.Instance.Passenger_Quantity_Array [m] [s] ;i++) {
			if (startIndex < endIndexTemp) {
				spwned_Array [i] = Instantiate (QuestManager.Instance.passenger_Holding_Array [Random.Range (0, 2)], QuestManager.Instance.station_Spawn_points_Array [startIndex].transform.position, Quaternion.identity) as GameObject;
				spwned_Array [i].transform.GetComponent<LookAtPassenger> ().StartLooking = true;
			}
			startIndex +=1;
		}
		StartCoroutine (DropedVanish ());
	}

	IEnumerator DropedVanish(){
		yield return new WaitForSeconds(5);
		for (int i = 0; i < spwned_Array.Length; i++) {
			Destroy (spwned_Array [i] );
		}
	}

	/// <summary>
	/// Station s gets spawn points 5s to 5s+4 for s from 0 to 9; any other s keeps the previous
	/// indices.
	/// </summary>
	void SetIndexesForSpawnPositions(int m,int s){
		if (s == 0) {
			startIndex = 0;
			endIndex = 4;
		} else if (s == 1) {
			startIndex = 5;
			endIndex = 9;
		}
		if (s == 2) {
			startIndex = 10;
			endIndex = 14;
		} else if (s == 3) {
			startIndex = 15;
			endIndex = 19;
		}
		if (s == 4) {
			startIndex = 20;
			endIndex = 24;
		} else if (s == 5) {
			startIndex = 25;
			endIndex = 29;
		}
		if (s == 6) {
			startIndex = 30;
			endIndex = 34;
		} else if (s == 7) {
			startIndex = 35;
			endIndex = 39;
		}
		if (s == 8) {
			startIndex = 40;
			endIndex = 44;
		} else if (s == 9) {
			startIndex = 45;
			endIndex = 49;
		}
	}
	public void LoadNextMission(){
			QuestManager.Instance.booolStationsArray [QuestManager.Instance.stationNumberToDisable] = false;
			QuestManager.Instance.StationsArray [QuestManager.Instance.stationNumberToDisable].SetActive (false);
		if (QuestManager.Instance.loadMission) {
			// missionNumber is compared with the row count of Pick_Drop_Array, and at equality no
			// further mission loads.
			if(QuestManager.Instance.missionNumber!=QuestManager.Instance.Pick_Drop_Array.Length){
				QuestManager.Instance.missionNumber++;
				PlayerPrefs.SetInt ("levelNumber", QuestManager.Instance.missionNumber);
				DestroyAllPassengersOfPreviousMission();
				Debug.Log (" Mission Loading .................. : " + QuestManager.Instance.missionNumber);

				Destroy (GameObject.FindGameObjectWithTag("Drivable"));

				// Order matters: references for the new mission, then MyStart, then GenerateQuest
				// with the stationIndex they leave.
				QuestManager.Instance.SetInitialReferencesForThisMission (QuestManager.Instance.missionNumber);
				QuestManager.Instance.MyStart();

				QuestManager.Instance.GenerateQuest(QuestManager.Instance.stationIndex);

			}
			else{
				Debug.Log ("All Missions Accomplished"); 
			}


		}
		else{
			Debug.Log("Else case nhi chlaaaaaa bhaaaeee"); 
		}



		}

		void DestroyAllPassengersOfPreviousMission(){
		Debug.Log("_________________________________________________In Final Destroy passneger func");
			GameObject[] PassengerArray;

			PassengerArray = GameObject.FindGameObjectsWithTag("Passenger");
			for (var i = 0 ; i < PassengerArray.Length ; i ++){
				// Instantiate names copies with a "(Clone)" suffix, so only spawned passengers are
				// destroyed and scene-placed ones stay.
				if (PassengerArray [i].name.Contains ("(Clone)")) {
					Destroy (PassengerArray [i]);

				}
			}

		}
}
