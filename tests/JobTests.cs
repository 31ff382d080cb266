/*
 * Tests each player-facing job by driving a scripted game through text commands such as "wait",
 * "click", "enter" and "leave", and then reading scene state, saved preferences and captured
 * console output. Each test gets a new class instance, so the constructor redirects the console
 * and restarts the game before every test. The helpers reach the mission scene, finish a station
 * or compute a compass heading, and the tests build on them. Timings in the asserts bracket each
 * event, checking just before and just after it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/JOBS.md, played through the example's scenes and commands, then the
/// rules and branches those jobs rest on.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Collects everything the game writes to the console, so the tests can check ad calls, opened
    /// links and error messages by matching text.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        // The redirect comes before Game.Start so that output written during start-up, such as the
        // banner setup, is also captured.
        Console.SetOut(output);
        Game.Start();
    }

    /// <summary>
    /// The whole log so far. Counting uses Split on a marker: the number of pieces minus one is the
    /// number of times the marker appears.
    /// </summary>
    string Log => output.ToString();

    /// <summary>
    /// Commands run in order, so each one sees the state left by the one before.
    /// </summary>
    static void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Game.Run(command);
        }
    }

    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// GameObject.Find returns only active objects, so this is false both for hidden objects and
    /// for destroyed ones.
    /// </summary>
    static bool Shown(string name) => Find(name) != null;
    /// <summary>
    /// Transform lookups also reach inactive children, which is why the lock and selection markers
    /// are read through activeSelf here rather than through Shown.
    /// </summary>
    static GameObject Child(string parent, string child) => Find(parent).transform.FindChild(child).gameObject;

    static QuestManager Play(int level, int unlocked)
    {
        PlayerPrefs.SetInt("unlockedLevels", unlocked);
        // Waits 2.1 s to get past the two-second splash, opens level selection, picks the level
        // and presses Next. The level only loads if it is within the unlocked count set just
        // above.
        Run("wait 2.1", "click InputController PlayButton", "click UILevelSelection OnLevelClick " + level, "click UILevelSelection OnNextClick");
        Assert.Equal(3, Application.loadedLevel);
        return QuestManager.Instance;
    }

    /// <summary>
    /// The asserts further down imply 0.15 of progress per second, so 6.6 s fills a stop to 0.99
    /// and 6.8 s is enough for it to complete and move on.
    /// </summary>
    static void Stop(int station) => Run("enter Station" + station, "wait 6.8");

    /// <summary>
    /// Compass bearing in degrees, measured clockwise from +z toward +x, to match a Unity y
    /// rotation. For example, a target at +x gives atan2(1, 0) = 90, and a target at −x gives −90 +
    /// 360 = 270.
    /// </summary>
    static float Heading(Vector3 from, Vector3 to) => (float)((Math.Atan2(to.x - from.x, to.z - from.z) * 180 / Math.PI + 360) % 360);

    [Fact]
    public void Splash_SetsUpTheBannerAndLoadsTheMainMenuAfterTwoSeconds()
    {
        Assert.Contains("MoPubAds.initBanner: banner at TopCenter", Log);
        // At 1.9 s the splash scene (index 0) is still loaded. By 2.1 s the main menu (index 1)
        // has replaced it.
        Run("wait 1.9");
        Assert.Equal(0, Application.loadedLevel);
        Run("wait 0.2");
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Shown("InputController"));
    }

    [Fact]
    public void MainMenu_OpensStoresExitPanelQuitsAndPlays()
    {
        Run("wait 2.1", "click InputController MoreGamesButton", "click InputController RateUsButton");
        Assert.Contains("OpenURL: market://search?q=pub:Sample Publisher", Log);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.citybus&hl=en", Log);
        Run("click InputController ExitButton");
        Assert.Contains("showAd: interstitial-on-selection", Log);
        Assert.True(Shown("ExitMenu"));
        Run("click InputController NoButton");
        Assert.False(Shown("ExitMenu"));
        Run("click InputController YesButton");
        // Engine.quit records the quit request so the test can observe it. The test then goes on
        // to Play, which shows that the menu still responds afterwards.
        Assert.True(Engine.quit);
        Run("click InputController PlayButton");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void LevelSelection_UnlocksSelectsStoresAndLoads()
    {
        PlayerPrefs.SetInt("unlockedLevels", 3);
        PlayerPrefs.SetInt("levelNumber", 0);
        Run("wait 2.1", "click InputController PlayButton");
        Assert.Contains("showAd: interstitial-on-selection", Log);
        // With three levels unlocked, levels 2 and 3 are open and level 4 is still locked.
        Assert.False(Child("Level2", "Lock").activeSelf);
        Assert.False(Child("Level3", "Lock").activeSelf);
        Assert.True(Child("Level4", "Lock").activeSelf);

        // Selecting level 3 moves the Selected marker off level 2, so only one level is marked at
        // a time.
        Run("click UILevelSelection OnLevelClick 2", "click UILevelSelection OnLevelClick 3");
        Assert.False(Child("Level2", "Selected").activeSelf);
        Assert.True(Child("Level3", "Selected").activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("levelNumber"));

        // Level 5 is past the unlocked count. It still shows as selected, but levelNumber stays at
        // 3 and Next does not load, so the scene remains 2.
        Run("click UILevelSelection OnLevelClick 5", "click UILevelSelection OnNextClick");
        Assert.True(Child("Level5", "Selected").activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("levelNumber"));
        Assert.Equal(2, Application.loadedLevel);

        for (var icon = 1; icon <= 5; icon++)
        {
            Run("click UILevelSelection OnImageClicked " + icon);
        }
        // Each of the five icons opens its own store link, so the shared link prefix must appear
        // exactly five times.
        Assert.Equal(5, Log.Split("OpenURL: market://details?id=com.example.game.").Length - 1);

        Run("click UILevelSelection OnLevelClick 3", "click UILevelSelection OnNextClick");
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void LevelSelection_FirstRunSavesOneProgressPastTheGridStopsAtItsEndAndBackGoesHome()
    {
        PlayerPrefs.SetInt("unlockedLevels", 0);
        Run("wait 2.1", "click InputController PlayButton");
        // A saved count of zero is corrected to one and written back, so that level 1 is always
        // playable.
        Assert.Equal(1, PlayerPrefs.GetInt("unlockedLevels"));
        Assert.True(Child("Level2", "Lock").activeSelf);
        Run("click UILevelSelection OnBackClick");
        Assert.Equal(1, Application.loadedLevel);

        PlayerPrefs.SetInt("unlockedLevels", 15);
        Run("click InputController PlayButton");
        // An unlocked count of 15 is larger than the grid. Levels 2 through 11 all open, and the
        // unlocking loop stops without throwing.
        Assert.All(Enumerable.Range(2, 10), level => Assert.False(Child("Level" + level, "Lock").activeSelf));
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void MissionStart_ShowsStationZeroAimsTheArrowAndSpawnsABus()
    {
        PlayerPrefs.SetInt("playingControls", 0);
        PlayerPrefs.SetInt("isSound", 0);
        // Both preferences were set to 0 above. Starting a mission replaces each with 1.
        var quest = Play(2, 2);
        Assert.Equal(2, quest.missionNumber);
        Assert.Equal(3, quest.totalStationsForThisMission);
        Assert.True(Shown("Station0"));
        Assert.False(Shown("Station1"));
        Assert.Same(Find("Station0"), Global.Arrow_Pointer);
        var bus = GameObject.FindGameObjectWithTag("Drivable");
        Assert.Same(quest.myBus, bus);
        // The bus appears at one of two spawn points, x = 0 or x = 10, both on z = −20.
        Assert.Contains(bus.transform.position.x, new[] { 0f, 10f });
        Assert.Equal(-20f, bus.transform.position.z);
        Assert.Equal(1, PlayerPrefs.GetInt("playingControls"));
        Assert.Equal(1, PlayerPrefs.GetInt("isSound"));
    }

    [Fact]
    public void MissionStart_EveryBusAndSpawnPointComesUp()
    {
        var quest = Play(1, 1);
        var seen = new HashSet<string>();
        for (var i = 0; i < 100; i++)
        {
            quest.MyStart();
            // Each MyStart call picks a bus and a spawn point again. The bus name together with
            // its x position identifies the combination.
            seen.Add(quest.myBus.name + " at " + quest.myBus.transform.position.x);
        }
        // Four distinct pairs must turn up within 100 restarts. This covers every pairing of the
        // buses with the two spawn points.
        Assert.Equal(4, seen.Count);
    }

    [Fact]
    public void PickUp_SpawnsTheStationsPassengersFacingTheBusWhoVanish()
    {
        Play(1, 1);
        // Station 0 of mission 1 picks up two passengers. They appear within 0.1 s at x = −44 and
        // z = 50 and 52, each turned toward the bus.
        Run("enter Station0", "wait 0.1");
        var bus = GameObject.FindGameObjectWithTag("Drivable").transform;
        var passengers = GameObject.FindGameObjectsWithTag("Passenger");
        Assert.Equal(2, passengers.Length);
        Assert.Equal(new[] { 50f, 52f }, passengers.Select(p => p.transform.position.z));
        Assert.All(passengers, p => Assert.Equal(-44f, p.transform.position.x));
        Assert.All(passengers, p => Assert.Equal(Heading(p.transform.position, bus.position), p.transform.eulerAngles.y, 0.01f));
        // The passengers are still present 4.8 s after arrival and gone by 5.0 s.
        Run("wait 4.7");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Passenger").Length);
        Run("wait 0.2");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Passenger"));
    }

    [Fact]
    public void DropOff_SpawnsPassengersLaterWhoVanishWhileTheLastStationStays()
    {
        var quest = Play(1, 1);
        Stop(0);
        // At a drop-off the passengers are not there on arrival. They appear only between 4.8 s
        // and 5.0 s after the bus enters.
        Run("enter Station1", "wait 4.8");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Passenger"));
        Run("wait 0.2");
        var bus = GameObject.FindGameObjectWithTag("Drivable").transform;
        var passengers = GameObject.FindGameObjectsWithTag("Passenger");
        Assert.Equal(new[] { 50f, 52f }, passengers.Select(p => p.transform.position.z));
        // Drop-off passengers stand at x = 56. This is a different spot from the pickup line at x
        // = −44.
        Assert.All(passengers, p => Assert.Equal(56f, p.transform.position.x));
        Assert.All(passengers, p => Assert.Equal(Heading(p.transform.position, bus.position), p.transform.eulerAngles.y, 0.01f));
        // The drop-off passengers vanish at about 10 s, while the final station stays visible.
        Run("wait 4.8");
        Assert.True(Shown("Station1"));
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Passenger").Length);
        Run("wait 0.2");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Passenger"));

        // Every mission ends on a drop-off that leaves no passenger aboard.
        for (var mission = 0; mission < 10; mission++)
        {
            var kinds = quest.Pick_Drop_Array[mission];
            var counts = quest.Passenger_Quantity_Array[mission];
            // kinds[^1] is the last station of the mission. The sum that follows checks that
            // passengers picked up equal passengers dropped.
            Assert.Equal(0, kinds[^1]);
            Assert.Equal(counts.Where((_, i) => kinds[i] == 1).Sum(), counts.Where((_, i) => kinds[i] == 0).Sum());
        }
    }

    [Fact]
    public void StopProgress_FillsPausesContinuesAndMovesOn()
    {
        var quest = Play(1, 1);
        var spinner = Child("Station0", "Spinner0");
        Run("enter Station0", "wait 3");
        Assert.True(spinner.activeSelf);
        // After 3 s of waiting the fill is 0.45, which is 0.15 per second.
        Assert.Equal(0.45f, spinner.GetComponent<Image>().fillAmount, 0.001f);
        // Leaving hides the spinner, but the fill is kept, so a later return continues from 0.45
        // rather than restarting.
        Run("leave Station0", "wait 2");
        Assert.False(spinner.activeSelf);
        Assert.Equal(0.45f, spinner.GetComponent<Image>().fillAmount, 0.001f);
        Run("enter Station0", "wait 3.6");
        // Another 3.6 s brings the total to 6.6 s and the fill to 0.99. The station only completes
        // between then and 6.8 s.
        Assert.Equal(0.99f, spinner.GetComponent<Image>().fillAmount, 0.001f);
        Assert.True(Shown("Station0"));
        Run("wait 0.2");
        Assert.False(Shown("Station0"));
        Assert.True(Shown("Station1"));
        // Completing a stop hides it, shows the next one and points the arrow at it.
        Assert.Same(quest.StationsArray[1], Global.Arrow_Pointer);
    }

    [Fact]
    public void LevelComplete_ShowsTheDialogAndAdAndUnlocksOnlyFromTheHighestLevel()
    {
        Play(1, 1);
        Stop(0);
        Stop(1);
        Assert.True(Shown("LevelCompleteDialog"));
        Assert.Contains("showAd: interstitial-on-gameplay-end", Log);
        // Finishing level 1 while it is the highest unlocked level raises the count from 1 to 2.
        Assert.Equal(2, PlayerPrefs.GetInt("unlockedLevels"));

        Game.Start();
        // Game.Start resets the run. Here level 1 is replayed with three levels unlocked, so
        // finishing it must leave the count at 3.
        Play(1, 3);
        Stop(0);
        Stop(1);
        Assert.True(Shown("LevelCompleteDialog"));
        Assert.Equal(3, PlayerPrefs.GetInt("unlockedLevels"));
    }

    [Fact]
    public void NextMission_ClearsTheLevelAndStartsTheNextMissionInPlace()
    {
        var quest = Play(1, 1);
        Stop(0);
        Stop(1);
        var oldBus = quest.myBus;
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Passenger"));
        Run("click Station1 LoadNextMission");
        // The comparison uses Unity's overloaded ==, which reports a destroyed object as null.
        // Assert.Null would not see this, because the C# reference is still set.
        Assert.True(oldBus == null);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Passenger"));
        Assert.Equal(2, quest.missionNumber);
        // The next mission is also saved as the current level number.
        Assert.Equal(2, PlayerPrefs.GetInt("levelNumber"));
        Assert.Equal(3, quest.totalStationsForThisMission);
        Assert.True(quest.myBus != null);
        Assert.True(Shown("Station0"));
        Assert.False(Shown("Station1"));
        Run("enter Station0", "wait 3");
        Assert.True(Shown("Station0"));
        // The new mission's first stop starts from an empty fill, so after 3 s it reads 0.45
        // again.
        Assert.Equal(0.45f, Child("Station0", "Spinner0").GetComponent<Image>().fillAmount, 0.001f);
    }

    [Fact]
    public void NextMission_AfterTheLastReportsAllDoneAndBeforeCompletionOnlySwitchesOff()
    {
        // Level 10 has five stations. Clicking next after the final mission reports that every
        // mission is done.
        Play(10, 10);
        for (var station = 0; station < 5; station++)
        {
            Stop(station);
        }
        Run("click Station4 LoadNextMission");
        Assert.Contains("All Missions Accomplished", Log);

        Game.Start();
        var quest = Play(1, 1);
        var bus = quest.myBus;
        Stop(0);
        // Clicking next before the mission is finished only hides that station. The mission number
        // and the bus stay the same.
        Run("click Station1 LoadNextMission");
        Assert.False(Shown("Station1"));
        Assert.Equal(1, quest.missionNumber);
        Assert.Same(bus, quest.myBus);
    }

    [Fact]
    public void ParkingChoice_PicksTwoStationsAndAButtonChoosesPickUpAndDrop()
    {
        var quest = Play(4, 4);
        // Generate_indexes stores two distinct station indexes, which are the choices offered on
        // the selection panel.
        Run("click QuestManager Generate_indexes");
        int first = Global.ParkingPoint1, second = Global.ParkingPoint2;
        Assert.NotEqual(first, second);
        foreach (var station in quest.StationsArray)
        {
            station.SetActive(false);
        }
        // Only the first station's flag is set. Because of that, button 1 shows its station, while
        // button 2 leaves the second station hidden.
        quest.booolStationsArray[first] = true;
        // Button 1 makes the first index the pickup and the second the drop. Button 2 swaps the
        // two.
        Run("click SelectionPanel Clicked_Button_1");
        Assert.Equal(first, Global.SelectedParkingPoint);
        Assert.Equal(second, Global.dropPositionIndex);
        Assert.True(quest.StationsArray[first].activeSelf);
        Assert.Same(quest.StationsArray[first], Global.Arrow_Pointer);
        Run("click SelectionPanel Clicked_Button_2");
        Assert.Equal(second, Global.SelectedParkingPoint);
        Assert.Equal(first, Global.dropPositionIndex);
        Assert.False(quest.StationsArray[second].activeSelf);

        HashSet<int> firsts = new HashSet<int>(), seconds = new HashSet<int>();
        for (var i = 0; i < 200; i++)
        {
            var picked = quest.Generate_indexes();
            Assert.NotEqual(picked[0], picked[1]);
            firsts.Add(picked[0]);
            seconds.Add(picked[1]);
        }
        // Over 200 draws, each position takes all five station indexes, so neither slot is limited
        // to part of the range.
        Assert.Equal(5, firsts.Count);
        Assert.Equal(5, seconds.Count);
    }

    [Fact]
    public void InGameMenu_PausesSetsControlsAndSoundAndLeaves()
    {
        var quest = Play(1, 1);
        Run("click QuestManager PauseButton");
        Assert.Contains("showAd: interstitial-on-gameplay-end", Log);
        Assert.True(Shown("PauseDialog"));
        // Pausing sets timeScale to 0, and resuming sets it back to 1.
        Assert.Equal(0f, Time.timeScale);
        Run("click QuestManager ResumeButton");
        Assert.False(Shown("PauseDialog"));
        Assert.Equal(1f, Time.timeScale);

        // isSound 2 means off and 1 means on. Each press of SoundButton flips the value and the
        // sprite together.
        PlayerPrefs.SetInt("isSound", 2);
        Run("click QuestManager SettingButton");
        var sound = Find("SoundButton").GetComponent<Image>();
        Assert.Same(quest.soundOff, sound.sprite);
        Run("click QuestManager SoundButton");
        Assert.Equal(1, PlayerPrefs.GetInt("isSound"));
        Assert.Same(quest.soundOn, sound.sprite);
        Run("click QuestManager SoundButton");
        Assert.Equal(2, PlayerPrefs.GetInt("isSound"));
        Assert.Same(quest.soundOff, sound.sprite);
        Run("click QuestManager SettingCrossButton");
        Assert.False(Shown("SettingDialog"));

        var controls = new[] { "SteeringControl", "ButtonControl", "AccelerometerControl" };
        for (var i = 0; i < 3; i++)
        {
            Run("click QuestManager " + controls[i]);
            // The three control buttons save 1, 2 and 3, in the order listed.
            Assert.Equal(i + 1, PlayerPrefs.GetInt("playingControls"));
        }
        Run("click QuestManager YesButton", "click QuestManager NoButton", "click QuestManager RateUsButton");
        Assert.Contains("Yes Button Clicked", Log);
        Assert.Contains("No Button Clicked", Log);
        Assert.Contains("RateUs Button Clicked", Log);

        Run("click QuestManager RestartButton");
        Assert.Equal(3, Application.loadedLevel);
        // Restart reloads scene 3. This destroys the old quest manager, so quest compares equal to
        // null.
        Assert.True(quest == null);
        Run("click QuestManager NextButton");
        Assert.Equal(2, Application.loadedLevel);
        // The player returns to the mission through level selection, because Exit and Home are
        // defined on the quest manager in the mission scene.
        Run("click UILevelSelection OnLevelClick 1", "click UILevelSelection OnNextClick", "click QuestManager ExitButton");
        Assert.True(Engine.quit);
        Run("click QuestManager HomeButton");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void Arrow_TurnsTowardTheStationAtMostFiveRadiansASecond()
    {
        Play(1, 1);
        var arrow = Find("Arrow").transform;
        var target = Heading(arrow.position, Find("Station0").transform.position);
        // One frame of 0.02 s has turned it 0.1 radians from straight ahead.
        Assert.Equal(360 - 0.1f * 180 / MathF.PI, arrow.eulerAngles.y, 0.01f);
        Run("wait 0.3");
        // After 0.32 s the turn limit allows 1.6 radians in total, and the arrow has settled on
        // the station's bearing.
        Assert.Equal(target, arrow.eulerAngles.y, 0.01f);
    }

    [Fact]
    public void Camera_TrailsTheBusAndSwingsBehindItGradually()
    {
        var quest = Play(1, 1);
        var bus = quest.myBus.transform;
        var camera = bus.GetChild(0);
        Run("enter Station0", "wait 0.02");
        var busHeading = bus.eulerAngles.y;
        // One frame after the bus turns, the camera's heading is at least one degree short of the
        // bus heading, so the camera lags behind.
        Assert.InRange(camera.eulerAngles.y, busHeading + 1, 359.9f);
        Run("wait 5");
        Assert.Equal(busHeading, camera.eulerAngles.y, 0.1f);
        var offset = camera.position - bus.position;
        // After settling, the camera sits 10 units behind the bus horizontally and 5 units above
        // it, looking along the bus heading.
        Assert.Equal(10f, MathF.Sqrt(offset.x * offset.x + offset.z * offset.z), 0.01f);
        Assert.Equal(5f, offset.y, 0.05f);
        Assert.Equal(Heading(camera.position, bus.position), busHeading, 0.1f);
    }

    [Fact]
    public void TimedActivator_ShowsAndHidesTheParkHintOnTime()
    {
        Play(1, 1);
        // The park hint appears between 2.9 s and 3.1 s and is hidden again by 10.1 s.
        Run("wait 2.9");
        Assert.False(Shown("ParkHint"));
        Run("wait 0.2");
        Assert.True(Shown("ParkHint"));
        Run("wait 7");
        Assert.False(Shown("ParkHint"));
    }

    [Fact]
    public void TimedActivator_DestroysReloadsAndStopsWhenSwitchedOff()
    {
        var quest = Play(1, 1);
        var target = Game.Make("Target");
        // The timer is created inactive and filled with entries before it is activated, so its
        // schedule starts from SetActive(true).
        var timer = Game.Make("Timer", active: false);
        timer.AddComponent<TimedObjectActivator>().entries.entries = new[]
        {
            new TimedObjectActivator.Entry { target = target, action = TimedObjectActivator.Action.Destroy, delay = 1 },
            new TimedObjectActivator.Entry { action = TimedObjectActivator.Action.ReloadLevel, delay = 2 },
        };
        timer.SetActive(true);
        var hidden = Game.Make("Hidden", active: false);
        var stopped = Game.Make("Stopped", active: false);
        stopped.AddComponent<TimedObjectActivator>().entries.entries = new[]
        {
            new TimedObjectActivator.Entry { target = hidden, action = TimedObjectActivator.Action.Activate, delay = 1 },
        };
        stopped.SetActive(true);
        // Switching the object off cancels its pending entry. After it is switched back on, the
        // Activate entry still has not fired by 1.1 s.
        stopped.SetActive(false);
        stopped.SetActive(true);
        Run("wait 1.1");
        Assert.True(target == null);
        Assert.False(hidden.activeSelf);
        Run("wait 1");
        Assert.True(quest == null);
        // The ReloadLevel entry at 2 s reloads the current scene, 3. This destroys the quest
        // manager.
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void TimedDestructor_DestroysTheWelcomeWithItsChildUnlessDetached()
    {
        Play(1, 1);
        var text = Find("WelcomeText");
        // The welcome hint lasts 5 s. Its child text is destroyed along with it.
        Run("wait 4.9");
        Assert.True(Shown("WelcomeHint"));
        Run("wait 0.2");
        Assert.False(Shown("WelcomeHint"));
        Assert.True(text == null);

        var hint = Game.Make("Hint", active: false);
        var child = Game.Make("Child", hint);
        var destructor = hint.AddComponent<TimedObjectDestructor>();
        // Game.Set writes the serialized private fields by name. With detaching on, the child
        // outlives its parent and becomes a root object.
        Game.Set(destructor, "m_DetachChildren", true);
        Game.Set(destructor, "m_TimeOut", 1f);
        hint.SetActive(true);
        Run("wait 1.1");
        Assert.True(hint == null);
        Assert.True(child != null);
        Assert.Null(child.transform.parent);
    }

    [Fact]
    public void Commands_ThatCannotBeCarriedOutSaySoAndTheRunGoesOn()
    {
        Run("click Nobody PlayButton", "wait 2.1", "click InputController Nothing", "leave InputController");
        // Each of the three impossible commands logs one "Cannot do" line. The wait between them
        // still runs, so the main menu loads.
        Assert.Equal(3, Log.Split("Cannot do: ").Length - 1);
        Assert.Equal(1, Application.loadedLevel);
    }
}
