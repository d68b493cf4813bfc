/*
 * Holds player settings in one ScriptableObject asset loaded from Resources and saved through
 * DataSerializer as a SettingsData record. The static setters write to that asset, and most also
 * push the value into RCC_Settings, AudioManager or QualitySettings. None of the setters saves, so
 * Save or SaveChanges must follow to persist. Loading restores only the fields and does not
 * reapply them to those systems.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenuAttribute(fileName = "Settings", menuName = "CUSTOM/Settings", order = 5)]
public class Settings : ScriptableObject
{
    private static Settings settings;

    private RCC_Settings RCCSettingsInstance;

    [SerializeField][Range(0, 2)] public int controllerID;
    [SerializeField] public bool sfx;
    [SerializeField] public bool audio;
    [SerializeField][Range(0, 2)] public int AA;
    [SerializeField][Range(0f, 1f)] public float sfxVolume = 1f;
    [SerializeField][Range(0f, 1f)] public float carSfxVolume = 1f;
    [SerializeField][Range(0f, 1f)] public float uiSfxVolume = 1f;
    [SerializeField][Range(0f, 1f)] public float audioVolume = 1f;

    public static Settings Instance
    {
        get
        {
            if(!settings)
            {
                // Loaded on first access and cached; it is null if no Settings asset exists at
                // that Resources path.
                settings = Resources.Load<Settings>("Data/Settings/Settings");
            }
            return settings;
        }
    }

    private RCC_Settings RCCSettings
    {
        get
        {
            if (RCCSettingsInstance == null)
            {
                RCCSettingsInstance = RCC_Settings.Instance;
            }
            return RCCSettingsInstance;
        }
    }

    private void OnEnable()
    {
        // Load works on Instance through the static accessor, not on this object directly.
        Load();
    }

    public static void SetController(int id)
    {
        // An id other than 0, 1 or 2 is stored but leaves RCC_Settings unchanged; the Range
        // attribute only limits the inspector.
        Instance.controllerID = id;

        if (id == 0)            //Controller is Custom, which is default
        {
            RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Custom;
            RCC_Settings.Instance.useAccelerometerForSteering = false;
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
        }
        else if(id == 1)       //Controller is Tilt
        {
            RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
            RCC_Settings.Instance.useAccelerometerForSteering = true;
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
        }
        else if(id == 2)        //Controller is SteeringWheel
        {
            RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
            RCC_Settings.Instance.useAccelerometerForSteering = false;
            RCC_Settings.Instance.useSteeringWheelForSteering = true;
        }
        Debug.Log(id + " | " + RCC_Settings.Instance.controllerType);
    }

    public static void SetSFXVolume(float _volume)
    {
        Instance.sfxVolume = _volume;
        AudioManager.AdjustSFXVolume(_volume);
    }

    public static void SetCarSFXVolume(float _volume)
    {
        // Only stored; unlike the other volume setters, nothing is forwarded.
        Instance.carSfxVolume = _volume;
    }

    public static void SetAudioVolume(float _volume)
    {
        Instance.audioVolume = _volume;
        AudioManager.AdjustMusicVolume(_volume);
    }

    public static void SetAA(int _value)
    {
        Instance.AA = _value;
        // Maps the 0–2 index to 0, 2 or 4 antialiasing samples; any other value is stored without
        // touching QualitySettings.
        if (_value == 0)
        {
            QualitySettings.antiAliasing = 0;
        }
        else if (_value == 1)
        {
            QualitySettings.antiAliasing = 2;
        }
        else if (_value == 2)
        {
            QualitySettings.antiAliasing = 4;
        }
    }

    public static void SaveChanges()
    {
        Save();
    }

    public static void Load()
    {
        // With no saved record yet, the asset's current values are written out as the first record
        // instead of loading.
        if(!DataSerializer.HasGameSettingsRecord)
        {
            Save();
            return;
        }

        SettingsData tData;
        DataSerializer.LoadGameSettings(out tData);

        Deserialize(tData);
    }
    public static void Save()
    {
        SettingsData tData = new SettingsData();

        // Serialize and Deserialize copy the same eight fields in opposite directions, so a field
        // added to one must also be added to the other and to SettingsData.
        Serialize(tData);

        DataSerializer.SaveGameSettings(tData);
    }

    private static void Serialize(SettingsData sData)
    {
        sData.controllerID = Instance.controllerID;

        sData.sfx = Instance.sfx;
        sData.sfxVolume = Instance.sfxVolume;
        sData.carSfxVolume = Instance.carSfxVolume;
        sData.uiSfxVolume = Instance.uiSfxVolume;

        sData.audio = Instance.audio;
        sData.audioVolume = Instance.audioVolume;

        sData.AA = Instance.AA;
    }

    private static void Deserialize(SettingsData sData)
    {
        Instance.controllerID = sData.controllerID;

        Instance.sfx = sData.sfx;
        Instance.sfxVolume = sData.sfxVolume;
        Instance.carSfxVolume = sData.carSfxVolume;
        Instance.uiSfxVolume = sData.uiSfxVolume;

        Instance.audio = sData.audio;
        Instance.audioVolume = sData.audioVolume;

        Instance.AA = sData.AA;
    }
}
