using UnityEngine;
using System.Collections;

public class UISplashScreen : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        MoPubAds.initBanner(MoPubAds._bannerAdUnitId, MoPubAdPosition.TopCenter);
    }

	void Start () {
        // Waits two seconds of scaled time before loading the main menu.
        StartCoroutine (NextScene (2f));
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// WaitForSeconds follows Time.timeScale, so a timeScale of 0 delays the load indefinitely.
	/// </summary>
	IEnumerator NextScene(float waitTime){
		Debug.Log ("I am in this method");
		yield return new WaitForSeconds (waitTime);
		Application.LoadLevel ("MainMenu");
	}
}
