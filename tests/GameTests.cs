/*
 * Tests that drive the whole game through text commands sent to Player.Command ("tap", "hit",
 * "wait", "key", "link", "screen") and then check Player.log, PlayerPrefs, which objects are
 * active and Time.timeScale. The helpers build on each other: Start clears PlayerPrefs and starts
 * on MainMenu, Play taps through the menus into a level, and Arrest sends the hits that stop a
 * criminal. PlayerPrefs, Player.log, Time.timeScale and static counters such as
 * LifeCounter.totalHits outlive a single test, so the assembly attribute turns off parallel runs.
 * One test instead checks CopyEncoder's stored deflate blocks by inflating them with
 * System.IO.Compression.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using EVP;
using Unity.IO.Compression;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// The tint a selected level button shows; the level tests compare button colours against it
    /// and against white.
    /// </summary>
    static readonly Color Grey = new Color32(146, 146, 146, 255);

    /// <summary>Starts the game on MainMenu from cleared PlayerPrefs holding only these values.</summary>
    static void Start(params (string key, int value)[] prefs)
    {
        // Clearing first keeps prefs from an earlier test out of this one; the game starts only
        // after the given values are set, so it sees them on its first read.
        PlayerPrefs.DeleteAll();
        foreach ((string key, int value) in prefs)
            PlayerPrefs.SetInt(key, value);
        Player.Start();
    }

    static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Player.Command(command);
    }

    /// <summary>Goes through the menus to a level with a car, as the player does.</summary>
    static void Play(int level, int car, params (string key, int value)[] prefs)
    {
        // Play's unlock values come first and the extra prefs after them, so a repeated key takes
        // the later value: Play(1, 1, ("UnlockedLevel", 3)) sets 1 and then 3, and the game starts
        // with 3.
        Start(new[] { ("UnlockedLevel", level), ("UnlockedCar", car) }.Concat(prefs).ToArray());
        // The final short wait lets the loading step reach GamePlay before the caller checks the
        // level; the Navigation test shows that loading takes a frame.
        Run("tap MainMenu OnPlay", "tap LevelSelection SelectLevel " + level, "tap LevelSelection OnSelect", "tap CarSelection OnSelect", "wait 0.02");
    }

    /// <summary>Three hits stop the current criminal, and the status shows and goes.</summary>
    static void Arrest(float wait = 3.6f)
    {
        // The hit target follows the CarId that the car screen saved, so with car 2 this is "hit
        // PoliceCar2 Body".
        string hit = "hit PoliceCar" + PlayerPrefs.GetInt("CarId") + " Body";
        // Each hit takes a third of the criminal's health (1, then about 0.667, then 0, as
        // ChaseStopsTheCriminalAndMovesOn checks). The default wait covers the status panel;
        // callers pass a longer wait when a later step must also finish.
        Run(hit, hit, hit, "wait " + wait);
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so a hidden object counts as not active.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name) != null;

    /// <summary>
    /// Throws if the object is inactive or has no Text, which fails the test at that point.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>
    /// Returns the GameOver object only when its first child's Text matches the title. The
    /// null-conditional makes the comparison false when no active GameOver exists, so the result is
    /// null then.
    /// </summary>
    static GameObject Panel(string title) => Object.FindObjectOfType<GameOver>()?.transform.GetChild(0).GetComponent<Text>().text == title
        ? Object.FindObjectOfType<GameOver>().gameObject : null;

    [Fact]
    public void StartOpensMainMenuWithBanner()
    {
        Start();
        Run("screen");
        // The first two log entries must be the scene load and then the banner request.
        Assert.Equal(new[] { "scene MainMenu", "ad: banner 0" }, Player.log.Take(2));
        Assert.True(Active("MainMenu") && Active("RemoveAds") && !Active("ExitDialog"));
    }

    [Fact]
    public void PlayOpensLevelSelectionWithInterstitial()
    {
        Start();
        Run("tap MainMenu OnPlay");
        // The interstitial must be logged before LevelSelection loads.
        Assert.True(Player.log.IndexOf("ad: interstitial 1") < Player.log.IndexOf("scene LevelSelection"));
        Run("screen");
        Assert.True(Active("LevelSelection"));
    }

    [Fact]
    public void BackButtonPausesAndAsksToExit()
    {
        Start();
        // Escape opens the exit dialog and freezes time; No must restore timeScale 1.
        Run("key Escape");
        Assert.True(Active("ExitDialog"));
        Assert.Equal(0, Time.timeScale);
        Run("tap MainMenu OnNo");
        Assert.False(Active("ExitDialog"));
        Assert.Equal(1, Time.timeScale);
        Run("key Escape", "tap MainMenu OnYes");
        Assert.Equal("quit", Player.log.Last());
        Assert.True(Player.quit);
    }

    [Fact]
    public void MoreAppsOpensDeveloperPage()
    {
        Start();
        Run("tap MainMenu OnMoreApps");
        Assert.Contains("open URL https://play.google.com/store/apps/developer?id=Example+Games+Studio", Player.log);
    }

    [Fact]
    public void PurchasesAnswerUnpaidAndOwnedFlagsHideTheirButtons()
    {
        Start();
        // The product id after each purchase method is the item asked for. Remove ads, mega
        // bundle, level unlock and car unlock each answer unpaid, which gives the count of four
        // below.
        Run("tap MainMenu OnRemoveAds remove_ads", "tap MainMenu OnMegaBundle mega_bundle", "tap MainMenu OnRestore", "tap MainMenu OnPlay",
            "tap LevelSelection Unlocklevels_Inapp unlock_levels", "tap LevelSelection OnSelect", "tap CarSelection cars_unlock_inapp unlock_cars");
        Assert.Contains("analytics: Inapp:Main_Menu_Screen:Mega_Bundle_Inapp_BtnClick", Player.log);
        Assert.Equal(4, Player.log.Count(l => l.EndsWith(": not paid")));
        Assert.Contains("restore purchases: nothing to restore", Player.log);
        // An unpaid unlock leaves the level and car limits at their defaults of 1.
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevel"));
        Assert.True(Active("UnlockCars") && PlayerPrefs.GetInt("UnlockedCar") == 1);

        // With every item owned and 4 cars and 10 levels unlocked, no purchase buttons and no lock
        // icons may show: child 1 of each level and child 5 of each car detail. No ad may be
        // logged in this run.
        Start(("RemoveAds", 1), ("MegaBundle", 1), ("UnlockedCar", 4), ("UnlockedLevel", 10));
        Run("wait 0.02");
        Assert.False(Active("RemoveAds") || Active("MegaBundle"));
        Run("tap MainMenu OnPlay", "wait 0.02");
        Assert.False(Active("UnlockLevels") || Active("UnlockLevelByVideo"));
        Assert.All(Object.FindObjectOfType<LevelSelection>().levels, l => Assert.False(l.transform.GetChild(1).gameObject.activeSelf));
        Run("tap LevelSelection OnSelect", "wait 0.02");
        Assert.False(Active("UnlockCars"));
        Assert.All(Object.FindObjectOfType<CarSelection>().carDetails, d => Assert.False(d.transform.GetChild(5).gameObject.activeSelf));
        Assert.DoesNotContain(Player.log, l => l.StartsWith("ad: "));
    }

    [Fact]
    public void DoubleTimeAndSkipLevelAnswerUnpaid()
    {
        Play(1, 1);
        // The Water hit ends the run, so the GameOver panel with the skip button is up. An unpaid
        // skip keeps LevelId at 1, and unpaid double time leaves its button showing.
        Run("tap TimeCounter Doubletime_Inapp double_time", "hit PoliceCar1 Water", "tap GameOver Skip_to_next_level_inapp skip_level");
        Assert.Contains("purchase double_time: not paid", Player.log);
        Assert.Contains("purchase skip_level: not paid", Player.log);
        Assert.True(Active("DoubleTime"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelId"));
    }

    [Fact]
    public void LevelChoice()
    {
        Start();
        // With empty prefs, opening level selection writes the defaults: UnlockedLevel 1 and
        // LevelId 1.
        Run("tap MainMenu OnPlay", "wait 0.02");
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelId"));

        Start(("UnlockedLevel", 2));
        // The levels array is zero-based, so levels[1] is level 2; it takes the grey tint and
        // level 1 goes back to white.
        Run("tap MainMenu OnPlay", "tap LevelSelection SelectLevel 1", "tap LevelSelection SelectLevel 2");
        GameObject[] levels = Object.FindObjectOfType<LevelSelection>().levels;
        Assert.Equal(2, PlayerPrefs.GetInt("LevelId"));
        Assert.Equal(Grey, levels[1].GetComponent<Image>().color);
        Assert.Equal(Color.white, levels[0].GetComponent<Image>().color);

        // Level 3 is above UnlockedLevel 2, so the locked dialog opens. Selecting level 1 while
        // the dialog is up leaves LevelId at 2, because the scroller is off and Select and Back
        // stop taking raycasts until OnOk.
        Run("tap LevelSelection SelectLevel 3", "tap LevelSelection SelectLevel 1");
        Assert.True(Active("LockedDialog"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelId"));
        Assert.False(GameObject.Find("LevelScroller").GetComponent<ScrollRect>().enabled);
        Assert.False(GameObject.Find("Select").GetComponent<Image>().raycastTarget || GameObject.Find("Back").GetComponent<Image>().raycastTarget);
        Run("tap LevelSelection OnOk");
        Assert.False(Active("LockedDialog"));
        Assert.True(GameObject.Find("LevelScroller").GetComponent<ScrollRect>().enabled && GameObject.Find("Back").GetComponent<Image>().raycastTarget);
    }

    [Fact]
    public void RewardedVideoUnlocksNextLevel()
    {
        Start();
        // The first rewarded video raises UnlockedLevel from 1 to 2 and hides level 2's lock
        // (child 1). The second call shows VideoNotAvailable and unlocks nothing.
        Run("tap MainMenu OnPlay", "tap LevelSelection ShowLevelUnlockRewarded");
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel"));
        Assert.False(GameObject.Find("2").transform.GetChild(1).gameObject.activeSelf);
        Run("tap LevelSelection ShowLevelUnlockRewarded");
        Assert.True(Active("VideoNotAvailable"));
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel"));
    }

    [Fact]
    public void CarChoiceKeepsCarIdOnLockedCar()
    {
        Start();
        Run("tap MainMenu OnPlay", "tap LevelSelection OnSelect", "wait 0.02");
        Assert.Equal(1, PlayerPrefs.GetInt("CarId"));
        Assert.True(Active("Car1"));
        // Car 2 is still locked, so it shows without a Select button and CarId stays 1; going back
        // left brings Select back.
        Run("tap CarSelection OnRight");
        Assert.True(Active("Car2") && !Active("Car1") && !Active("Select"));
        Assert.Equal(1, PlayerPrefs.GetInt("CarId"));
        Run("tap CarSelection OnLeft");
        Assert.True(Active("Car1") && Active("Select"));
        Assert.Equal(1, PlayerPrefs.GetInt("CarId"));
    }

    [Fact]
    public void BuyingACarWithCash()
    {
        Start(("Cash", 5000));
        // The car starts at 5000 cash, and buying car 2 leaves 2000, so it cost 3000. The text and
        // the saved pref must agree, and the car becomes both chosen and unlocked.
        Run("tap MainMenu OnPlay", "tap LevelSelection OnSelect", "tap CarSelection OnRight", "tap CarSelection OnBuy 2");
        Assert.Equal("2000", Text("Cash"));
        Assert.Equal(2000, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(2, PlayerPrefs.GetInt("CarId"));
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedCar"));
        Assert.True(Active("Select") && !Active("Lock"));

        // Car 3 costs more than the 2000 left, so NotEnoughCoins shows and nothing changes.
        Run("tap CarSelection OnRight", "tap CarSelection OnBuy 3");
        Assert.True(Active("NotEnoughCoins"));
        Assert.Equal("2000", Text("Cash"));
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedCar"));
    }

    [Fact]
    public void Navigation()
    {
        Start();
        Run("tap MainMenu OnPlay", "tap LevelSelection OnSelect", "wait 0.02");
        // Calling OnSelect directly shows Loading at once. One Player.Frame later, interstitial 6
        // must come before the GamePlay scene entry; the filter picks out just those two entries.
        Object.FindObjectOfType<CarSelection>().OnSelect();
        Assert.True(Active("Loading"));
        Player.Frame();
        Assert.Equal(new[] { "ad: interstitial 6", "scene GamePlay" }, Player.log.Where(l => l.StartsWith("ad: interstitial 6") || l == "scene GamePlay"));

        Start();
        // Every back and store tap must produce exactly this order of scene loads. Substring(6)
        // strips the "scene " prefix.
        Run("tap MainMenu OnPlay", "tap LevelSelection OnSelect", "tap CarSelection OnBack", "tap LevelSelection OnBack",
            "tap MainMenu OnPlay", "tap LevelSelection OnStore", "tap Store OnBack", "tap MainMenu OnPlay", "tap LevelSelection OnSelect",
            "tap CarSelection OnStore");
        Assert.Equal(new[] { "MainMenu", "LevelSelection", "CarSelection", "LevelSelection", "MainMenu", "LevelSelection", "Store", "MainMenu",
            "LevelSelection", "CarSelection", "Store" }, Player.log.Where(l => l.StartsWith("scene ")).Select(l => l.Substring(6)));
    }

    [Fact]
    public void LinksOpenTheirUrl()
    {
        Start();
        // A link name comes through the text's onHrefClick. "privacy" opens its page, and an
        // unknown name only logs a click message, so exactly one URL is opened.
        Run("wait 0.02", "link privacy", "link unknown");
        Assert.Contains("open URL https://www.example.com/privacy-policy", Player.log);
        Assert.Contains("Click on the unknown", Player.log);
        Assert.Single(Player.log, l => l.StartsWith("open URL"));
        // Hidden and shown again, as a panel is, the links still open.
        GameObject links = GameObject.Find("Links");
        // Turning the object off and on must keep the link handler, so a second tap adds a second
        // URL entry.
        links.SetActive(false);
        links.SetActive(true);
        Run("link privacy");
        Assert.Equal(2, Player.log.Count(l => l.StartsWith("open URL")));
    }

    [Fact]
    public void CopyEncoderWritesStoredBlocks()
    {
        // The byte cast wraps i * 7, so the 300 bytes repeat over 0 to 255; the 400-byte buffer
        // has room for them plus the block headers.
        byte[] data = Enumerable.Range(0, 300).Select(i => (byte)(i * 7)).ToArray();
        byte[] buffer = new byte[400];
        var output = new OutputBuffer();
        output.UpdateBuffer(buffer);
        var input = new DeflateInput { Buffer = data, StartIndex = 0, Count = data.Length };
        var encoder = new CopyEncoder();
        // The first call copies all input into a non-final stored block, so input.Count drops to
        // 0. The second call, with no input and final set, writes an empty closing block.
        encoder.GetBlock(input, output, false);
        encoder.GetBlock(null, output, true);
        Assert.Equal(0, input.Count);
        // In deflate, a stored block costs 5 bytes: a header byte, then two length bytes and two
        // bytes of their complement. With two blocks that gives 300 + 5 + 5 = 310.
        Assert.Equal(data.Length + 10, output.BytesWritten);
        // Inflating the written bytes with the framework's DeflateStream must give the original
        // data back.
        using var inflate = new DeflateStream(new MemoryStream(buffer, 0, output.BytesWritten), CompressionMode.Decompress);
        var back = new MemoryStream();
        inflate.CopyTo(back);
        Assert.Equal(data, back.ToArray());
    }

    [Fact]
    public void LevelStart()
    {
        // Level 3 with car 2 must hide car 1, put car 2 at Spawn3 and have the camera follow the
        // car's child 9. Task 1's text shows, and the clock starts at 9:00.
        Play(3, 2);
        GameObject car = GameObject.Find("PoliceCar2");
        Assert.False(Active("PoliceCar1"));
        Assert.Equal(GameObject.Find("Spawn3").transform.position, car.transform.position);
        Assert.Same(car.transform.GetChild(9), Object.FindObjectOfType<VehicleCameraController>().target);
        Assert.True(Active("Level3") && Active("Task1") && !Active("Task2"));
        Assert.Equal("CHASE TERRORIST CAR AND\nARREST HIM.", Text("ObjectiveText"));
        Assert.Equal("9:00", Text("Time"));
        // After 0.3 s the light state has switched, and after 5 more seconds the objective panel
        // is gone.
        Run("wait 0.3");
        Assert.True(!Active("RedLight") && Active("BlueLight"));
        Run("wait 5");
        Assert.False(Active("ObjectivePanel"));

        // The DoubleTime pref doubles 9:00 to 18:00 and hides the button for buying it.
        Play(1, 1, ("DoubleTime", 1));
        Assert.Equal("18:00", Text("Time"));
        Assert.False(Active("DoubleTime"));
    }

    [Fact]
    public void DrivingAndRespawn()
    {
        Play(1, 1);
        Transform car = GameObject.Find("PoliceCar1").transform;
        // Full throttle for one second moves the car about 10 units along z, and steering right
        // then pushes x past 1.
        Run("tap UserControls RaceBrake 1", "wait 1");
        Assert.InRange(car.position.z, 9, 11);
        Run("tap UserControls LeftRight 1", "wait 1");
        Assert.True(car.position.x > 1);
        Run("tap UserControls RaceBrake 0");
        // The car is rolled on its side so that Respawn can be checked to set it upright again:
        // its up vector's y must be back to about 1.
        car.Rotate(0, 0, 90);
        Run("tap VehicleManager Respawn");
        Assert.InRange((car.rotation * new Vector3(0, 1, 0)).y, 0.999f, 1.001f);
    }

    [Fact]
    public void ChaseStopsTheCriminalAndMovesOn()
    {
        Play(3, 1);
        Transform enemy = GameObject.Find("EnemyCar").transform, health = GameObject.Find("HealthBar").transform;
        // The health bar's x scale falls by a third with each hit, down to 0 after three.
        Run("hit PoliceCar1 Body");
        Assert.InRange(health.localScale.x, 0.66f, 0.67f);
        Run("hit PoliceCar1 Body", "hit PoliceCar1 Body");
        Assert.InRange(health.localScale.x, -0.001f, 0.001f);
        // A stopped criminal stays at the same z while the status shows. After the wait, task 2
        // starts, and its arrest completes the level.
        float stoppedAt = enemy.position.z;
        Run("wait 1");
        Assert.Equal(stoppedAt, enemy.position.z);
        Assert.True(Active("Status"));
        Run("wait 10");
        Assert.True(Active("Task2") && !Active("Task1"));
        Assert.Equal("CLEAR CITY AREA BY CHASING 2ND\nTERRORIST CAR AND ARREST HIM.", Text("ObjectiveText"));
        Arrest(11);
        Assert.True(Object.FindObjectOfType<LevelManager>().LevelComplete.activeSelf);
    }

    [Fact]
    public void ArrestSceneShowsCarAndSuspectThenResets()
    {
        // The arrest scene shows the arrest copy of car 2, enemy car 1 and suspect 1, and nothing
        // for other cars or suspects.
        Play(3, 2);
        Arrest();
        GameObject scene = GameObject.Find("ArrestScene");
        Transform officer = GameObject.Find("Officer").transform;
        Assert.True(Active("ArrestPoliceCar2") && Active("ArrestEnemyCar1") && Active("Suspect1"));
        Assert.False(Active("ArrestPoliceCar1") || Active("Suspect2"));
        // The officer is moved so the reset after the scene ends can be seen: the scene hides,
        // every child from index 2 on is off, and the officer is back at (0, 0.3, 0).
        officer.localPosition = new Vector3(4, 0, 2);
        Run("wait 7");
        Assert.False(scene.activeSelf);
        Assert.All(Enumerable.Range(2, scene.transform.childCount - 2), i => Assert.False(scene.transform.GetChild(i).gameObject.activeSelf));
        Assert.Equal(new Vector3(0, 0.3f, 0), officer.localPosition);
        // Level 5's first task shows its vehicle and one suspect.
        Play(5, 1);
        Arrest();
        Assert.True(Active("ArrestEnemyCar1") && Active("Suspect4") && !Active("Suspect1"));
    }

    [Fact]
    public void EnemyPausesWhileThePlayerIsAhead()
    {
        Play(1, 1);
        Transform enemy = GameObject.Find("EnemyCar").transform, car = GameObject.Find("PoliceCar1").transform;
        // With the police car 5 units ahead of the enemy's first child, the enemy must hold still
        // and turn its wheel spins off.
        car.position = enemy.GetChild(0).position + new Vector3(0, 0, 5);
        Run("wait 0.02");
        float z = enemy.position.z;
        Run("wait 1");
        Assert.Equal(z, enemy.position.z);
        Assert.All(enemy.GetComponentsInChildren<WheelRotation>(), w => Assert.False(w.enabled));
        // Once the car is far away the enemy moves again, about 8 units along z in one second,
        // with its wheels turning.
        car.position = new Vector3(500, 0, -500);
        Run("wait 1");
        Assert.InRange(enemy.position.z - z, 7, 9);
        Assert.All(enemy.GetComponentsInChildren<WheelRotation>(), w => Assert.True(w.enabled));
    }

    [Fact]
    public void LevelCompleteRewardsUnlocksAndAsksForARating()
    {
        Play(1, 1);
        // Completing level 1 pays 500 cash, freezes time, shows LEVEL COMPLETE, raises
        // UnlockedLevel to 2 and requests interstitial 3. OnNext then loads level 2 and sets
        // timeScale back to 1.
        Arrest();
        Assert.Equal("500", Text("Cash"));
        Assert.Equal(500, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Panel("LEVEL COMPLETE"));
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel"));
        Assert.Contains("ad: interstitial 3", Player.log);
        Run("tap GameOver OnNext", "wait 0.02");
        Assert.Equal(2, PlayerPrefs.GetInt("LevelId"));
        Assert.True(Active("Level2") && Time.timeScale == 1);

        // Finishing level 1 does not lower an UnlockedLevel of 3. CallRU of 2 makes RateUs show,
        // and OnReview opens the store page and hides it.
        Play(1, 1, ("UnlockedLevel", 3), ("CallRU", 2));
        Arrest();
        Assert.Equal(3, PlayerPrefs.GetInt("UnlockedLevel"));
        Assert.True(Active("RateUs"));
        Run("tap GameOver OnReview");
        Assert.Contains("open URL https://play.google.com/store/apps/details?id=com.example.app", Player.log);
        Assert.False(Active("RateUs"));
        // Even with CallRU set back to 2, the next completion after a review must not show RateUs.
        PlayerPrefs.SetInt("CallRU", 2);
        Run("tap GameOver OnRestart", "wait 0.02");
        Arrest();
        Assert.False(Active("RateUs"));
        Run("tap GameOver OnHome");
        Assert.Equal("scene MainMenu", Player.log.Last(l => l.StartsWith("scene ")));
    }

    [Fact]
    public void LastLevelUnlocksNothingPastIt()
    {
        Play(10, 1);
        // Level 10 has five tasks, one arrest each.
        for (int task = 0; task < 5; task++)
            Arrest();
        GameObject complete = Panel("LEVEL COMPLETE");
        // On the last level, children 1 and 2 of the panel stay hidden and child 4 shows, while
        // UnlockedLevel stays at 10.
        Assert.False(complete.transform.GetChild(1).gameObject.activeSelf || complete.transform.GetChild(2).gameObject.activeSelf);
        Assert.True(complete.transform.GetChild(4).gameObject.activeSelf);
        Assert.Equal(10, PlayerPrefs.GetInt("UnlockedLevel"));
        // The level screen must still work after the last level: level 4 can be chosen and no
        // exception is logged.
        Run("tap GameOver OnHome", "tap MainMenu OnPlay", "tap LevelSelection SelectLevel 4");
        Assert.Equal(Grey, Object.FindObjectOfType<LevelSelection>().levels[3].GetComponent<Image>().color);
        Assert.DoesNotContain(Player.log, l => l.StartsWith("exception"));
    }

    [Fact]
    public void TimeUpEndsTheRun()
    {
        Play(1, 1);
        // Fuel is turned off because car 1 runs dry after about 150 s, long before the 9-minute
        // clock ends.
        Object.FindObjectOfType<Fueling>().enabled = false;
        Run("wait 1");
        Assert.Equal("8:59", Text("Time"));
        // After 540 s in all (9 × 60), the clock reads 0:00 and the run is still going; one more
        // second brings TIME UP, freezes time and saves "TimeUp".
        Run("wait 539");
        Assert.Equal("0:00", Text("Time"));
        Assert.Null(Panel("TIME UP"));
        Run("wait 1");
        Assert.NotNull(Panel("TIME UP"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("TimeUp", PlayerPrefs.GetString("GameOver"));
    }

    [Fact]
    public void FuelDrainsByCarAndAVideoRefillsIt()
    {
        // Car 4's bar is about half full after 150 s, so it drains at half the rate of car 1,
        // which is empty at about 150 s.
        Play(1, 4);
        Run("wait 150");
        Assert.InRange(GameObject.Find("FuelBar").transform.localScale.x, 0.49f, 0.51f);

        Play(1, 1);
        Run("wait 149");
        Assert.Null(Panel("OUT OF FUEL"));
        Run("wait 2");
        Assert.NotNull(Panel("OUT OF FUEL"));
        Assert.Equal(0, Time.timeScale);
        // The rewarded video refills the tank and closes the panel. Draining then resumes at about
        // 1/150 per second for car 1, so after one second the bar is near 0.993.
        Run("tap Fueling ShowExtraFuelRewarded", "wait 1");
        Assert.Null(Panel("OUT OF FUEL"));
        Assert.InRange(GameObject.Find("FuelBar").transform.localScale.x, 0.99f, 0.999f);
    }

    [Fact]
    public void LifeHitsWaterAndRevive()
    {
        Play(1, 1);
        Transform lifeBar = GameObject.Find("LifeBar").transform;
        // One counted hit leaves 19 of 20, and the bar scale is 19 / 20 = 0.95.
        Run("hit PoliceCar1 Wall", "hit PoliceCar1 Body");
        Assert.Equal(19, LifeCounter.totalHits);
        Assert.InRange(lifeBar.localScale.x, 0.949f, 0.951f);
        // Water crashes the car at once. Reviving restores the full 20 hits and bar, and sets
        // timeScale back to 1.
        Run("hit PoliceCar1 Water");
        Assert.NotNull(Panel("CRASHED"));
        Assert.Equal(0, Time.timeScale);
        Run("tap Extra_time_rewarded ShowextrahealthRewarded");
        Assert.Null(Panel("CRASHED"));
        Assert.Equal(20, LifeCounter.totalHits);
        Assert.Equal(1, lifeBar.localScale.x);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PauseResumeAndLeavingPlay()
    {
        Play(1, 1);
        // A Store tap while paused loads no scene, which the scene check below confirms. Pausing
        // turns off the control and engine audio and freezes time.
        Run("tap UserControls OnPause", "tap UserControls OnStore");
        Assert.True(Active("PauseBG"));
        Assert.False(GameObject.Find("Controls").GetComponent<AudioSource>().enabled || GameObject.Find("PoliceCar1").GetComponent<VehicleAudio>().enabled);
        Assert.Equal(0, Time.timeScale);
        // Pausing twice must still request interstitial 2 only once.
        Run("tap UserControls OnResume", "tap UserControls OnPause", "tap UserControls OnResume");
        Assert.False(Active("PauseBG"));
        Assert.True(GameObject.Find("Controls").GetComponent<AudioSource>().enabled && GameObject.Find("PoliceCar1").GetComponent<VehicleAudio>().enabled);
        Assert.Equal(1, Time.timeScale);
        Assert.Single(Player.log, "ad: interstitial 2");
        // After a crash, OnPause no longer opens the pause screen.
        Run("hit PoliceCar1 Water", "tap UserControls OnPause");
        Assert.False(Active("PauseBG"));
        Run("tap UserControls OnRestart", "wait 0.02", "tap UserControls OnStore");
        // Play's run logged MainMenu, LevelSelection, CarSelection and GamePlay; skipping those
        // four leaves the restart's GamePlay and then Store.
        Assert.Equal(new[] { "scene GamePlay", "scene Store" }, Player.log.Where(l => l.StartsWith("scene ")).Skip(4));
        Play(1, 1);
        // Going home from pause loads MainMenu and sets time back to normal.
        Run("tap UserControls OnPause", "tap UserControls OnHome");
        Assert.Equal("scene MainMenu", Player.log.Last(l => l.StartsWith("scene ")));
        Assert.Equal(1, Time.timeScale);
    }
}
