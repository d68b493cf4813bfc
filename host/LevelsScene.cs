// Scene 2, Levels: LevelsMenu on the root object with a TrackUI card per track asset, the
// confirmation window and the EventSystem (the Notifier is kept from Init).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Levels()
    {
        // The root: TrackUI.TryUnlockTrack reaches LevelsMenu through transform.root.
        LevelsMenu menu = Cnv("LevelsMenu", null, true, typeof(LevelsMenu)).GetComponent<LevelsMenu>();
        Transform root = menu.transform;
        Set(menu, "txt_TotalGamesPlayed", Txt("txt_TotalGamesPlayed", root));
        Set(menu, "txt_TotalCrashes", Txt("txt_TotalCrashes", root));
        Set(menu, "txt_Coins", Txt("txt_Coins", root));
        Set(menu, "levelsScrollBar", Add<Scrollbar>("levelsScrollBar", root));
        Btn("btn_GoToGarage", root, menu.GoToGarage, "BACK");

        // LevelsMenu pairs cards with tracks by sorting the cards' names: Track_01, Track_02, ...
        Transform content = Ui("Tracks", root).transform;
        foreach (Track track in Resources.LoadAll<Track>("Data/TracksData"))
            Card(content, "Track_" + track.TrackID.ToString("00"));

        Modal();
        EventSystem();
    }

    static void Card(Transform parent, string name)
    {
        TrackUI card = Ui(name, parent, typeof(Image), typeof(TrackUI)).GetComponent<TrackUI>();
        Transform c = card.transform;
        Set(card, "ui_TrackImage", Img("ui_TrackImage", c));
        foreach (string text in new[] { "ui_TrackID", "ui_Track_Type", "ui_BestTime", "ui_TimedPlayedTime", "ui_Track_Type_Time",
                                        "ui_BestDrift", "ui_TimedPlayedDrift", "ui_Track_Type_Score" })
            Set(card, text, Txt(text, c));
        Transform starsTime = Ui("ui_StarsTime", c).transform, starsDrift = Ui("ui_StarsDrift", c).transform;
        Set(card, "ui_StarsTime", Many(5, i => Img("Star_" + i, starsTime)));
        Set(card, "ui_StarsDrift", Many(5, i => Img("Star_" + i, starsDrift)));
        Btn("btn_Time", c, () => card.LoadLevel("time"), "TIME ATTACK");
        Btn("btn_Drift", c, () => card.LoadLevel("drift"), "DRIFT");
        GameObject levelLock = Panel("levelLock", c, true);
        Set(card, "levelLock", levelLock);
        Txt("PRICE", levelLock.transform);
        Btn("btn_Unlock", levelLock.transform, card.TryUnlockTrack, "UNLOCK");
    }
}
