/*
 * Scenes.Build takes a scene name and, for the five names it knows, creates that scene's object
 * tree and returns true. Any other name creates nothing and returns false. Every object comes from
 * Obj, and Label and Panel put text and hidden dialogs on top of it. Each builder first makes the
 * objects, then adds the scripts and fills their fields, so one object, such as the crash panel or
 * the life bar, can be handed to several scripts at once. The order of Obj calls under a parent
 * fixes each child's index, and several scripts rely on those indices.
 */
using EVP;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Builds each scene that the scripts load, as the editor saved it: the objects, names, tags,
/// children, components and inspector fields that the scripts find, index, read or are handed.
/// Art is left out; models, sprites and sounds are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>Builds the named scene; false when there is no such scene.</summary>
    public static bool Build(string scene)
    {
        switch (scene)
        {
            case "MainMenu": BuildMainMenu(); return true;
            case "LevelSelection": BuildLevelSelection(); return true;
            case "CarSelection": BuildCarSelection(); return true;
            // The Store scene is only one root object with the Store script, and none of its
            // fields are set.
            case "Store": Obj("Store").AddComponent<Store>(); return true;
            case "GamePlay": BuildGamePlay(); return true;
            default: return false;
        }
    }

    /// <summary>
    /// The parent is set first, then the active state, so an object passed active false ends up
    /// switched off in its final place. With no parent it stays a root of the scene.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject o = new GameObject(name);
        if (parent) o.transform.SetParent(parent.transform);
        o.SetActive(active);
        return o;
    }

    static Text Label(string name, GameObject parent, string text, bool active = true)
    {
        Text label = Obj(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Dialogs start hidden, and their Title label is always child 0, so any children a builder
    /// adds later start at index 1.
    /// </summary>
    static GameObject Panel(string name, GameObject parent, string title)
    {
        GameObject panel = Obj(name, parent, false);
        Label("Title", panel, title);
        return panel;
    }

    static void BuildMainMenu()
    {
        GameObject canvas = Obj("Canvas");
        MainMenu menu = Obj("MainMenu", canvas).AddComponent<MainMenu>();
        menu.exitDialog = Panel("ExitDialog", canvas, "DO YOU WANT TO EXIT?");
        menu.RemoveAdsBtn = Obj("RemoveAds", canvas);
        menu.MegaBundleBtn = Obj("MegaBundle", canvas);
        TextPic links = Obj("Links", canvas).AddComponent<TextPic>();
        links.text = "<a href=privacy>Privacy Policy</a>";
        // The name in the link markup's href must match hyperlinkName in this list, which pairs it
        // with the address to open.
        links.gameObject.AddComponent<HrefManager>().hyperLinkDetails.Add(
            new HyperLinkDetails { hyperlinkName = "privacy", hyperlinkURL = "https://www.example.com/privacy-policy" });
    }

    static void BuildLevelSelection()
    {
        GameObject canvas = Obj("Canvas");
        LevelSelection screen = Obj("LevelSelection", canvas).AddComponent<LevelSelection>();
        screen.totalCash = Label("Cash", canvas, "0");
        screen.lockedDialog = Panel("LockedDialog", canvas, "THIS LEVEL IS LOCKED");
        screen.UnlockLevels_inapp_btn = Obj("UnlockLevels", canvas);
        screen.Unlock_levels_Rewarded_btn = Obj("UnlockLevelByVideo", canvas);
        screen.video_not_available = Panel("VideoNotAvailable", canvas, "VIDEO NOT AVAILABLE");
        GameObject scroller = Obj("LevelScroller", canvas);
        scroller.AddComponent<ScrollRect>();
        // Level buttons are named by their number, and child 1 of each is its lock overlay.
        screen.levels = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // Index i holds the button for level i + 1: levels[0] is named "1" and levels[9] is
            // named "10".
            GameObject level = screen.levels[i] = Obj((i + 1).ToString(), scroller);
            level.AddComponent<Button>();
            level.AddComponent<Image>();
            Obj("Number", level);
            Obj("Lock", level);
        }
        Obj("Select", canvas).AddComponent<Image>();
        Obj("Back", canvas).AddComponent<Image>();
    }

    static void BuildCarSelection()
    {
        GameObject canvas = Obj("Canvas");
        CarSelection screen = Obj("CarSelection", canvas).AddComponent<CarSelection>();
        screen.totalCash = Label("Cash", canvas, "0");
        // Prices are label text, indexed by car: car 1 costs "0" and car 4 costs "9000".
        string[] prices = { "0", "3000", "6000", "9000" };
        screen.cars = new GameObject[4];
        screen.carDetails = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The car models are inactive scene roots, Car1 to Car4, outside the canvas.
            screen.cars[i] = Obj("Car" + (i + 1), null, false);
            // Child 4 holds the price at its child 0 and, like child 5, shows while the car is locked.
            GameObject details = screen.carDetails[i] = Obj("CarDetails" + (i + 1), canvas, false);
            // These four stat objects take children 0 to 3, which puts PricePanel at 4 and Lock at
            // 5.
            foreach (string stat in new[] { "Name", "Speed", "Handling", "Fuel" })
                Obj(stat, details);
            Label("Price", Obj("PricePanel", details), prices[i]);
            Obj("Lock", details);
        }
        screen.selectButton = Obj("Select", canvas);
        screen.not_enough_coins = Panel("NotEnoughCoins", canvas, "NOT ENOUGH COINS");
        screen.loading = Panel("Loading", canvas, "LOADING...");
        // The loading script sits on the loading panel, so it starts hidden with it.
        screen.loading.AddComponent<loading>();
        screen.Unlock_Cars_inapp_btn = Obj("UnlockCars", canvas);
    }

    static void BuildGamePlay()
    {
        GameObject canvas = Obj("Canvas");
        Text cash = Label("Cash", canvas, "0");
        // The objective text is child 1 of the bar's child 0, and the task status child 3.
        GameObject objectiveBar = Obj("ObjectiveBar", canvas);
        GameObject objective = Obj("Objective", objectiveBar);
        Obj("Icon", objective);
        Label("ObjectiveText", objective, "");
        Obj("Frame", objective);
        // Status starts hidden, so its text shows only once a script switches it on.
        Label("Status", objective, "TASK COMPLETE", false);
        GameObject objectivePanel = Panel("ObjectivePanel", canvas, "CATCH THE CRIMINALS");
        // Panel always makes its dialog hidden, so this one is switched back on to show the
        // objective at start. Objectives is then handed the very panel it sits on.
        objectivePanel.SetActive(true);
        objectivePanel.AddComponent<Objectives>().objective_panel = objectivePanel;

        GameObject rateUs = Panel("RateUs", canvas, "ENJOYING THE GAME? RATE US");
        // This one not-available panel is shared by the fuel and revive scripts below.
        GameObject videoNotAvailable = Panel("VideoNotAvailable", canvas, "VIDEO NOT AVAILABLE");
        // The end panels are all named "GameOver", which UserControls looks for.
        GameObject levelComplete = Panel("GameOver", canvas, "LEVEL COMPLETE");
        // After Title, the level-complete panel's children are Next (1), Reward (2), Home (3) and
        // the hidden AllLevelsDone (4).
        Obj("Next", levelComplete);
        Label("Reward", levelComplete, "NEXT LEVEL UNLOCKED");
        Obj("Home", levelComplete);
        Label("AllLevelsDone", levelComplete, "ALL LEVELS COMPLETE", false);
        GameObject crashed = Panel("GameOver", canvas, "CRASHED");
        GameObject timeUp = Panel("GameOver", canvas, "TIME UP");
        GameObject fuelEnd = Panel("GameOver", canvas, "OUT OF FUEL");
        // Each end panel gets its own GameOver script, and all of them point at the same rate-us
        // dialog.
        foreach (GameObject panel in new[] { levelComplete, crashed, timeUp, fuelEnd })
            panel.AddComponent<GameOver>().rateUsDialog = rateUs;

        GameObject timer = Obj("Timer", canvas);
        // The Time label is the timer's only child, at index 0.
        Label("Time", timer, "9:00");
        TimeCounter timeCounter = timer.AddComponent<TimeCounter>();
        timeCounter.TimeUp = timeUp;
        timeCounter.double_time_btn = Obj("DoubleTime", canvas);

        GameObject fuelGauge = Obj("FuelGauge", canvas);
        Obj("FuelBar", fuelGauge);
        Fueling fueling = fuelGauge.AddComponent<Fueling>();
        fueling.rewardedVideo = Panel("RewardedVideo", canvas, "WATCH A VIDEO FOR FUEL?");
        fueling.video_not_available = videoNotAvailable;
        fueling.gameOver_fuelEnd = fuelEnd;

        // One life bar is shared: the revive script and every police car's LifeCounter get this
        // same RectTransform.
        RectTransform lifeBar = (RectTransform)Obj("LifeBar", canvas).transform;
        // The revive script sits on the crash panel and is also handed that same panel as Crashed.
        Extra_time_rewarded revive = crashed.AddComponent<Extra_time_rewarded>();
        revive.Crashed = crashed;
        revive.video_not_available = videoNotAvailable;
        revive.lifeBar = lifeBar;

        GameObject controlsObject = Obj("Controls", canvas);
        UserControls controls = controlsObject.AddComponent<UserControls>();
        controls.pauseDialog = Panel("PauseBG", canvas, "PAUSED");
        controls.audioSource = controlsObject.AddComponent<AudioSource>();

        // The arrest scene: children 0 and 1 stay, the police cars, vehicles and suspects follow.
        GameObject arrest = Obj("ArrestScene", null, false);
        Obj("ArrestCamera", arrest);
        Obj("Officer", arrest).transform.localPosition = new Vector3(0, 0.3f, 0);
        ArrestAnimation arrestAnimation = arrest.AddComponent<ArrestAnimation>();
        // This local helper makes each child inactive under the arrest scene, with a suffix that
        // starts at 1, such as Suspect1 to Suspect5.
        GameObject[] Children(string name, int count)
        {
            GameObject[] children = new GameObject[count];
            for (int i = 0; i < count; i++)
                children[i] = Obj(name + (i + 1), arrest, false);
            return children;
        }
        // Each call appends children to the arrest scene. With ArrestCamera at 0 and Officer at 1,
        // police cars take 2 to 5, enemy cars 6 to 10 and suspects 11 to 15. Reordering these
        // three calls shifts those indices.
        arrestAnimation.policeCars = Children("ArrestPoliceCar", 4);
        arrestAnimation.enemyVehicles = Children("ArrestEnemyCar", 5);
        arrestAnimation.enemies = Children("Suspect", 5);

        GameObject vehicles = Obj("VehicleManager");
        VehicleManager vehicleManager = vehicles.AddComponent<VehicleManager>();
        // The camera is a separate root object, and the manager is handed its controller.
        vehicleManager.vehicleCameraController = Obj("Camera").AddComponent<VehicleCameraController>();
        for (int i = 1; i <= 4; i++)
        {
            // Four inactive police cars sit under the manager. All of them are tagged Player and
            // share the crash panel and the life bar.
            GameObject car = Obj("PoliceCar" + i, vehicles, false);
            car.tag = "Player";
            car.AddComponent<VehicleController>();
            car.AddComponent<VehicleAudio>();
            car.AddComponent<SphereCollider>().radius = 2;
            LifeCounter life = car.AddComponent<LifeCounter>();
            life.lifeBar = lifeBar;
            life.audioSource = car.AddComponent<AudioSource>();
            life.collisionSound = new AudioClip { name = "Crash" };
            life.Crashed = crashed;
            PoliceLights lights = car.AddComponent<PoliceLights>();
            lights.policeLightRed = Obj("RedLight", car);
            lights.policeLightBlue = Obj("BlueLight", car);
            // Part2 to Part8 are seven objects at indices 2 to 8, after the two lights at 0 and 1.
            for (int part = 2; part < 9; part++)
                Obj("Part" + part, car);
            // Child 9 is the camera's target.
            Obj("CameraTarget", car);
        }
        GameObject spawnPoints = Obj("SpawnPoints");
        vehicleManager.Spawnpoint = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            vehicleManager.Spawnpoint[i] = Obj("Spawn" + (i + 1), spawnPoints);
            // Spawn points lie 100 units apart on x: Spawn1 is at (0, 0, 0) and Spawn10 at (900,
            // 0, 0).
            vehicleManager.Spawnpoint[i].transform.position = new Vector3(i * 100, 0, 0);
        }

        LevelManager levelManager = Obj("LevelManager").AddComponent<LevelManager>();
        levelManager.objectiveBar = objectiveBar.transform;
        levelManager.totalCash = cash;
        levelManager.LevelComplete = levelComplete;
        // Tasks per level, indexed by level minus one: level 1 has one task and level 10 has five,
        // 25 in all.
        int[] taskCounts = { 1, 1, 2, 1, 2, 3, 3, 3, 4, 5 };
        for (int l = 1; l <= 10; l++)
        {
            // Levels Level1 to Level10 and their tasks start inactive under the LevelManager
            // object.
            GameObject level = Obj("Level" + l, levelManager.gameObject, false);
            for (int t = 1; t <= taskCounts[l - 1]; t++)
            {
                // Each task's criminal car starts 20 units ahead of the level's spawn point.
                GameObject enemyCar = Obj("EnemyCar", Obj("Task" + t, level, false));
                // For level 3, Spawnpoint[2] is at (200, 0, 0), so every task of that level puts
                // its car at (200, 0, 20). All its parents sit at the origin, so this world
                // position equals the local one.
                enemyCar.transform.position = vehicleManager.Spawnpoint[l - 1].transform.position + new Vector3(0, 0, 20);
                enemyCar.AddComponent<hoMove>().speed = 8;
                enemyCar.AddComponent<HitControl>();
                // The enemy car's children in order are RayStart (0), two units ahead, Wheel1 to
                // Wheel4 (1 to 4), Body (5) and HealthBar (6).
                Obj("RayStart", enemyCar).transform.localPosition = new Vector3(0, 0, 2);
                for (int w = 1; w <= 4; w++)
                    Obj("Wheel" + w, enemyCar).AddComponent<WheelRotation>();
                GameObject body = Obj("Body", enemyCar);
                // The Enemy tag, the collider and TaskManager sit on the Body child, while hoMove
                // and HitControl sit on the car object itself.
                body.tag = "Enemy";
                body.AddComponent<SphereCollider>().radius = 2.5f;
                TaskManager task = body.AddComponent<TaskManager>();
                task.objectiveBar = objectiveBar.transform;
                task.healthBar = Obj("HealthBar", enemyCar).transform;
                // This is true only for levels 3, 4, 5, 6 and 9, and then for every task in them.
                task.isArrestAnimationShown = l == 3 || l == 4 || l == 5 || l == 6 || l == 9;
                task.takeDown = arrest;
            }
        }

        GameObject wall = Obj("Wall");
        // Wall and Water are both at x = -50 and 50 units apart on z, so with radius 5 their
        // spheres do not touch. Only Water is tagged.
        wall.transform.position = new Vector3(-50, 0, 0);
        wall.AddComponent<SphereCollider>().radius = 5;
        GameObject water = Obj("Water");
        water.tag = "Water";
        water.transform.position = new Vector3(-50, 0, 50);
        water.AddComponent<SphereCollider>().radius = 5;
    }
}
