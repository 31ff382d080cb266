/*
 * Drives the level grid. It reads the saved unlock count and hides lock icons on unlocked entries.
 * It tracks which entry is highlighted and saves the chosen level in PlayerPrefs for the gameplay
 * scene. That scene loads only after an unlocked level was picked.
 */
using UnityEngine;

public class UILevelSelection : MonoBehaviour
{

    public GameObject levelsSelection;
    public int totalLevels;
    public bool isLevelClicked;
    private int unLockedLevels;
    public GameObject loadingScreen;
    int oldLevel = -1;
    // Use this for initialization
    void Start()
    {
        MoPubAds.showAd(MoPubAds._interstitialOnSelectionId);
        unLockedLevels = PlayerPrefs.GetInt("unlockedLevels");
        // An unset key reads 0, so the first visit saves 1 unlocked level.
        if (unLockedLevels == 0)
        {
            PlayerPrefs.SetInt("unlockedLevels", 1);
            unLockedLevels = 1;
        }
        Debug.Log("@@@@@@@@@@@@@@@@ " + unLockedLevels);
        // Starts at child 1, leaving the first entry's lock untouched. The clamp lowers the loop
        // bound while it runs: with 15 stored, the first pass sets it to 11, so children 1 to 10
        // are unlocked.
        for (int i = 1; i < unLockedLevels; i++)
        {
            Debug.Log("@@@@@@@@@@@@@@@@ " + unLockedLevels);
            if (unLockedLevels > 11)
            {
                unLockedLevels = 11;
            }
            levelsSelection.transform.GetChild(i).FindChild("Lock").gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// levelNo is 1-based; child levelNo-1 is its grid entry. A locked level still
    /// shows as selected but is not stored, so Next does nothing.
    /// </summary>
    public void OnLevelClick(int levelNo)
    {
        isLevelClicked = false;
        levelsSelection.transform.GetChild(levelNo - 1).FindChild("Selected").gameObject.SetActive(true);
        // Clicking 3 then 5 highlights child 2, then highlights child 4 and clears child 2;
        // clicking 5 again keeps it highlighted.
        if (oldLevel == -1 || oldLevel != levelNo)
        {
            if (oldLevel > -1)
            {
                levelsSelection.transform.GetChild(oldLevel - 1).FindChild("Selected").gameObject.SetActive(false);
            }
            oldLevel = levelNo;
        }
        if (levelNo <= unLockedLevels)
        {
            isLevelClicked = true;
            PlayerPrefs.SetInt("levelNumber", levelNo);
        }
    }

    public void OnNextClick()
    {
        if (isLevelClicked)
        {
            // Clearing the flag first makes a repeat tap before the load do nothing.
            isLevelClicked = false;
            loadingScreen.SetActive(true);
            Application.LoadLevel("Gameplay");
        }
    }

    public void OnBackClick()
    {
        Application.LoadLevel("MainMenu");
    }

    public void OnImageClicked(int iconNo)
    {
        // Values 1 to 5 each open a store page; any other value does nothing.
        if (iconNo == 1)
        {
            Application.OpenURL("market://details?id=com.example.game.one");
        }
        else
            if (iconNo == 2)
        {
            Application.OpenURL("market://details?id=com.example.game.two");
        }
        else
            if (iconNo == 3)
        {
            Application.OpenURL("market://details?id=com.example.game.three");
        }
        else
            if (iconNo == 4)
        {
            Application.OpenURL("market://details?id=com.example.game.four");
        }
        else
            if (iconNo == 5)
        {
            Application.OpenURL("market://details?id=com.example.game.five");
        }
    }

}
