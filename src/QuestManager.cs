/*
 * Runs one bus mission in the gameplay scene. On start it builds a fixed table of ten missions and
 * reads the chosen 1-based level from PlayerPrefs. It sizes a per-station flag array from that
 * mission's row, activates the first station and spawns a random bus at a random spawn point. The
 * flag array and stationIndex are the shared state that GenerateQuest advances one station at a
 * time. The other public methods handle UI for pause, settings, sound, control choice and scene
 * changes, and save choices in PlayerPrefs.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class QuestManager : MonoBehaviour {

    public GameObject[] StationsArray;
    public bool[] booolStationsArray;
    public GameObject[] bus_Spawn_Points_Array;
    public GameObject[] passenger_Holding_Array;
    public GameObject[] station_Spawn_points_Array;
    public GameObject myBus;

    public GameObject exit_Dialog;
    public GameObject levelcomplete_Dialog;
    public GameObject pause_Dialog;
    public GameObject setting_Dialog;
    public Sprite soundOff, soundOn;
    public UnityEngine.UI.Button soundButton;

    /// <summary>
    /// Jagged table indexed by mission (0 to 9) and filled by MakeMissions; each row's length is
    /// that mission's station count. Passenger_Quantity_Array rows pair with these entry by entry
    /// and have the same length in every mission.
    /// </summary>
    public int[][] Pick_Drop_Array = new int[10][];

    public int[][] Passenger_Quantity_Array = new int[10][];

   
    public int stationIndex;
    public int totalStationsForThisMission;
    public int missionNumber;
    public int stationNumberToDisable;


    public bool loadMission = true;



    public GameObject[] PickObjects;
    public GameObject SpawnPoint;
    public GameObject SelectionPanel;
    public UnityEngine.UI.Text P1Coins, P2Coins, P1Distance, P2Distance, CoinsText;

    private static QuestManager _instance = null;
	public static QuestManager Instance{
		get {
			// When no instance exists yet, a new object gets the component; AddComponent runs
			// Awake at once, which sets _instance, so the getter still returns the new component.
			if (_instance == null) {
                new GameObject("QuestManager")
                .AddComponent<QuestManager>();
			}
			return _instance;
		}
	}

	void Awake(){
        _instance = this;
        // GetInt returns 0 for an unset key; otherwise this is the 1-based level stored by the
        // level selection screen.
        missionNumber = PlayerPrefs.GetInt("levelNumber");
        MoPubAds.loadAd(MoPubAds._interstitialOnGpEndId);
    }

    // Use this for initialization
    void Start () {
        // Unset keys read as 0, so these checks write the default 1 for control mode and sound on
        // first run.
        if(PlayerPrefs.GetInt("playingControls") == 0)
        {
            PlayerPrefs.SetInt("playingControls", 1);
        }
        if (PlayerPrefs.GetInt("isSound") == 0)
        {
            PlayerPrefs.SetInt("isSound", 1);
        }
        // Order matters: SetInitialReferencesForThisMission reads the rows MakeMissions builds,
        // and GenerateQuest reads the flags it creates.
        MakeMissions ();
		Instance.loadMission = true;
		SetInitialReferencesForThisMission (missionNumber);
		GenerateQuest (0);
		MyStart ();
	}

	public void SetInitialReferencesForThisMission(int missionNumberIndex){
        // Level numbers are 1-based: level 3 reads row 2, which has 4 entries, giving 4 stations
        // and flags true, false, false, false.
        int missionNumberIndexCorrect = missionNumberIndex - 1;
        Debug.Log("***Mission Number is*** : " + missionNumberIndexCorrect);
        totalStationsForThisMission = Pick_Drop_Array [missionNumberIndexCorrect].Length;
		Debug.Log ("***Total Station in This Mission*** : " + totalStationsForThisMission);
		booolStationsArray = new bool[totalStationsForThisMission];
		stationIndex = 0;
		booolStationsArray[0] = true; // this is first station index

		for (int i = 1; i < booolStationsArray.Length; i++) {
			booolStationsArray [i] = false;
		}


	}
	public void MyStart ()
    {


        // Integer Random.Range excludes the max, so the array length as max lets every entry,
        // the last too, be chosen.
        int pickObject = UnityEngine.Random.Range(0, PickObjects.Length);
        int pickSpawnPoint = UnityEngine.Random.Range(0, bus_Spawn_Points_Array.Length);
        print("_____________________________ BUS position Num : " + pickSpawnPoint);
        myBus = Instantiate(PickObjects[pickObject],
                                       bus_Spawn_Points_Array[pickSpawnPoint].transform.position, bus_Spawn_Points_Array[pickSpawnPoint].transform.rotation) as GameObject;

    }

	/// <summary>
	/// Picks two different station indexes, stores them in Global's parking points and returns them
	/// in that order.
	/// </summary>
	public int[] Generate_indexes()
    {
        Global.ParkingPoint1 = UnityEngine.Random.Range(0, StationsArray.Length);
        Global.ParkingPoint2 = Unique_Second_Random(Global.ParkingPoint1);
        return new int[2] { Global.ParkingPoint1, Global.ParkingPoint2 };
    }

    /// <summary>
    /// Rerolls until the result differs from oldValue, so StationsArray needs at least 2 entries,
    /// or the recursion never ends.
    /// </summary>
    public int Unique_Second_Random(int oldValue)
    {
        int roll2 = UnityEngine.Random.Range(0, StationsArray.Length);
        if (roll2 == oldValue)
        {
            return Unique_Second_Random(oldValue);
        }
        return roll2;
    }
   

    /// <summary>
    /// Acts only while the station's flag is set, so a second call with the same index does
    /// nothing. It shows the station, enables its renderer and collider, clears the flag, advances
    /// stationIndex and points Global.Arrow_Pointer at it. station_index indexes both StationsArray
    /// and the flag array, so it must stay below totalStationsForThisMission.
    /// </summary>
    public void GenerateQuest(int station_index)
    {
        if (booolStationsArray[station_index])
        {
            stationNumberToDisable = station_index;
            StationsArray[station_index].gameObject.SetActive(true);
            StationsArray[station_index].transform.GetComponent<MeshRenderer>().enabled = true;
            StationsArray[station_index].transform.GetComponent<Collider>().enabled = true;
            stationIndex++;
            booolStationsArray[station_index] = false;
            Global.Arrow_Pointer = Instance.StationsArray[station_index];

        }

    }

  
    public void MakeMissions()
    {
        Pick_Drop_Array[0] = new int[] { 1, 0 };
        Passenger_Quantity_Array[0] = new int[] { 2, 2 };

        Pick_Drop_Array[1] = new int[] { 1, 1, 0 };
        Passenger_Quantity_Array[1] = new int[] { 1, 2, 3 };

        Pick_Drop_Array[2] = new int[] { 1, 0, 1, 0 };
        Passenger_Quantity_Array[2] = new int[] { 2, 1, 2, 3 };

        Pick_Drop_Array[3] = new int[] { 1, 0, 1, 1, 0 };
        Passenger_Quantity_Array[3] = new int[] { 4, 4, 2, 1, 3 };

        Pick_Drop_Array[4] = new int[] { 1, 1, 1, 0, 0 };
        Passenger_Quantity_Array[4] = new int[] { 2, 1, 2, 3, 2 };

        Pick_Drop_Array[5] = new int[] { 1, 0, 1, 1, 0 };
        Passenger_Quantity_Array[5] = new int[] { 4, 4, 2, 1, 3 };

        Pick_Drop_Array[6] = new int[] { 1, 0, 1, 0 };
        Passenger_Quantity_Array[6] = new int[] { 2, 1, 2, 3 };

        Pick_Drop_Array[7] = new int[] { 1, 0, 1, 1, 0 };
        Passenger_Quantity_Array[7] = new int[] {5, 5, 2, 1, 3 };

        Pick_Drop_Array[8] = new int[] { 1, 1, 0, 0 };
        Passenger_Quantity_Array[8] = new int[] { 4, 4, 5, 3 };

        Pick_Drop_Array[9] = new int[] { 1, 0, 1, 1, 0 };
        Passenger_Quantity_Array[9] = new int[] { 4, 4, 4, 1, 5 };
    }

    public void YesButton()
    {
        Debug.Log("Yes Button Clicked");
    }

    public void RateUsButton()
    {
        Debug.Log("RateUs Button Clicked");
    }
    public void NoButton()
    {
        Debug.Log("No Button Clicked");
    }

    public void NextButton()
    {
        SceneManager.LoadScene("UILevelSelection");
    }


    public void RestartButton()
    {
        // Reloads the scene now running, by its build index.
        SceneManager.LoadScene(Application.loadedLevel);
    }
    public void HomeButton()
    {
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// A time scale of 0 freezes time-scaled updates and physics while the dialog is up;
    /// ResumeButton restores 1.
    /// </summary>
    public void PauseButton()
    {
        MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
        pause_Dialog.SetActive(true);
        Time.timeScale = 0f;
    }

    public void ResumeButton()
    {
        pause_Dialog.SetActive(false);
        Time.timeScale = 1f;
    }

    public void ExitButton()
    {
        Application.Quit();
    }

    /// <summary>
    /// Static, so it is shared by every instance; the three control handlers set it after saving
    /// modes 1, 2 and 3.
    /// </summary>
    public static bool isButtonPressed;
    public void SteeringControl()
    {
        PlayerPrefs.SetInt("playingControls", 1);
        isButtonPressed = true;
    }

    public void ButtonControl()
    {
        PlayerPrefs.SetInt("playingControls", 2);
        isButtonPressed = true;
    }

    public void AccelerometerControl()
    {
        PlayerPrefs.SetInt("playingControls", 3);
        isButtonPressed = true;
    }

    public void SoundButton()
    {
        // A stored 2 means off and 1 means on; any other value counts as on and switches to off.
        if (PlayerPrefs.GetInt("isSound") == 2)
        {
            soundButton.GetComponent<UnityEngine.UI.Image>().sprite = soundOn;
            PlayerPrefs.SetInt("isSound", 1);
        }
        else
        {
            soundButton.GetComponent<UnityEngine.UI.Image>().sprite = soundOff;
            PlayerPrefs.SetInt("isSound", 2);
        }
    }

    public void SettingButton()
    {
        setting_Dialog.SetActive(true);
        Debug.Log("---------> " + PlayerPrefs.GetInt("isSound"));
        // Syncs the icon with the stored value without changing it.
        if (PlayerPrefs.GetInt("isSound") == 2)
        {
            soundButton.GetComponent<UnityEngine.UI.Image>().sprite = soundOff;
        }
        else
        {
            soundButton.GetComponent<UnityEngine.UI.Image>().sprite = soundOn;
        }
    }

    public void SettingCrossButton()
    {
        setting_Dialog.SetActive(false);
    }
}
