// The Unity player's start: the build list, the car prefab, then the first scene.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Boot
{
    /// <summary>Tests call Player.Reset() and set Application.persistentDataPath first.</summary>
    public static void Start()
    {
        Commands.Reset();
        // Before any CarData loads: its "car" field names this prefab.
        Player.Prefab("Prefabs/Car", Scenes.CarPrefab);

        Player.AddScene("Init", Scenes.Init);
        Player.AddScene("Garage", Scenes.Garage);
        Player.AddScene("Levels", Scenes.Levels);
        // One race scene per track asset in TrackID order: track 1 at index 3 (LevelsMenu.OnLoadLevel).
        // Loading the tracks here runs their OnEnable, which reads (or writes) their save records.
        foreach (Track track in Resources.LoadAll<Track>("Data/TracksData").OrderBy(t => t.TrackID))
        {
            int id = track.TrackID;
            Player.AddScene("Track_" + id.ToString("00"), () => Scenes.Race(id));
        }

        // The first scene runs until it has settled (Init hands on to the garage, whose Starts fill the menu).
        SceneManager.LoadScene(0);
        Commands.Run("wait 0.5");
    }
}
