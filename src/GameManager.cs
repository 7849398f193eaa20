/*
 * Keeps one surviving instance that reads volume preferences, starts CloudOnce and, once it has
 * initialized, merges the PlayerPrefs save with the cloud save into StaticVariables. The save is
 * one '+'-separated string: timestamp, '*'-joined car entries, '*'-joined level entries, coins,
 * supporter flag, '*'-joined purchase ids and overall rating. GameDataToString writes it and the
 * one-argument stringToGameData reads it. Cards and the shop read entries through the request and
 * get methods and change them through saveCarInfo, saveLevelInfo and the purchase methods, which
 * persist through saveData. The level and car panels and the welcome screen must be registered
 * before loading runs, since loading refreshes and activates them.
 */
using System;
using System.Collections.Generic;
using CloudOnce;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

//Use of Singleton pattern implementation for GameManager. We need centralized access
//to important game resources such as materials and player statistics. Singleton is
//okay for that purpose.
public class GameManager : MonoBehaviour
{
    public enum PrefValues {efVol, bgmVol};
    /// <summary>
    /// Maps each PrefValues member to its PlayerPrefs key; a value outside the enum falls to the
    /// default case and yields an empty key.
    /// </summary>
    public static string Prefs(PrefValues p)
    {
        string s = string.Empty;
        switch(p)
        {
            case PrefValues.efVol:
            s = "EffectsVol";
            break;
            case PrefValues.bgmVol:
            s = "BGMVol";
            break;
            default:
            break;
        }
        return s;
    }
    /// <summary>
    /// PlayerPrefs key under which the whole serialized save string is kept; the cloud copy lives
    /// in CloudVariables.SAVEFILE.
    /// </summary>
    public const string SAVE_NAME = "RacingSave";
    public static string[] leaderboards = {"LEADERBOARD_ID_1",
    "LEADERBOARD_ID_2",
    "LEADERBOARD_ID_3"};
    /// <summary>
    /// Copy of the local save taken by loadData, compared with the cloud value when the cloud load
    /// completes.
    /// </summary>
    public string currentSave;

    private AudioManager audioManager;

    public GameObject[] fronts;
    public CarCard carCard;
    public GameObject car;
    public int sceneToLoad;
    float efVol;
    float bgmVol;
    AudioSource purchaseSound;
    public const string SUPPORT_NAME = "ISupportYou";
    public bool supporter;
    public int[] iaps;
    /// <summary>
    /// True from loadData until cycleNewData runs; while it is set, saveData writes nothing to the
    /// cloud or to PlayerPrefs.
    /// </summary>
    public bool cyclingData;
    public int loadCycles;
    /// <summary>
    /// Four slots filled by loadCar with the selected car's upgrade components.
    /// </summary>
    public Upgrade[] upgrades = new Upgrade[4];
    public bool firstTime;
    public StaticVariables vars;
    public AudioSource succesClick;

    //Singleton instantiation.
    public static GameManager instance = null;

    //Awake is called before the game is loaded.
    void Awake()
    {
        //Check if instance already exists
        if (instance == null)
        {
            //if not, set instance to this
            instance = this;
            // Volumes default to 0 when no preference has been stored yet.
            efVol = PlayerPrefs.GetFloat(Prefs(PrefValues.efVol),0);
            bgmVol = PlayerPrefs.GetFloat(Prefs(PrefValues.bgmVol),0);
        }
        //If instance already exists and it's not this:
        else
        {
            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a GameManager.
            Destroy (gameObject);
            //Return from Awake;
            return;
        }
		vars = new StaticVariables();
        // Only the surviving instance reaches this point, because the duplicate returned above, so
        // the handlers are attached once. Initialization completion leads to
        // CloudOnceInitializeComplete, and every finished cloud load leads to cycleNewData.
        CloudOnce.Cloud.OnInitializeComplete += CloudOnceInitializeComplete;
        CloudOnce.Cloud.OnCloudLoadComplete += cycleNewData;
        CloudOnce.Cloud.Initialize(true, true, true);

    }

    public void CloudOnceInitializeComplete()
    {
        // Unsubscribes first so the setup below runs once even if initialization completes again.
        CloudOnce.Cloud.OnInitializeComplete -= CloudOnceInitializeComplete;

        Application.targetFrameRate = 30;
        QualitySettings.vSyncCount = 0;
        // Keeps this object, and with it the loaded state and audio, alive across scene loads.
        DontDestroyOnLoad(gameObject);

        // Creates the save and firstTime keys when absent; an empty save string is later parsed as
        // the starting save.
        if(!PlayerPrefs.HasKey(SAVE_NAME))
        {
            PlayerPrefs.SetString(SAVE_NAME, string.Empty);
        }

        if(!PlayerPrefs.HasKey("firstTime"))
        {
            PlayerPrefs.SetInt("firstTime",1);
        }

        // purchase and purchaseUpgrade call Play on this AudioSource, so this object must carry
        // one.
        purchaseSound = GetComponent<AudioSource>();

        // loadData refreshes levelPanel and carPanel, so both must already be set through
        // setLevelPanel and setCarPanel.
        loadData();

        audioManager = GetComponent<AudioManager>();
        // Applies the volumes read in Awake.
        audioManager.setBGMVolume(bgmVol);
        audioManager.setEfVolume(efVol);
    }
    GameObject welcomeScreen;
    /// <summary>
    /// Stores the tutorial screen that loading activates on a first start; passing activate shows
    /// it right away.
    /// </summary>
    public void setWelcomeScreen(GameObject screen, bool activate = false)
    {
        welcomeScreen = screen;
        if(activate)
        {
            welcomeScreen.GetComponent<TutManager>().activate();
        }
    }

    GameObject controlScreen;
    public void setControlScreen(GameObject screen, bool activate = false)
    {
        controlScreen = screen;
        if(activate)
        {
            controlScreen.GetComponent<TutManager>().activate();
        }
    }

    public bool isFrontsActive = true;
    PanelManager levelPanel;
    public void setLevelPanel(PanelManager manager)
    {
        levelPanel = manager;
    }
    PanelManager carPanel;

    public void setCarPanel(PanelManager manager)
    {
        carPanel = manager;
    }

    /// <summary>
    /// Serializes StaticVariables into the save format and skips empty car and level entries. Each
    /// car, level and purchase id is followed by '*', and the reader drops the resulting empty last
    /// piece. Example: one car "c0,True,0.0,0.0,0.0,0.0,", no levels, 250 coins, no supporter,
    /// purchases [0] and overall 3.5 give the timestamp followed by
    /// +c0,True,0.0,0.0,0.0,0.0,*++250+False+0*+3.5.
    /// </summary>
    public string GameDataToString()
    {
        string cars = string.Empty;
        foreach(string s in StaticVariables.cars)
        {
            if(!s.Equals(string.Empty))
            cars += s + '*';
        }

        string levels = string.Empty;
        foreach(string s in StaticVariables.levels)
        {
            if(!s.Equals(string.Empty))
            levels += s + '*';
        }

        string purchased = string.Empty;

        foreach(int s in StaticVariables.iapPurchased)
        {
            if(!s.Equals(string.Empty))
            purchased += s.ToString() + '*';
        }

        return DateTime.Now.ToString("yyyy/MM/dd-HH:mm:ss") + '+' + cars + '+' + levels + '+' + StaticVariables.coins + '+' + StaticVariables.earlySupporter + '+' + purchased + '+' + StaticVariables.overall;
    }

    //Ensure all the information from StaticVariables is fetched properly and that if a card was purchased/upgraded but hasn't
    //had it's data transfered to the store itself, that it be transferred here.
    public void getUpdatedCard(Card card)
    {
        // Any card that is not a CarCard is cast to LevelCard, so another Card type throws
        // InvalidCastException.
        if(card is CarCard)
        {
            CarInfo info = requestCarInfo((CarCard)card);
            card.purchased = info.purchased;
        }
        else {
            LevelInfo info = requestLevelInfo((LevelCard)card);
            card.purchased = info.purchased;
        }
    }
    //Converts string to game data
    public void stringToGameData(string cloudData, string localData, bool cycled = false)
    {
        // float.Parse uses the current culture, so a comma decimal culture can read "0.0"
        // differently.
        bool cloudHasBeenUsed = !(cloudData.Equals("0") || cloudData.Equals(string.Empty));
        // After splitting on '+', index 6 holds the overall rating and index 3 the coin count. A
        // save with fewer fields makes the indexing below throw, which lands in the catch block.
        string[] cmparLocal = localData.Split('+');
        string[] cmparCloud = cloudData.Split('+');
        //if a cloudPlayRating and a localized playRating are not the same
        try
        {
            //compare overalls
            if(!cloudHasBeenUsed || float.Parse(cmparLocal[6]) > float.Parse(cmparCloud[6]))
            {
                // Local wins when there is no usable cloud save or when its overall rating is
                // higher, and the chosen local string is also pushed into CloudVariables.SAVEFILE.
                // Example: local overall 5.0 against cloud 3.0 keeps local without comparing
                // coins.
                PlayerPrefs.SetString(SAVE_NAME,localData);
                CloudVariables.SAVEFILE = localData;
                stringToGameData(localData);
            }
            else if(float.Parse(cmparLocal[3]) >= float.Parse(cmparCloud[3]))
            {
                // When its rating is equal or lower, local still wins if it has at least as many
                // coins. Example: both overall 3.0, local 200 coins and cloud 100 keeps local;
                // local 100 against cloud 200 takes the cloud branch.
                PlayerPrefs.SetString(SAVE_NAME,localData);
                CloudVariables.SAVEFILE = localData;
                stringToGameData(localData);
            }
            else
            {
                // Cloud wins; SAVEFILE already holds it, so only PlayerPrefs and StaticVariables
                // are updated.
                PlayerPrefs.SetString(SAVE_NAME,cloudData);
                stringToGameData(cloudData);
            }
            // Only the cloud-completion path passes cycled. A merged save with overall rating 0 is
            // treated as a new player and shows the welcome screen, which must have been set
            // through setWelcomeScreen.
            if(cycled && StaticVariables.overall == 0)
            {
                //Start new game information will also store in firstTime
                firstTime = true;
                welcomeScreen.GetComponent<TutManager>().activate();
            }
        }
        catch(Exception)
        {
            // Reached on any parse or index failure above, including one thrown inside the
            // one-argument overload. A usable cloud save is then taken as it is.
            if(cloudHasBeenUsed)
            {
                PlayerPrefs.SetString(SAVE_NAME, cloudData);
                stringToGameData(cloudData);
            }
            else {
                //Start new game information will also store in firstTime
                PlayerPrefs.SetString(SAVE_NAME, DateTime.Now.ToString("yyyy/MM/dd-HH:mm:ss") + "+c0,"+true+",0.0,0.0,0.0,0.0,"+"+2,"+true+",*3,"+false+",+"+0 + "+" + false + "+0+0");
                // With no usable save at all, the starting save string is written to PlayerPrefs
                // only; StaticVariables are not rebuilt from it here.
                firstTime = true;
                welcomeScreen.GetComponent<TutManager>().activate();
            }
        }
    }
    /// <summary>
    /// Parses one save string into StaticVariables and writes it back to PlayerPrefs; parse
    /// failures are not caught here and propagate to the caller.
    /// </summary>
    public void stringToGameData(string localData)
    {
        // An empty or "0" string is replaced by the starting save. Split on '+', it gives the
        // timestamp, cars "c0,True,0.0,0.0,0.0,0.0,", levels "2,True,*3,False,", coins 0,
        // supporter False, purchases "0" and overall 0. Car 0 and level 2 therefore start
        // purchased.
        if(localData.Equals(string.Empty) || localData.Equals("0") || localData == null || localData.Equals(string.Empty))
        {
            localData = DateTime.Now.ToString("yyyy/MM/dd-HH:mm:ss") + "+c0,"+true+",0.0,0.0,0.0,0.0,"+"+2,"+true+",*3,"+false+",+"+0 + "+" + false + "+0+0";
        }
        string[] dataArray = localData.Split('+');
        // Splitting on '*' leaves an empty last piece from the trailing separator, and the loops
        // below drop empty pieces.
        string[] carArray = dataArray[1].Split('*');
        string[] levelArray = dataArray[2].Split('*');
        List<string> carRet = new List<string>();
        foreach(string s in carArray)
        {
            if(!s.Equals(string.Empty))
            carRet.Add(s);
        }
        List<string> levelRet = new List<string>();
        foreach(string s in levelArray)
        {
            if(!s.Equals(string.Empty))
            levelRet.Add(s);
        }
        StaticVariables.cars = carRet;
        StaticVariables.levels =levelRet;
        // int.Parse, bool.Parse and float.Parse throw on malformed fields; bool.Parse accepts the
        // "True" and "False" text that bool.ToString writes.
        StaticVariables.coins =int.Parse(dataArray[3]);
        StaticVariables.earlySupporter =bool.Parse(dataArray[4]);
        supporter= StaticVariables.earlySupporter;
        string[] iapArray = dataArray[5].Split('*');
        List<int> iapRet = new List<int>();
        foreach(string s in iapArray)
        {
            if(!s.Equals(string.Empty))
            iapRet.Add(int.Parse(s));
        }
        StaticVariables.iapPurchased = iapRet;
        StaticVariables.overall = float.Parse(dataArray[6]);
        // Stores the parsed string, so the starting save replaces an empty or "0" entry in
        // PlayerPrefs.
        PlayerPrefs.SetString(SAVE_NAME,localData);
    }
    //Implemented in a way that cycles the new data through platform before loading it.
    //Much better usability experience.
    void cycleNewData(bool success)
    {
        // Runs on every CloudOnce load completion, whatever the success flag says. Clearing
        // cyclingData first lets saveData write again.
        cyclingData = false;
        // currentSave is the local save captured in loadData before Storage.Load, so this
        // compares the freshly loaded cloud value with it.
        stringToGameData(CloudVariables.SAVEFILE, currentSave,true);
        string SAVEFILE = CloudVariables.SAVEFILE;
        // An empty or "0" cloud value after the merge marks a first start: the starting save goes
        // to PlayerPrefs and the welcome screen is shown. Otherwise firstTime is cleared.
        if(SAVEFILE.Equals("0") || SAVEFILE.Equals(string.Empty) || SAVEFILE == null || SAVEFILE.Equals(string.Empty))
        {
            PlayerPrefs.SetString(SAVE_NAME, DateTime.Now.ToString("yyyy/MM/dd-HH:mm:ss") + "+c0,"+true+",0.0,0.0,0.0,0.0,"+"+2,"+true+",*3,"+false+",+"+0 + "+" + false + "+0+0");
            firstTime = true;
            welcomeScreen.GetComponent<TutManager>().activate();
        } else {
            firstTime = false;
        }
        // Panels are refreshed last so the cards read the merged StaticVariables.
        levelPanel.updateCards();
        carPanel.updateCards();
    }

    //This function should be used for things such as playerPref loading.
    //We now allow the data to cycle through.
    public void loadData()
    {
        // Local save taken before Load, so cycleNewData can compare the new cloud value with it.
        currentSave = PlayerPrefs.GetString(SAVE_NAME);

        // Both reads return the same stored string; localData feeds the merge below.
        string localData = PlayerPrefs.GetString(SAVE_NAME);
        Cloud.CloudSaveEnabled = true;
        // Completion of this load is reported through OnCloudLoadComplete, which runs
        // cycleNewData; until then cyclingData keeps saveData from writing.
        Cloud.Storage.Load();
        cyclingData = true;

        //Responsible for refreshing the panels when the information is loaded
        stringToGameData(CloudVariables.SAVEFILE, localData);
        // The merge just above uses whatever CloudVariables.SAVEFILE holds when Load returns, and
        // the panels are redrawn from it. cycleNewData merges and redraws again once the load
        // completes.
        levelPanel.updateCards();
        carPanel.updateCards();
        loadCycles++;
    }
    //load shop info, called by firsttime script
    public void loadLocal()
    {
        // Rebuilds StaticVariables from the PlayerPrefs save alone, without the cloud.
        stringToGameData(PlayerPrefs.GetString(SAVE_NAME));
    }

    //This function should be used to store and organize data for GameManager
    public void saveData()
    {
        // Writes nothing while a cloud load is in progress. Otherwise the same serialized state
        // goes to the cloud variable, is saved through CloudOnce, and then goes to PlayerPrefs
        // through saveLocal.
        if(!cyclingData)
        {
        Cloud.CloudSaveEnabled = true;
        CloudVariables.SAVEFILE = GameDataToString();

        Cloud.Storage.Save();
        saveLocal();
        }
    }

    void saveLocal()
    {
        // savePrefs serializes again after copying supporter into StaticVariables.earlySupporter,
        // so the PlayerPrefs copy ends with the supporter flag taken from this component.
        PlayerPrefs.SetString(SAVE_NAME, GameDataToString());
        savePrefs();

    }


    /// <summary>
    /// Wraps the stored entry for a level index in a LevelInfo; getLevelInfo creates a missing
    /// entry.
    /// </summary>
    public LevelInfo requestLevelInfo(int level)
    {
        return new LevelInfo(GameManager.getLevelInfo(level));
    }

    public LevelInfo requestLevelInfo(LevelCard level)
    {
        // The card's sceneLoader value serves as the level index.
        return new LevelInfo(GameManager.getLevelInfo(level.sceneLoader));
    }

    public CarInfo requestCarInfo(CarCard car)
    {
        // Car entries are looked up by the card's number.
        return new CarInfo(GameManager.getCarInfo(car.number));
    }

    public bool loadLevel(LevelCard level)
    {
        LevelInfo info = requestLevelInfo(level);
        // Refuses unpurchased levels; otherwise it records the scene index in sceneToLoad, which
        // requestBest also reads.
        if(info.purchased == false)
        return false;
        sceneToLoad = info.sceneIndex;
        return true;
    }
    public bool loadCar(CarCard car)
    {
        CarInfo info = requestCarInfo(car);
        if(info.purchased == false)
        return false;
        // Binds the card's four upgrade components and overwrites their level and availability
        // with the stored entry, so the selected car reflects saved progress.
        carCard = car;
        this.car = car.Car;
        upgrades[0] = car.upgrade1;
        upgrades[1] = car.upgrade2;
        upgrades[2] = car.upgrade3;
        upgrades[3] = car.upgrade4;
        upgrades[0].upgradeLevel = info.upgrade1.upgradeLevel;
        upgrades[1].upgradeLevel = info.upgrade2.upgradeLevel;
        upgrades[2].upgradeLevel = info.upgrade3.upgradeLevel;
        upgrades[3].upgradeLevel = info.upgrade4.upgradeLevel;
        upgrades[0].upgradesAvailible = info.upgrade1.upgradesAvailible;
        upgrades[1].upgradesAvailible = info.upgrade2.upgradesAvailible;
        upgrades[2].upgradesAvailible = info.upgrade3.upgradesAvailible;
        upgrades[3].upgradesAvailible = info.upgrade4.upgradesAvailible;
        return true;
    }

    //look at ,cars. If a string in the array contains c{int index}, returns
    //it if not addes a string, returns it.
    public static string getCarInfo(int index)
    {
        try
        {
            // Matches on the first comma field, the car id "c" plus the index; the first match
            // wins.
            foreach(string s in StaticVariables.cars)
            {
                if(!s.Equals(string.Empty))
                {
                string[] strArray = s.Split(',');
                if(strArray[0].Equals("c" + index)) {
                    return s;
                }
                }
            }
        }
        catch(Exception) {}
        //Create a new information source for the 4 upgrades
        bool purchaseData = index==0;
        // When no entry is found or the search threw, a new entry is built with purchase set only
        // for car 0 and four zeroed upgrade values. Example: index 3 appends
        // "c3,False,0.0,0.0,0.0,0.0," to the in-memory list, and it reaches storage on the next
        // saveData.
        string purchasedData = "c" + index + "," + purchaseData + ",0.0,0.0,0.0,0.0,";
        StaticVariables.cars.Add(purchasedData);
        return purchasedData;
    }

    public static string getLevelInfo(int index)
    {
        try
        {
            foreach(string s in StaticVariables.levels)
            {
                if(!s.Equals(string.Empty))
                {
                string[] strArray = s.Split(',');
                // The first field is parsed as an integer. An entry whose first field is not one
                // throws, the search stops there, and a new entry is appended.
                if(int.Parse(strArray[0]).Equals(index))
                return s;
                }
            }
        }
        catch(Exception) {}

        // A new level entry marks level 2 as purchased, and any other level follows the supporter
        // flag. Example: index 5 for a non-supporter gives "5,False,".
        String builder = "" + index + ",";
        if(index == 2)
        {
            builder += true;
        }
        else builder += StaticVariables.earlySupporter;
        builder += ",";
        StaticVariables.levels.Add(builder);
        return builder;
    }


    public void saveLevelInfo(string levelInfo)
    {
        // The key keeps its trailing comma, so level 1 does not match an entry starting "12,".
        string levelKey = levelInfo.Split(',')[0] + ",";

        string reqInfo = string.Empty;
        foreach(string s in StaticVariables.levels)
            reqInfo += s + "*";
        // Joining with '*' and splitting again leaves one empty piece at the end. When a
        // replacement happens it stays in the new list, and the serializer and lookups skip empty
        // entries.
        string[] array = reqInfo.Split('*');

        List<string> newArray = new List<string>();

        bool replaced = false;
        for(int i = 0; i < array.Length; i++)
        {
            // Every entry starting with the key is replaced, so duplicates all take the new value.
            if(array[i].StartsWith(levelKey))
            {
                array[i] = levelInfo;
                replaced = true;
            }
            newArray.Add(array[i]);
        }

        if(replaced)
            StaticVariables.levels = newArray;
        else
            StaticVariables.levels.Add(levelInfo);

        // Persists immediately unless a cloud load is in progress, in which case saveData does
        // nothing.
        saveData();

    }
    public void saveCarInfo(string carInfo)
    {
        // The trailing comma in the key keeps car "c1" from matching "c10,...".
        string carKey = carInfo.Split(',')[0] + ",";

        string reqInfo = string.Empty;
        foreach(string s in StaticVariables.cars)
            reqInfo += s + "*";
        // Same join, split and replace as saveLevelInfo, keyed on the car id.
        string[] array = reqInfo.Split('*');

        List<string> newArray = new List<string>();

        bool replaced = false;
        for(int i = 0; i < array.Length; i++)
        {
            if(array[i].StartsWith(carKey))
            {
                array[i] = carInfo;
                replaced = true;
            }
            newArray.Add(array[i]);
        }

        if(replaced)
            StaticVariables.cars = newArray;
        else
            StaticVariables.cars.Add(carInfo);

            saveData();
    }

    public bool requestDowngrade(Upgrade upgrade)
    {
        bool success = upgrade.downGrade();
        // The click sound plays whether or not downGrade succeeded.
        succesClick.Play();
        return success;
    }

    public bool purchase(int price)
    {
        // Buys only when there are enough coins. Example: 300 coins and price 250 leave 50 and
        // return true; price 400 returns false and changes nothing.
        if(StaticVariables.coins >= price)
        {
            purchaseTransaction(price);
            purchaseSound.Play();
            saveData();
            return true;
        }
        return false;
    }
    //-1 : max reached
    // 0 : Purchased, upgrade avalible
    // 1 : Purchased, no longer upgradable
    public int purchaseUpgrade(Upgrade upgrade, bool noCoins = false)
    {
        // With noCoins, no coins are charged and no sound plays; if freeUpgrade(false) fails, the
        // result is 0 whatever upgrade returns.
        if(noCoins)
        {
            if(upgrade.maxedOut())
            return -1;
            if(!upgrade.freeUpgrade(false))
            {
                if(upgrade.upgrade(StaticVariables.coins,false))
                {
                    return 0;
                }
                //coins == 0
                return 0;
            }
            //Here, we have started the free purchases

            if(upgrade.upgradeLevel == upgrade.upgradesAvailible)
            {
            return 0;
            }
            return 1;

        }
        if(upgrade.maxedOut())
            return -1;
        // When freeUpgrade(true) fails, upgrade is asked first with false and, only if that
        // succeeds, with true. Coins are deducted at upgrade.purchasePrice only when the second
        // call succeeds, and this path does not call saveData.
        if(!upgrade.freeUpgrade(true))
        {
            if(upgrade.upgrade(StaticVariables.coins,false))
            {
                if(upgrade.upgrade(StaticVariables.coins,true))
                {
                    purchaseTransaction(upgrade.purchasePrice);
                    purchaseSound.Play();
                }
                else {
                    succesClick.Play();
                }
                return 0;
            }
            succesClick.Play();
            //coins == 0
            return 0;
        }
        // Returns 1 only after freeUpgrade(true) succeeded and upgradeLevel differs from
        // upgradesAvailible; equal values give 0.
        if(upgrade.upgradeLevel == upgrade.upgradesAvailible)
        {
        succesClick.Play();
        return 0;
        }
        succesClick.Play();
        return 1;
    }

    //Try to perform a transaction included in the purchase. Returns 1 if transaction is successful.
    public int purchaseTransaction(int coins)
    {

        // Not enough coins returns the negative shortfall and changes nothing. Example: 30 coins
        // for a price of 50 returns -20, while 80 coins for 50 leaves 30 and returns 1.
        if(StaticVariables.coins < coins)
            return StaticVariables.coins - coins;
        StaticVariables.coins -= coins;
        // The balance label is found by its CoinScore tag on each call; with no such object only
        // the coin count changes.
        GameObject go = GameObject.FindGameObjectWithTag("CoinScore");
        if(go != null)
        {
            Text text = go.GetComponent<Text>();
            // Shows the remaining balance.
            text.text = String.Format("{0:N0}",StaticVariables.coins);
            text.GraphicUpdateComplete();
        }
        return 1;
    }

    public void disableFronts()
    {
        isFrontsActive = false;
    }
    public void volPrefs()
    {
        // Stores the audio manager's current volumes under the keys Awake reads them from.
        PlayerPrefs.SetFloat(Prefs(PrefValues.efVol), audioManager.EfVolume);
        PlayerPrefs.SetFloat(Prefs(PrefValues.bgmVol), audioManager.BGMVolume);
    }
    void OnApplicationPause(bool pause)
    {
        // Going to the background saves game state and volumes; resuming does nothing.
        if(pause)
        {
            saveData();
            volPrefs();
        }
    }


    public void purchaseSupport()
    {
        // Sets both supporter flags and records the flag under SUPPORT_NAME as "True"; the save
        // string carries it too.
        supporter = true;
        StaticVariables.earlySupporter = true;
        PlayerPrefs.SetString(SUPPORT_NAME, supporter.ToString());
        saveData();
    }

    public void finishedLoadingScenes_loadData()
    {
        // Same as loadLocal: reloads StaticVariables from the PlayerPrefs save.
        stringToGameData(PlayerPrefs.GetString(SAVE_NAME));
    }

    //Try catch returns false.
    public bool requestPurchasedInfo(Card card)
    {
        // A card that is neither a car nor a level card gives false, and so does any exception
        // while parsing.
        try {
            if(card is CarCard)
            return requestCarInfo((CarCard)card).purchased;
            else if(card is LevelCard)
            return requestLevelInfo(((LevelCard)card).sceneLoader).purchased;
        } catch(Exception) {
            return false;
        }
        return false;
    }
    //Try catch returns 0
    public int requestBest(Card card)
    {
        try {
            if(card is CarCard)
            {
                // For a car card, the best distance is read from the level in sceneToLoad, using
                // the car number as the index into its distances; an index past the end gives 0.
                LevelInfo info = requestLevelInfo(sceneToLoad);
                if(((CarCard)card).number < info.distancesTraveled.Length)
                {
                    return info.distancesTraveled[((CarCard)card).number];
                }
                return 0;
            }
            else if(card is LevelCard)
            {
                LevelInfo info = requestLevelInfo(((LevelCard)card).sceneLoader);
                int distance = 0;
                // For a level card, the result is the largest distance over all cars, or 0 when
                // there are none. Example: distances 120, 340 and 0 give 340.
                foreach(int i in info.distancesTraveled)
                {
                    if(i > distance) distance = i;
                }
                return distance;
            }
        } catch(Exception) {
            return 0;
        }
        return 0;
    }

    void savePrefs()
    {

        //Data that needs to be stored
        StaticVariables.earlySupporter = supporter;
        // Serializes after copying supporter into StaticVariables, and PlayerPrefs.Save then
        // writes all preferences to disk.
        PlayerPrefs.SetString(SAVE_NAME, GameDataToString());
        PlayerPrefs.Save();
    }
}
