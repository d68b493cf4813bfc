using System.IO;
using UnityEngine;

/// <summary>
/// Keeps each saved record as one JSON file in Application.persistentDataPath: GameData,
/// Settings, CarData_[id] and Track_[id].
/// </summary>
public static class DataSerializer
{
    static string FilePath(string record)
    {
        return Path.Combine(Application.persistentDataPath, record + ".json");
    }

    static bool HasRecord(string record)
    {
        return File.Exists(FilePath(record));
    }

    static T Load<T>(string record)
    {
        return JsonUtility.FromJson<T>(File.ReadAllText(FilePath(record)));
    }

    static void Save(string record, object data)
    {
        // The folder is made on the first save.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath(record), JsonUtility.ToJson(data));
    }

    // Cars, by CarData.CarID
    public static bool HasCarDataRecord(int id)
    {
        return HasRecord("CarData_" + id);
    }

    public static void LoadCarData(int id, out CarDataS data)
    {
        data = Load<CarDataS>("CarData_" + id);
    }

    public static void SaveCarData(int id, CarDataS data)
    {
        Save("CarData_" + id, data);
    }

    // Game data
    public static bool HasGameDataRecord
    {
        get { return HasRecord("GameData"); }
    }

    public static void LoadGameData(out GameDataS data)
    {
        data = Load<GameDataS>("GameData");
    }

    public static void SaveGameData(GameDataS data)
    {
        Save("GameData", data);
    }

    // Settings
    public static bool HasGameSettingsRecord
    {
        get { return HasRecord("Settings"); }
    }

    public static void LoadGameSettings(out SettingsData data)
    {
        data = Load<SettingsData>("Settings");
    }

    public static void SaveGameSettings(SettingsData data)
    {
        Save("Settings", data);
    }

    // Tracks, by Track.TrackID
    public static bool HasTrackRecord(int id)
    {
        return HasRecord("Track_" + id);
    }

    public static void LoadTrackData(int id, out TrackS data)
    {
        data = Load<TrackS>("Track_" + id);
    }

    public static void SaveTrackData(TrackS data, int id)
    {
        Save("Track_" + id, data);
    }
}
