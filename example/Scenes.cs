/*
 * Builds the shared assets once, then the objects of each scene: the menu (0), the loader (1), the
 * plane levels (2 to 5) and the terrain level (6). makeAssets fills the fields that the builders
 * read, so it has to run before any scene is built. Each builder clears the button table and
 * creates its objects, setting their inspector values in the callbacks given to add. It then
 * registers the buttons the player can click by name and replaces showScene with a closure over
 * its own objects. The plane and terrain levels end with buildHud, which registers the run's
 * buttons and sets showScene for them.
 */
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;

// The assets and the scenes, with the inspector values. The art is blank.
public partial class Host
{
    Mesh planeMesh;
    AudioMixer mixer;
    /// <summary>
    /// Indexed by car number: card n holds car n and its four upgrades.
    /// </summary>
    public CarCard[] carCards = new CarCard[2];
    /// <summary>
    /// One card for each level scene; card i loads scene i + 2.
    /// </summary>
    LevelCard[] levelCards = new LevelCard[5];
    /// <summary>
    /// Plane prefabs indexed by scene - 2, for scenes 2 to 5.
    /// </summary>
    GameObject[] planes = new GameObject[4];
    /// <summary>
    /// Prefabs handed to the level pools; the moon variants are used only in scene 4.
    /// </summary>
    GameObject coin, cactus, pyramid, pillar, moonCactus, moonPyramid, moonPillar;

    void makeAssets()
    {
        // Unity's 10 x 10 plane: 11 x 11 vertices.
        planeMesh = new Mesh { name = "Plane" };
        // Vertex z * 11 + x sits at (x - 5, 0, z - 5), so points[0] is (-5, 0, -5) and points[120]
        // is (5, 0, 5).
        Vector3[] points = new Vector3[121];
        for (int z = 0; z <= 10; z++)
            for (int x = 0; x <= 10; x++)
                points[z * 11 + x] = new Vector3(x - 5, 0, z - 5);
        planeMesh.vertices = points;
        // Only vertices are set, so the bounds are computed from them and span -5 to 5 in x and z.
        planeMesh.RecalculateBounds();
        mixer = new AudioMixer { name = "Mixer" };

        for (int n = 0; n < 2; n++)
        {
            CarCard card = ScriptableObject.CreateInstance<CarCard>();
            card.number = n;
            card.Car = makeCar(n);
            // Each upgrade is its own instance, so raising one leaves the other three unchanged.
            card.upgrade1 = jumpUpgrade(); card.upgrade2 = jumpUpgrade();
            card.upgrade3 = jumpUpgrade(); card.upgrade4 = jumpUpgrade();
            carCards[n] = card;
        }
        for (int i = 0; i < 5; i++)
        {
            levelCards[i] = ScriptableObject.CreateInstance<LevelCard>();
            // Card 0 loads scene 2 and card 4 loads scene 6, the terrain level.
            levelCards[i].sceneLoader = i + 2;
        }
        // The order matches buildPlaneLevel's moon test: index 2 is scene 4, the MoonPlaneScript
        // plane.
        planes[0] = makePlane<StandardPlane>();
        planes[1] = makePlane<GlitchedPlane>();
        planes[2] = makePlane<MoonPlaneScript>();
        planes[3] = makePlane<PlateauPlane>();

        coin = make("Coin", tag: "Coins");
        add<Coins>(coin);
        add<SphereCollider>(coin, c => c.isTrigger = true);
        cactus = make("Cactus");
        // The kinematic Rigidbody keeps physics from moving the trigger-collider props.
        pyramid = make("Pyramid", tag: "Terrain");
        add<MeshCollider>(pyramid, c => c.isTrigger = true);
        add<Rigidbody>(pyramid, r => r.isKinematic = true);
        pillar = make("Pillar", tag: "Terrain");
        add<MeshCollider>(pillar, c => c.isTrigger = true);
        add<Rigidbody>(pillar, r => r.isKinematic = true);
        moonCactus = fallingProp("MoonCactus", null);
        moonPyramid = fallingProp("MoonPyramid", "Terrain");
        moonPillar = fallingProp("MoonPillar", "Terrain");
    }

    static JumpUpgrade jumpUpgrade()
    {
        JumpUpgrade up = ScriptableObject.CreateInstance<JumpUpgrade>();
        // Jump runs from 10 to 20 over five levels, each bought for 1000 coins; Upgrade.upgrade
        // refuses the purchase with 999 coins.
        up.minJump = 10; up.maxJump = 20; up.numberOfUpgrades = 5; up.purchasePrice = 1000;
        return up;
    }

    GameObject makePlane<T>() where T : PlaneScript
    {
        GameObject plane = make("Plane", tag: "Terrain");
        // Scaling the 10 x 10 mesh by 3 makes each plane 30 x 30 units, the same size as the
        // shifts given to GenerateInfinte2.
        plane.transform.localScale = new Vector3(3, 1, 3);
        add<MeshFilter>(plane, f => f.sharedMesh = planeMesh);
        // The gates of coins and of pyramids and pillars open just above the least gate noise.
        add<T>(plane, p => { p.coinFlux = 2.6f; p.largeFlux = 2.6f; });
        return plane;
    }

    // A moon prop that falls from the sky, turning, through RandomRotator.
    static GameObject fallingProp(string name, string tag)
    {
        GameObject prop = make(name, tag: tag);
        // RandomRotator turns the Model child through trans, while rig is the Rigidbody on the
        // root.
        GameObject model = make("Model", prop);
        Rigidbody rig = add<Rigidbody>(prop, r => r.angularDrag = 0.5f);
        add<SphereCollider>(prop);
        // serialized finds the private field by name; if the name is not present, GetField returns
        // null and SetValue throws.
        add<RandomRotator>(prop, r => { r.rig = rig; r.trans = model.transform; serialized(r, "tumble", 2f); });
        return prop;
    }

    // Car 0, or car 1: a tracked vehicle that also has SimpleControl.
    static GameObject makeCar(int number)
    {
        // The MainCar tag is what buildHud's showScene searches for.
        GameObject car = make(number == 0 ? "Car" : "Tank", tag: "MainCar");
        car.transform.localPosition = new Vector3(0, 5, 0);
        add<Rigidbody>(car, r => { r.mass = 1000; r.drag = 0.12f; r.angularDrag = 2f; });
        add<SphereCollider>(car);
        WheelCollider[] wheels = new WheelCollider[4];
        GameObject[] wheelObjects = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            wheelObjects[i] = make("Wheel" + i, car);
            // Even i goes left (-0.8) and odd i goes right; i below 2 is at the front (z 1.2). So
            // 0 is front left, 1 front right, 2 rear left and 3 rear right.
            wheelObjects[i].transform.localPosition = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, -0.3f, i < 2 ? 1.2f : -1.2f);
            wheels[i] = add<WheelCollider>(wheelObjects[i]);
        }
        // All four wheel colliders share 6000 of torque.
        CarController controller = add<CarController>(car, c => { c.m_WheelColliders = wheels; c.m_FullTorqueOverAllWheels = 6000; });
        // carNumber counts from 1, so car 0 is saved as car 1.
        add<EasySuspension>(car, s => { s.carNumber = number + 1; s.rotationalTorque = 10000; });
        add<CarUserControl>(car);
        add<FixedJoint>(car);
        add<BrakeLight>(make("BrakeLight", car), b => b.car = controller).gameObject.AddComponent<Renderer>();
        // The mudguard rides on the front-left wheel, and the suspension below follows the
        // rear-left wheel.
        add<Mudguard>(make("Mudguard", wheelObjects[0]), m => m.carController = controller);
        add<Suspension>(make("Suspension", car), s => s.wheel = wheelObjects[2]);
        // The skid trail sits two levels under the rear-right wheel, with its private persist time
        // set to 1.
        add<SkidTrail>(make("SkidTrail", make("SkidTrails", wheelObjects[3])), s => serialized(s, "m_PersistTime", 1f));
        // The Driver child carries the Player tag and a small head collider; HeadCollision is
        // given the car root.
        GameObject driver = make("Driver", car, "Player");
        driver.transform.localPosition = new Vector3(0, 1.2f, 0);
        add<SphereCollider>(driver, c => c.radius = 0.3f);
        add<HeadCollision>(driver, h => h.car = car);
        // Only the tank gets tracks and SimpleControl; its left side is wheels 0 and 2 and its
        // right side is wheels 1 and 3, as placed above.
        if (number == 1)
        {
            GameObject left = make("LeftTrack", car), right = make("RightTrack", car);
            left.AddComponent<Renderer>(); right.AddComponent<Renderer>();
            add<SimpleControl>(car, s =>
            {
                s.LeftWheels = new[] { wheelObjects[0], wheelObjects[2] };
                s.RightWheels = new[] { wheelObjects[1], wheelObjects[3] };
                s.LeftTrack = left; s.RightTrack = right;
            });
        }
        return car;
    }

    static TextMeshProUGUI tmp(string name, GameObject parent) { return add<TextMeshProUGUI>(make(name, parent)); }

    void buildMenu()
    {
        // Clearing the table stops buttons from the previous scene from being clicked here.
        buttons.Clear();
        // Tagged AudioManager so that audio() finds this object's AudioManager. It is made before
        // the panels and tutorials, whose Awake methods call GameManager.instance.
        GameObject gm = make("GameManager", tag: "AudioManager");
        AudioSource click = add<AudioSource>(gm);
        add<AudioManager>(gm, a => a.mixer = mixer);
        add<GameManager>(gm, g =>
        {
            // The menu starts on car card 0 with its four upgrades, and scene 2 is the level to
            // load.
            g.succesClick = click; g.carCard = carCards[0]; g.car = carCards[0].Car; g.sceneToLoad = 2;
            g.upgrades = new Upgrade[] { carCards[0].upgrade1, carCards[0].upgrade2, carCards[0].upgrade3, carCards[0].upgrade4 };
        });

        // PanelManager treats a panel as the level panel only when its first card is a LevelCard,
        // so car0 makes this the car panel.
        PanelManager carPanel = add<PanelManager>(make("CarPanel"), p => p.cards = new DisplayCard[2]);
        for (int n = 0; n < 2; n++)
        {
            GameObject b = make("car" + n, carPanel.gameObject);
            // The inspector callback runs at once inside add, so reading the loop variable n there
            // is fine. The press callback captures s, which is declared inside the loop, so each
            // button keeps its own script.
            carPanel.cards[n] = add<DisplayCard>(b, d => d.card = carCards[n]);
            loadSceneScript s = add<loadSceneScript>(b);
            button("car" + n, b, _ => s.setCar());
        }
        PanelManager levelPanel = add<PanelManager>(make("LevelPanel"), p => p.cards = new DisplayCard[5]);
        for (int i = 0; i < 5; i++)
        {
            // The buttons are named level2 to level6, after the scene each card loads.
            GameObject b = make("level" + (i + 2), levelPanel.gameObject);
            levelPanel.cards[i] = add<DisplayCard>(b, d => d.card = levelCards[i]);
            loadSceneScript s = add<loadSceneScript>(b);
            button("level" + (i + 2), b, _ => s.setScene());
        }
        GameObject play = make("Play");
        loadSceneScript player = add<loadSceneScript>(play);
        button("play", play, _ => player.loadScene());

        // The welcome panel starts hidden; TutManager sits on a separate object and holds the
        // panel to show.
        GameObject welcomePanel = make("WelcomePanel", active: false);
        add<TutManager>(make("Welcome"), t => t.tutorial = welcomePanel);

        GameObject popup = make("Popup", active: false);
        CheckMenu check = add<CheckMenu>(popup, c => { c.header = tmp("Header", popup); c.description = tmp("Description", popup); });
        // yes and no sit on the popup itself, so click refuses them while the popup is hidden.
        button("yes", popup, _ => check.confirm());
        button("no", popup, _ => check.cancel());
        GameObject coinsText = make("CoinsText");
        add<AudioSource>(coinsText);
        // ReadCoins writes to a Text on its own object and a DistanceText child, and is handed the
        // popup.
        ReadCoins read = add<ReadCoins>(coinsText, r => { r.text = add<Text>(coinsText); r.distanceText = tmp("DistanceText", coinsText); r.checkMenu = check; });

        GameObject settingsPanel = make("SettingsPanel", active: false);
        // The ranges match AudioManager's decibels, from -80 (silent) to 0 (full).
        Slider bgm = add<Slider>(make("BGM", settingsPanel), s => { s.minValue = -80; s.maxValue = 0; });
        Slider effects = add<Slider>(make("Effects", settingsPanel), s => { s.minValue = -80; s.maxValue = 0; });
        SettingScript settings = add<SettingScript>(make("Settings"), s => s.settingsPanel = settingsPanel);
        button("settings", settings.gameObject, _ => settings.enablePanel());
        // The value comes from the click's argument: "click bgm -20" sets the slider and the
        // mixer's BGMVolume to -20. The slider lies in the hidden settings panel, so the button
        // works only once that panel is active.
        button("bgm", bgm.gameObject, v => { bgm.value = float.Parse(v, CultureInfo.InvariantCulture); audio().setBGMVolume(bgm.value); });
        button("effects", effects.gameObject, v => { effects.value = float.Parse(v, CultureInfo.InvariantCulture); audio().setEfVolume(effects.value); });

        GameObject save = make("Save");
        SavePrefScript saver = add<SavePrefScript>(save);
        button("save", save, _ => saver.savePrefs());
        GameObject upgrades = make("Upgrades");
        // The argument indexes GameManager.instance.upgrades, so "click upgrade 2" buys upgrade3;
        // the result is printed.
        button("upgrade", upgrades, i => Console.WriteLine("purchaseUpgrade: " + GameManager.instance.purchaseUpgrade(GameManager.instance.upgrades[int.Parse(i)])));
        button("downgrade", upgrades, i => Console.WriteLine("requestDowngrade: " + GameManager.instance.requestDowngrade(GameManager.instance.upgrades[int.Parse(i)])));

        GameObject store = make("Store");
        add<PurchaseFufill>(store, p => p.levelManager = levelPanel);
        // The clicked id is used as both the product's id and its store-specific id.
        button("buy", store, id => Purchaser.Instance.BuyProductID(new UnityEngine.Purchasing.Product { definition = new UnityEngine.Purchasing.ProductDefinition { id = id, storeSpecificId = id } }));
        button("restore", store, _ => Purchaser.Instance.RestorePurchases());
        GameObject helper = make("Helper");
        HelperHandler handler = add<HelperHandler>(helper);
        button("helper", helper, _ => handler.setFirst());

        // Cards print as 1 for purchased and 0 otherwise, car cards before level cards, for
        // example "1,0/1,0,0,0,0". The popup header is printed only while the popup is shown.
        showScene = () => " coinsText=" + read.text.text + " distanceText=\"" + read.distanceText.text.Replace("\n", " | ") + "\""
            + (popup.activeInHierarchy ? " popup=\"" + check.header.text + "\"" : "")
            + " welcome=" + shown(welcomePanel) + " settings=" + shown(settingsPanel) + " volumes=" + audio().BGMVolume + "/" + audio().EfVolume
            + " cards=" + string.Join(",", Array.ConvertAll(carPanel.cards, c => c.card.purchased ? "1" : "0"))
            + "/" + string.Join(",", Array.ConvertAll(levelPanel.cards, c => c.card.purchased ? "1" : "0"));
    }

    /// <summary>
    /// Searches by tag on every call, rather than holding a reference.
    /// </summary>
    static AudioManager audio() { return GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>(); }

    void buildLoader()
    {
        buttons.Clear();
        GameObject loaderObject = make("Loader");
        Text banner = add<Text>(make("Banner"));
        Slider slider = add<Slider>(make("Progress"));
        add<Loader>(loaderObject, l => { l.banner = banner; l.slider = slider; l.handle = make("Handle"); });
        // Progress prints with up to two decimals, so 0.5 shows as 0.5.
        showScene = () => " banner=" + banner.text + " progress=" + slider.value.ToString("0.##", CultureInfo.InvariantCulture);
    }

    void buildPlaneLevel(int scene)
    {
        buttons.Clear();
        // Scene 4 is the moon: it swaps in the falling props and halves the gravity scale.
        bool moon = scene == 4;
        GameObject generator = make("Generator", tag: "Generator");
        add<CoinPool>(generator, p => p.prefab = coin);
        add<CactusPool>(generator, p => p.prefab = moon ? moonCactus : cactus);
        add<PyramidPool>(generator, p => { p.prefab = moon ? moonPyramid : pyramid; p.prefab2 = moon ? moonPillar : pillar; });
        // For scene 3, for example, this is planes[1], the GlitchedPlane.
        add<GenerateInfinte2>(generator, g => { g.plane = planes[scene - 2]; g.shiftX = -30; g.shiftY = 30; g.gravityScale = moon ? 0.5f : 1f; });
        buildHud();
    }

    void buildTerrainLevel()
    {
        buttons.Clear();
        // The terrain level always copies car card 0's car and places it above the tiles.
        GameObject car = UnityEngine.Object.Instantiate(carCards[0].Car);
        car.transform.position = new Vector3(127, 18, 127);
        GenerateInfinite world = add<GenerateInfinite>(make("World"), g => g.player = car);
        GameObject[] tiles = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            tiles[i] = make("Terrain" + (i + 1), tag: "Terrain");
            add<Terrain>(tiles[i]);
            add<TerrainCollider>(tiles[i]);
            add<TerrainGenerator>(tiles[i]);
        }
        // The nine tiles go to go1 to go9 in the order they were made.
        world.go1 = tiles[0]; world.go2 = tiles[1]; world.go3 = tiles[2]; world.go4 = tiles[3]; world.go5 = tiles[4];
        world.go6 = tiles[5]; world.go7 = tiles[6]; world.go8 = tiles[7]; world.go9 = tiles[8];
        buildHud();
    }

    // What every level has: the HUD that the car scripts find by tag, the controls tutorial, the
    // trick label, the game-over menu with the reward-ad button, and the run's buttons.
    void buildHud()
    {
        Text score = add<Text>(make("CoinScore", tag: "CoinScore"));
        // UpdateCoins finds its Text with GetComponent, so it must share the CoinScore object.
        UpdateCoins coins = add<UpdateCoins>(score.gameObject);
        Text distance = add<Text>(make("Distance", tag: "Distance"));
        // The fuel starts full, at 1.
        Slider fuel = add<Slider>(make("Fuel", tag: "FuelSlider"), s => s.value = 1);
        make("Compass", tag: "Compass", rect: typeof(RectTransform));
        // The label starts hidden, so ExecuteLabels.queueLabel shows the first trick at once.
        Text label = add<Text>(make("TrickLabel", active: false));
        GameObject block = make("TrickBlock", tag: "TrickBlock");
        ExecuteLabels labels = add<ExecuteLabels>(block, e => e.label = label);
        add<TrickScriptHelper>(block, t => t.labels = labels);
        LabelHelper labelHelper = add<LabelHelper>(label.gameObject, l => l.exeLabels = labels);
        // Clicking label stands in for the end of the label's animation; it can be clicked only
        // while a trick is shown.
        button("label", label.gameObject, _ => labelHelper.animationComplete());

        GameObject controlsPanel = make("ControlsPanel", active: false);
        // controlScreen makes TutManager register as the level's controls screen and not as the
        // welcome screen.
        add<TutManager>(make("Controls"), t => { t.tutorial = controlsPanel; t.controlScreen = true; });

        GameObject gameOver = make("GameOver");
        TextMeshProUGUI coinsLabel = tmp("CoinsLabel", gameOver);
        GameObject adButton = make("AdButton", gameOver);
        add<Button>(adButton);
        RewardAdButton ad = add<RewardAdButton>(adButton, r =>
        {
            r.coins = coins; r.audioMixer = mixer; r.adLabel = tmp("AdLabel", adButton); r.coinsLabel = coinsLabel;
            r.adButton = adButton; r.gameOverMenu = gameOver;
        });
        // gameover is clicked on the score object and opens the game-over menu.
        button("gameover", score.gameObject, _ => gameOver.SetActive(true));
        button("ad", adButton, _ => ad.showAd());

        GameObject saveRun = make("SaveRun");
        saveCarScript saver = add<saveCarScript>(saveRun);
        button("saverun", saveRun, _ => saver.saveInfo());
        GameObject menu = make("Menu");
        loadSceneScript loader = add<loadSceneScript>(menu);
        button("menu", menu, _ => loader.loadMenu());
        // menu and retry share one loadSceneScript.
        button("retry", menu, _ => loader.loadScene());

        showScene = () =>
        {
            // The car is looked up by tag on each show; "none" is printed when no object has the
            // tag.
            GameObject car = GameObject.FindGameObjectWithTag("MainCar");
            // The coins label and the ad label are printed only while their objects are shown.
            return " car=" + (car == null ? "none" : car.transform.position.ToString())
                + " distance=\"" + distance.text + "\" fuel=" + fuel.value.ToString("0.###", CultureInfo.InvariantCulture)
                + " gameOver=" + (car != null && car.GetComponent<CarUserControl>().gameOver)
                + " coinScore=" + score.text + " trick=" + (label.gameObject.activeSelf ? label.text : "")
                + " controls=" + shown(controlsPanel) + " gameOverMenu=" + shown(gameOver)
                + (gameOver.activeInHierarchy ? " coinsLabel=\"" + coinsLabel.text + "\"" : "")
                + (adButton != null && adButton.activeInHierarchy ? " ad=\"" + ad.adLabel.text + "\"" : "");
        };
    }
}
