/*
 * Keeps the player's global progress in a single GameData asset that is loaded lazily from
 * Resources. Static properties read and write it through Instance. Setters that mark needSave lead
 * to a write through DataSerializer on the next TrySave. OnEnable loads the stored record and
 * counts a run, and OnDisable resets the in-memory values to defaults without saving. Only the
 * fields copied into GameDataS are persisted.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


[System.Serializable]
[CreateAssetMenu(fileName = "GameData", menuName = "CUSTOM/Create Game Data Container", order = 5)]
public class GameData : ScriptableObject
{
    #region PLAYER_DATA

    static GameData instance = null;
    public static GameData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load("Data/GameData/GameData") as GameData;
            }
            // Reached when the asset is missing from Resources; the getter then returns null.
            if (instance == null)
            {
                Debug.Log("GAME DATA IS STILL NULL");
            }
            return instance;
        }
    }

    [SerializeField]
    string playerName = "Player";

    [SerializeField]
    int coins = 100;

    [SerializeField]
    int carID = 0;

    [SerializeField]
    int xpPoints = 0;

    [SerializeField]
    int cameraMode = 0;

    [SerializeField] public GoToMenu menuToLoad = GoToMenu.mainMenu;

    [SerializeField]
    int totalGameRuns = 0;
    
    [SerializeField]
    int totalCrashes = 0;
    
    [SerializeField]
    int lastLevelPlayed = 0;


    /// <summary>
    /// Kept in memory only; it is not part of GameDataS.
    /// </summary>
    bool runsForFirstTime = true;

    #endregion


    private void OnEnable()
    {
        // Loads the stored values before the run counter goes up, so the stored count is increased
        // and not overwritten.
        Instance.Load();

        Debug.Log("GAME DATA ENABLED - this should happen only once");

        // This increment does not set needSave, so it is written with the next save that something
        // else triggers.
        ++totalGameRuns;
    }

    private void OnDisable()
    {
        // Reset clears the in-memory values. The Coins and CameraMode setters mark the asset dirty
        // there, but nothing is written at this point.
        Instance.Reset();

    }

    private void OnDestroy()
    {
        Debug.Log("Destroying object");
    }


    [SerializeField] public int credits = 0;

    //  Reference to the current track
    [SerializeField] Track track;

    public static Track CurrentTrack
    {
        get
        {
            return Instance.track;
        }

        set
        {
            Debug.Log("Track Reloaded to: " + value.ToString());
            Instance.track = value;
        }
    }

    public static TrackType CurrentTrackType
    {
        get
        {
            // Needs CurrentTrack to be set. After Reset it is null, and both accessors throw until
            // a track is assigned.
            return CurrentTrack._TrackType;
        }

        set
        {
            CurrentTrack._TrackType = value;
        }
    }

    /// <summary>
    /// A plain static flag. It is not stored in the asset, saved or cleared by Reset.
    /// </summary>
    public static bool sessionRunning = false;


    public static void OnGameOver(CompletionState completionState)
    {
        Debug.Log("The game over state is: " + completionState);
        // Only a completed run pays out. Example: 12 coins collected with TargetCoins 50 adds 62
        // to Coins.
        if (completionState == CompletionState.complete)
        {
            /// add current score to total coins

            GameManager gameManager = FindObjectOfType<GameManager>();
            if (gameManager)
            {
                Coins += gameManager.CoinsCollected + gameManager.TargetCoins;
                Instance.needSave = true;
                Instance.TrySave();
            }
            else
                Debug.Log("Game Manager not found");
        }
    }

    /// Add coint value
    public void AddCoint(int _coinsValue)
    {
        // The Coins setter marks the asset dirty, so TrySave writes at once.
        Coins += _coinsValue;
        Instance.TrySave();
    }

    /// <summary>
    /// Example: with 80 coins, CoinsSpent(-100) takes 100 as the amount, goes to -20 and is clamped
    /// to 0.
    /// </summary>
    public static void CoinsSpent(int _value)
    {
        // ensure always positive
        int value = Mathf.Abs(_value);

        // spend the cash
        Coins -= value;

        // trim to zero
        if (Coins < 0)
        {
            Coins = 0;
        }
        Instance.needSave = true;
        Instance.TrySave();
    }

    public static void SetPlayerName (string _name)
    {
        Instance.playerName = _name;
        Instance.needSave = true;
        Instance.TrySave();
    }

    public static string PlayerName {  get { return Instance.playerName; } set { Instance.playerName = value; Instance.needSave = true; Instance.TrySave(); } }

    /// <summary>
    /// The getter returns 0 when the asset cannot be loaded. The setter is private, so coins change
    /// only through this class.
    /// </summary>
    public static int Coins { get { return Instance ? Instance.coins : 0; } private set { Instance.coins = value; Instance.needSave = true; } }
    /// <summary>
    /// Unlike most setters, CarID, RunsForFirstTime and LastLevelPlayed do not set needSave.
    /// </summary>
    public static int CarID { get { return Instance.carID; } set { Instance.carID = value; } }
    public static bool RunsForFirstTime { get { return Instance.runsForFirstTime; } set { Instance.runsForFirstTime = value; } }
    public static int CameraMode { get { return Instance.cameraMode; } set { Instance.cameraMode = value; Instance.needSave = true; } }
    public static int LastLevelPlayed { get { return Instance.lastLevelPlayed; } set { Instance.lastLevelPlayed = value; } }
    /// <summary>
    /// Read-only; it increases only in OnEnable.
    /// </summary>
    public static int TotalGameRuns { get { return Instance.totalGameRuns; } }
    public static int TotalCrashes { get { return Instance.totalCrashes; } set { Instance.totalCrashes = value; Instance.needSave = true; } }
                




    /* RESET GAME DATA */
    public void Reset()
    {
        Debug.Log("RESET GAME DATA");
        playerName = "PLAYER";
        // Coins and CameraMode go through their properties and mark the asset dirty. The other
        // fields are written directly.
        Coins = 0;
        CarID = 0;
        xpPoints = 0;
        totalGameRuns = 0;
        totalCrashes = 0;
        lastLevelPlayed = 0;
        menuToLoad = GoToMenu.mainMenu;
        RunsForFirstTime = true;
        CameraMode = 0;
        track = null;
    }

    /* Check for need save */
    public void TrySave()
    {
        /// only save if neccessary
        if (Instance.needSave)
        {
            Instance.Save();
        }
    }


    /// separate data serializer for each different scriptable object

    /* Methods for data saving  ===================================================*/

    public void Load()
    {
        // new file
        if (!DataSerializer.HasGameDataRecord)
        {
            // No record yet: the current values are written to create the file.
            Instance.Save();
            return;
        }

        GameDataS gData;
        DataSerializer.LoadGameData(out gData);
        Deserialize(gData);
    }

    public void Save()
    {
        GameDataS gData = new GameDataS();
        Serialize(gData);
        DataSerializer.SaveGameData(gData);
        Instance.needSave = false;
    }

    /// <summary>
    /// Reads every field through Instance, not this, so calling it on another GameData object still
    /// stores the singleton's values.
    /// </summary>
    private void Serialize(GameDataS gData)
    {
        gData.playerName = Instance.playerName;
        gData.carID = Instance.carID;
        gData.coins = Instance.coins;
        gData.totalGameRuns = Instance.totalGameRuns;
        gData.totalCrashes = Instance.totalCrashes;
        gData.credits = Instance.credits;
        gData.cameraMode = Instance.cameraMode;
    }

    private void Deserialize(GameDataS gData)
    {
        Instance.playerName = gData.playerName;
        Instance.carID = gData.carID;
        Instance.coins = gData.coins;
        Instance.totalGameRuns = gData.totalGameRuns;
        Instance.totalCrashes = gData.totalCrashes;
        Instance.credits = gData.credits;
        Instance.cameraMode = gData.cameraMode;
    }
    /// <summary>
    /// Dirty flag on the singleton. Setters and OnGameOver set it, and Save clears it.
    /// </summary>
    private bool needSave = false;
}

[System.Serializable]
public class GameDataS
{
    /// <summary>
    /// GameDataS holds the persisted subset. xpPoints, lastLevelPlayed, runsForFirstTime, track and
    /// menuToLoad are not stored.
    /// </summary>
    [SerializeField] public string playerName;
    [SerializeField] public int coins;
    [SerializeField] public int carID;
    [SerializeField] public int totalGameRuns;
    [SerializeField] public int totalCrashes;
    [SerializeField] public int credits;
    [SerializeField] public int cameraMode;
}
