/*
 * Main-menu button handlers that load level selection, open store pages, and show an exit panel
 * that Yes quits and No hides.
 */
using UnityEngine;

public class InputController : MonoBehaviour {

	public GameObject exitMenu;

	// Use this for initialization
	void Awake()
	{
		// Loads the interstitial under the same id that ExitButton later shows.
		MoPubAds.loadAd(MoPubAds._interstitialOnSelectionId);
	}

	void Start () {
	
	}
	
	public void PlayButton () {
		Application.LoadLevel("UILevelSelection");
	}

	public void MoreGamesButton () {

		Application.OpenURL ("market://search?q=pub:Sample Publisher");
	}

	public void ExitButton () {
		MoPubAds.showAd (MoPubAds._interstitialOnSelectionId);
		// exitMenu must be assigned in the inspector, since both ExitButton and NoButton use it
		// without a null check.
		exitMenu.SetActive (true);
	
	}
	
	public void YesButton () {
		Application.Quit();
	
	}
	
	public void NoButton () {
		exitMenu.SetActive (false);
	
	}

	public void RateUsButton () {
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.citybus&hl=en");
	}
}
