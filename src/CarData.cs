/*
 * Holds one car's configuration and progress as a ScriptableObject: price, unlock flags, four
 * upgrade tiers (0 to 3) with their price tables, paint and wheel choices, suspension and camber.
 * Setters and the unlock and upgrade methods change a field and raise needSave, and TrySave writes
 * only when that flag is set. OnEnable loads the stored record for CarID through DataSerializer,
 * or creates one, and OnDisable and OnApplicationQuit write it back. Serialize and Deserialize
 * copy the persistent fields to and from the plain CarDataS class that DataSerializer stores. The
 * static Current property loads and caches the asset that matches GameData.CarID.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "CarData", menuName = "CUSTOM/Create CarData Container", order = 1)]
public class CarData : ScriptableObject
{

    #region INSPECTOR_VARIABLES
    [Header("CAR INFO    ==================")]
    [SerializeField]       public GameObject car;
    [SerializeField]       int     carPrice;
    [SerializeField]       int     carID;
    [SerializeField]       string  carName;
    /// <summary>
    /// Starts false in the asset; ResetCarData turns it on only for the car whose carID is 0.
    /// </summary>
    [SerializeField]       bool    carIsUnlocked = false;
    [SerializeField]       bool    customizationsUnlocked = false;
    [SerializeField]       int     customizationsUnlockPrice;
    [Header("ENGINE POWER =================")]
    [SerializeField][Range(0,3)] int     enginePowerUpgradeID;                          
    /// <summary>
    /// Needs at least three entries for TryUpgradePowerEngine at tiers 0 to 2.
    /// EnginePowerUpgradePrice also reads it at tier 3, and that read needs a fourth entry.
    /// </summary>
    [SerializeField]       int[]   engineUpgradePrice;

    [Header("STEERING   ===================")]
    [SerializeField][Range(0,3)] int     steeringUpgradeID;                          
    [SerializeField]       int[]   steeringUpgradePrice;
    [Header("STABILITY  ===================")]
    [SerializeField][Range(0,3)] int     stabilityUpgradeID;                          
    [SerializeField]       int[]   stabilityUpgradePrice;
    [Header("NITRO    =====================")]
    [SerializeField][Range(0,3)] int     nitroUpgradeID;                          
    [SerializeField]       int[]   nitroUpgradePrice;

    [Header("CAR PAINTS   =================")]
    [SerializeField]       Material mtl_Chassis;
    [SerializeField]       int     carColorID = 0;
    /// <summary>
    /// Index into paintJobs that GetCarPaint uses; it must stay below paintJobs.Length or that
    /// getter throws.
    /// </summary>
    [SerializeField]                int     carPaintID = 0;                             
    /// <summary>
    /// Each entry keeps its own lock state; ResetCarData leaves only entry 0 unlocked.
    /// </summary>
    [SerializeField]       CarPaint[] paintJobs;

    [Header("CAR WHEELS   =================")]
    [SerializeField]       int           wheelsID = 0;                             // the ID of the current selected wheels
    /// <summary>
    /// Indexed by wheel ID, as is IsWheelUnlocked. Deserialize replaces the whole array, so after
    /// loading its length comes from the stored record.
    /// </summary>
    [SerializeField]       bool[]        wheelUnlocked;                            // Bool array to track the wheel unlock status


    [Header("SUSPENSION ===================")]
    [SerializeField] float suspDistance;
    [SerializeField] float suspSpringForce;
    [SerializeField] float suspSpringDamper;
    [Header("CAMBER   =====================")]
    [SerializeField] float camberFront = 0;
    [SerializeField] float camberRear = 0;

    #endregion

    /// <summary>
    /// Dirty flag. The setters and the unlock and upgrade methods set it, only SaveCarData clears
    /// it, and TrySave checks it.
    /// </summary>
    bool needSave = false;

    public GameObject GetCar
    {
        get { return car; }
    }

    public int CarID
    {
        get { return carID; }
    }
    public string CarName
    {
        get { return carName; }
    }

    public int CarPrice
    {
        get { return carPrice; }
    }

    public bool CarIsUnlocked
    {
        get {
            return carIsUnlocked;
        }
    }

    public bool CustomizationsUnlocked
    {
        get
        {
            return customizationsUnlocked;
        }
    }

    public int CustomizationsUnlockPrice
    {
        get
        {
            return customizationsUnlockPrice;
        }
    }

    public int EnginePowerUpgradeID
    {
        get
        {
            return enginePowerUpgradeID;
        }
    }

    public int EnginePowerUpgradePrice
    {
        get
        {
            // Looks up the price at the current tier, so at tier 3 the array needs four entries or
            // an IndexOutOfRangeException is thrown.
            return engineUpgradePrice[EnginePowerUpgradeID];
        }
    }

    public bool EnginePowerMaxedOut
    {
        get
        {
            // Tier 3 is the top tier, matching the Range(0,3) on the field and the >= 3 checks in
            // the upgrade methods.
            return enginePowerUpgradeID == 3;
        }
    }

    public int SteeringUpgradeID
    {
        get
        {
            return steeringUpgradeID;
        }
    }

    public bool SteeringMaxedOut
    {
        get
        {
            return steeringUpgradeID == 3;
        }
    }

    public int SteeringUpgradePrice
    {
        get
        {
            return steeringUpgradePrice[SteeringUpgradeID];
        }
    }

    public int StabilityUpgradeID
    {
        get
        {
            return stabilityUpgradeID;
        }
    }

    public bool StabilityMaxedOut
    {
        get
        {
            return stabilityUpgradeID == 3;
        }
    }

    public int StabilityUpgradePrice
    {
        get
        {
            return stabilityUpgradePrice[StabilityUpgradeID];
        }
    }

    public int NitroUpgradePrice
    {
        get
        {
            return nitroUpgradePrice[NitroUpgradeID];
        }
    }

    public bool NitroMaxedOut
    {
        get
        {
            return nitroUpgradeID == 3;
        }
    }

    public int NitroUpgradeID
    {
        get
        {
            return nitroUpgradeID;
        }
    }

    public int CarColorID
    {
        get
        {
            return carColorID;
        }
        set
        {
            carColorID = value;
            // Logs the new value and marks the asset dirty. Nothing is written until TrySave,
            // SaveCarData or OnDisable runs.
            Debug.Log(CarColorID);
            needSave = true;
        }
    }

    public int CarPaintID
    {
        get
        {
            return carPaintID;
        }
        set
        {

            carPaintID = value;
            Debug.Log(CarPaintID);
            needSave = true;
        }
    }

    public CarPaint GetCarPaint
    {
        get
        {
            // Resolves the selected paint through CarPaintID; an index outside paintJobs throws.
            return paintJobs[CarPaintID];
        }
    }

    public int GetCarPaintPrice(int _paintID)
    {
        // Reads the price of any paint by index, whether it is selected or not.
        return paintJobs[_paintID].Price;
    }

    public CarPaint[] GetCarPaintS
    {
        get
        {
            return paintJobs;
        }
    }


    public Texture2D GetCarPaintTexture(int _paintID)
    {
        return paintJobs[_paintID].paintJob;
    }

    public Material CarMaterial
    {
        get
        {
            return mtl_Chassis;
        }
    }

    /// <summary>
    /// Only records the selection and marks it dirty; the unlock state is kept separately through
    /// UnlockWheel and IsWheelUnlocked.
    /// </summary>
    public int WheelsID { get { return wheelsID; } set { wheelsID = value; needSave = true; } }

    public bool IsWheelUnlocked(int _wheelsID)
    {
        return wheelUnlocked[_wheelsID];
    }

    public void UnlockWheel(int _wheelID)
    {
        wheelUnlocked[_wheelID] = true;
        needSave = true;
    }

    public void OnEnable()
    {
        // Loading on enable replaces the values set in the inspector with the stored record. When
        // no record exists yet, the current values are saved as the first one.
        LoadCarData();
    }

    public void OnApplicationQuit()
    {
        SaveCarData();
    }

    /// <summary>
    /// Unity sends OnApplicationQuit to MonoBehaviours only; an asset is disabled when the player
    /// quits, so the quit-time save runs here.
    /// </summary>
    public void OnDisable()
    {
        SaveCarData();
    }

    public void UnlockCustomization()
    {
        customizationsUnlocked = true;
        needSave = true;
    }

    public void UnlockCar()
    {
        carIsUnlocked = true;
        needSave = true;
        Debug.Log("Car is unlocked");
    }

    public void UnlockPaintJob(int _painID)
    {
        // The lock state lives inside the CarPaint entry itself, so this changes the shared array
        // element in place.
        paintJobs[_painID].Unlock();
        needSave = true;
    }

    public float SuspensionDistance { get { return suspDistance; } set { suspDistance = value; needSave = true; } }
    public float SuspensionSpringForce { get { return suspSpringForce; } set { suspSpringForce = value; needSave = true; } }
    public float SuspensionSpringDamper { get { return suspSpringDamper; } set { suspSpringDamper = value; needSave = true; } }

    public float CamberFront { get { return camberFront; } set { camberFront = value; needSave = true; } }
    public float CamberRear { get { return camberRear; } set { camberRear = value; needSave = true; } }



    /// <summary>
    /// Checks an engine upgrade without applying it. Example with prices [100,200,300] and tier 1:
    /// 250 coins gives upgradePrice 200, "canUpgrade" and true. At tier 2 with 250 coins it gives
    /// price 300, "noEnoughCash" and false.
    /// </summary>
    public bool TryUpgradePowerEngine(int coinsCount, out string feedback, out int upgradePrice)
    {
        // Assigns the out price before any early return, and yields 0 when the tier is past the
        // end of the price table.
        if (enginePowerUpgradeID < engineUpgradePrice.Length)
            upgradePrice = engineUpgradePrice[enginePowerUpgradeID];
        else
            upgradePrice = 0;

        // The maxed-out test comes before the price lookup on the next check, so that lookup only
        // runs for tiers 0 to 2.
        if (enginePowerUpgradeID >= 3)
        {
            feedback = "upgradeMaxedOut";
            return false;
        }

        if (coinsCount < engineUpgradePrice[enginePowerUpgradeID])
        {
            feedback = "noEnoughCash";
            return false;
        }

        // At tier 2 a purchase reaches tier 3, so the caller gets "toBeMaxedOut" instead of
        // "canUpgrade".
        if (enginePowerUpgradeID == 2)
        {
            feedback = "toBeMaxedOut";
        }
        else
        {
            feedback = "canUpgrade";
        }

        // No state changes here. Taking the coins and calling UpgradePowerEngine are separate
        // steps for the caller.
        return true;
    }

    public void UpgradePowerEngine()
    {
        // Refuses to go past tier 3 and only logs, so calling it once too often leaves the tier
        // unchanged.
        if (enginePowerUpgradeID >= 3)
        {
            Debug.Log("The engine upgrade is already maxed out! This is probably a bug!");
            return;
        }

        enginePowerUpgradeID++;
        needSave = true;
    }

    /// <summary>
    /// Same checks, feedback strings and ordering as TryUpgradePowerEngine, applied to
    /// steeringUpgradeID and steeringUpgradePrice.
    /// </summary>
    public bool TryUpgradeSteering(int coinsCount, out string feedback, out int upgradePrice)
    {
        if (steeringUpgradeID < steeringUpgradePrice.Length)
            upgradePrice = steeringUpgradePrice[steeringUpgradeID];
        else
            upgradePrice = 0;

        if (steeringUpgradeID >= 3)
        {
            feedback = "upgradeMaxedOut";
            return false;
        }

        if (coinsCount < steeringUpgradePrice[steeringUpgradeID])
        {
            feedback = "noEnoughCash";
            return false;
        }

        if (steeringUpgradeID == 2)
        {
            feedback = "toBeMaxedOut";
        }
        else
        {
            feedback = "canUpgrade";
        }

        return true;
    }

    public void UpgradeSteering()
    {
        if (steeringUpgradeID >= 3)
        {
            Debug.Log("The steering upgrade is already maxed out! This is probably a bug!");
            return;
        }

        steeringUpgradeID++;
        needSave = true;
    }

    /// <summary>
    /// Same pattern as the engine check, for stabilityUpgradeID and stabilityUpgradePrice.
    /// </summary>
    public bool TryUpgradeStability(int coinsCount, out string feedback, out int upgradePrice)
    {
        if (stabilityUpgradeID < stabilityUpgradePrice.Length)
            upgradePrice = stabilityUpgradePrice[stabilityUpgradeID];
        else
            upgradePrice = 0;

        if (stabilityUpgradeID >= 3)
        {
            feedback = "upgradeMaxedOut";
            return false;
        }

        if (coinsCount < stabilityUpgradePrice[stabilityUpgradeID])
        {
            feedback = "noEnoughCash";
            return false;
        }

        if (stabilityUpgradeID == 2)
        {
            feedback = "toBeMaxedOut";
        }
        else
        {
            feedback = "canUpgrade";
        }

        return true;
    }

    public void UpgradeStability()
    {
        if (stabilityUpgradeID >= 3)
        {
            Debug.Log("The stability upgrade is already maxed out! This is probably a bug!");
            return;
        }

        stabilityUpgradeID++;
        needSave = true;
    }

    /// <summary>
    /// Same pattern as the engine check, for nitroUpgradeID and nitroUpgradePrice.
    /// </summary>
    public bool TryUpgradeNitro(int coinsCount, out string feedback, out int upgradePrice)
    {
        if (nitroUpgradeID < nitroUpgradePrice.Length)
            upgradePrice = nitroUpgradePrice[nitroUpgradeID];
        else
            upgradePrice = 0;

        if (nitroUpgradeID >= 3)
        {
            feedback = "upgradeMaxedOut";
            return false;
        }

        if (coinsCount < nitroUpgradePrice[nitroUpgradeID])
        {
            feedback = "noEnoughCash";
            return false;
        }

        if (nitroUpgradeID == 2)
        {
            feedback = "toBeMaxedOut";
        }
        else
        {
            feedback = "canUpgrade";
        }

        return true;
    }

    public void UpgradeNitro()
    {
        if (nitroUpgradeID >= 3)
        {
            Debug.Log("The nitro upgrade is already maxed out! This is probably a bug!");
            return;
        }

        nitroUpgradeID++;
        needSave = true;
    }

    /// <summary>
    /// Writes only when needSave is set, so calling it after each change is cheap when nothing
    /// changed.
    /// </summary>
    public void TrySave()
    {
        Debug.Log("Attempt saving");
        if (needSave)
        {
            Debug.Log("Need save");
            SaveCarData();
        }
    }

    public void ResetCarData()
    {
        // Only the car with ID 0 comes back unlocked; every other car is locked again.
        carIsUnlocked = carID == 0 ? true : false;
        enginePowerUpgradeID = 0;
        steeringUpgradeID = 0;
        stabilityUpgradeID = 0;
        nitroUpgradeID = 0;
        carColorID = 0;
        carPaintID = 0;
        wheelsID = 0;
        // These go through the properties, which also set needSave. The direct field writes above
        // do not set it. Camber and the customization flag are not changed here.
        SuspensionDistance = 0.15f;
        SuspensionSpringDamper = 1250;
        SuspensionSpringForce = 12500;

        // A manual index runs alongside the foreach because the loop variable cannot be assigned.
        // Afterward only wheel 0 is unlocked.
        int i = 0;
        foreach (bool _wheel in wheelUnlocked)
        {
            wheelUnlocked[i] = i == 0 ? true : false;
            i++;
        }

        i = 0;
        foreach (CarPaint _paint in paintJobs)
        {
            // After this loop only paint 0 is unlocked.
            paintJobs[i].IsLocked = i == 0 ? false : true;
            i++;
        }
    }

    /* Methods for data saving  ===================================================*/

    public void LoadCarData()
    {
        // When no record exists for this CarID, the current asset values are written as the first
        // record and kept as they are.
        if (!DataSerializer.HasCarDataRecord(CarID))
        {
            SaveCarData();
            return;
        }

        CarDataS carData;
        DataSerializer.LoadCarData(CarID, out carData);
        // Overwrites every persistent field, carID included, with the values from the record
        // loaded for this same ID.
        Deserialize(carData);
    }

    public void SaveCarData()
    {
        Debug.Log("SAVING");

        if (CarID.ToString() == string.Empty)
        {
            Debug.LogError("Car ID couldn't be empty string");
            return;
        }

        // Each save builds a new CarDataS, fills it from the fields and hands it to DataSerializer
        // under CarID.
        CarDataS carData = new CarDataS();
        Serialize(carData);
        DataSerializer.SaveCarData(CarID, carData);
        // Cleared only after the write call returns, so an early return above leaves the flag as
        // it was.
        needSave = false;
    }

    public void Serialize(CarDataS carData)
    {
        carData.carID               = carID;
        carData.carName             = carName;
        carData.carIsUnlocked       = carIsUnlocked;
        carData.customizationsUnlocked          = customizationsUnlocked;
        carData.customizationsUnlockPrice       = customizationsUnlockPrice;
        carData.enginePowerUpgradeID            = enginePowerUpgradeID;
        carData.steeringUpgradeID               = steeringUpgradeID;
        carData.stabilityUpgradeID              = stabilityUpgradeID;
        carData.nitroUpgradeID                  = nitroUpgradeID;
        carData.carColorID                      = carColorID;
        carData.carPaintID                      = carPaintID;
        carData.wheelsID                        = wheelsID;
        // Arrays are reference types, so the DTO and this asset share the same wheelUnlocked array
        // instead of a copy.
        carData.wheelUnlocked                   = wheelUnlocked;
        carData.suspDistance                    = suspDistance;
        carData.suspSpringForce                 = suspSpringForce;
        carData.suspSpringDamper                = suspSpringDamper;
        carData.camberFront                     = camberFront;
        carData.camberRear                      = camberRear;
    }

    public void Deserialize(CarDataS carData)
    {
        carID                                   = carData.carID;
        carName                                 = carData.carName;
        carIsUnlocked                           = carData.carIsUnlocked;
        customizationsUnlocked                  = carData.customizationsUnlocked;
        customizationsUnlockPrice               = carData.customizationsUnlockPrice;
        enginePowerUpgradeID                    = carData.enginePowerUpgradeID;
        steeringUpgradeID                       = carData.steeringUpgradeID;
        stabilityUpgradeID                      = carData.stabilityUpgradeID;
        nitroUpgradeID                          = carData.nitroUpgradeID;
        carColorID                              = carData.carColorID;
        carPaintID                              = carData.carPaintID;
        wheelsID                                = carData.wheelsID;
        // Takes the stored array as it is, so its length now comes from the saved data.
        wheelUnlocked                           = carData.wheelUnlocked;
        suspDistance                            = carData.suspDistance;
        suspSpringForce                         = carData.suspSpringForce;
        suspSpringDamper                        = carData.suspSpringDamper;
        camberFront                             = carData.camberFront;
        camberRear                              = carData.camberRear;
    }

    private static CarData instance;
    /// <summary>
    /// Returns the asset for the car chosen in GameData. GameData.CarID starts at 0, while the
    /// resource file numbers start at 1 and use two digits.
    /// </summary>
    public static CarData Current 
    {
        get
        {
            // Unity's overloaded bool check treats a destroyed asset the same as null, so that
            // case also reloads.
            if (!instance)
            {
                // Example: GameData.CarID 4 gives "05" and loads "Data/CarData/CarData_05"; CarID
                // 11 gives "12".
                string index = (GameData.CarID + 1).ToString().PadLeft(2, '0');
                instance = Resources.Load("Data/CarData/CarData_" + index) as CarData;
            }
            // The cached asset is returned even after GameData.CarID changes. It reloads only
            // after the setter assigns null or the asset is destroyed.
            return instance;
        }
        set 
        {
            instance = value;
        }
    }
}

/* Car Data Structures  ==========================================================================*/
[System.Serializable]
public class CarDataS
{
    /// <summary>
    /// CarDataS mirrors the persisted subset of CarData for DataSerializer. The Header attributes
    /// here only group fields in the inspector.
    /// </summary>
    [SerializeField]       public int         carID;
    [SerializeField]       public string      carName;
    [SerializeField]       public bool        carIsUnlocked;
    [SerializeField]       public bool        customizationsUnlocked;
    [SerializeField]       public int         customizationsUnlockPrice;
    
    [Header("ENGINE POWER =================")]
    [SerializeField]       public int         enginePowerUpgradeID;
    [Header("STABILITY  ===================")]
    [SerializeField]       public int         steeringUpgradeID;
    [Header("STABILITY  ===================")]
    [SerializeField]       public int         stabilityUpgradeID;
    [Header("NITRO    =====================")]
    [SerializeField]       public int         nitroUpgradeID;
    [Header("CAR COLORS   =================")]
    [SerializeField]       public int         carColorID = 0;
    [SerializeField]       public int         carPaintID = 0;
    
    [Header("CAR WHEELS   =================")]
    [SerializeField]       public int         wheelsID = 0;
    [SerializeField]       public bool[]      wheelUnlocked;
    
    [Header("SUSPENSION ===================")]
    [SerializeField]       public float       suspDistance;
    [SerializeField]       public float       suspSpringForce;
    [SerializeField]       public float       suspSpringDamper;
    [Header("CAMBER   =====================")]
    [SerializeField]       public float       camberFront = 0;
    [SerializeField]       public float       camberRear = 0;
}
