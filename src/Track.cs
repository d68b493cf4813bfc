/*
 * Stores one track's race rules and the player's progress on it as a ScriptableObject. The saved
 * part is mirrored in TrackS and stored through DataSerializer under TrackID. OnEnable loads the
 * saved record and OnDisable writes it back while needToBeSaved is set; InitCompleteData, Failed
 * and UnlockTrack save immediately. A finished run goes through InitCompleteData, which grades it
 * from zero to five stars against the target arrays according to trackType. Target arrays, price,
 * laps and play-time limits come from the asset itself and are not part of the saved record.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "Track", menuName = "CUSTOM/Create Track Data Container", order = 4)]
public class Track : ScriptableObject
{
    /// <summary>
    /// This is the default bestTime and the value the reset writes back, so any first finish under
    /// 300 counts as a new record.
    /// </summary>
    public static float maxTime = 300f;

    [SerializeField] public float maxPlayTimeTime;
    [SerializeField] public float maxPlayTimeDrift;

    [SerializeField] public int lapsToComplete;

    [SerializeField] private int bestScore;
    [SerializeField] private int bestStarsTime;
    [SerializeField] private int bestStarsDrift;
    [SerializeField] private int timesPlayedTime;
    [SerializeField] private int timesPlayedDrift;
    [SerializeField] private TrackType trackType;
    [SerializeField] private TimeAttackMode timeAttackMode;
    [SerializeField] public int TrackID;

    [SerializeField] private bool isLocked;
    [SerializeField] private float currentTime;
    [SerializeField] private int currentScore;
    [SerializeField] private int currentSessionStars;
    [SerializeField] private bool newRecord;
    [SerializeField] private float[] targetTimes = new float[5];
    [SerializeField] private int[] targetScore = new int[5];
    [SerializeField] private int[] targetCoins = new int[5];
    [SerializeField] private float bestTime = maxTime;                    //There is no factor of Stars, because you don't get stars until you finish the session
    [SerializeField] private int trackPrice = 5000;

    private bool needToBeSaved = true;

    /// <summary>
    /// Id 0, 1 or 2 replaces the time, score or coin targets with five zeros; any other id does
    /// nothing.
    /// </summary>
    public void InitArrays(int id)
    {
        if(id == 0) //Time
        {
            targetTimes = new float[5];
        }
        else if(id == 1)    //Score
        {
            targetScore = new int[5];
        }
        else if(id == 2)    //Coins
        {
            targetCoins = new int[5];
        }
    }

    public void InitCompleteData(float _time, int _score)
    {
        switch (trackType)
        {
            case TrackType.bestTime:

                currentTime = _time;

                // Only a strictly lower time counts: matching the best time is not a new record.
                if (_time < bestTime)
                {
                    bestTime = _time;
                    newRecord = true;
                }
                else
                {
                    newRecord = false;
                }

                // targetTimes runs from loosest at index 0 to tightest at index 4. For example,
                // with {120, 100, 90, 80, 70}, a time of 85 is above 80 and at most 90, giving 3
                // stars; anything over 120 gives 0.
                if (_time <= targetTimes[4])
                {
                    currentSessionStars = 5;
                }
                else if (_time > targetTimes[4] && _time <= targetTimes[3])
                {
                    currentSessionStars = 4;
                }
                else if (_time > targetTimes[3] && _time <= targetTimes[2])
                {
                    currentSessionStars = 3;
                }
                else if (_time > targetTimes[2] && _time <= targetTimes[1])
                {
                    currentSessionStars = 2;
                }
                else if (_time > targetTimes[1] && _time <= targetTimes[0])
                {
                    currentSessionStars = 1;
                }
                else
                {
                    currentSessionStars = 0;
                }

                
                // Best stars only ever rise; a worse session leaves them unchanged.
                if(currentSessionStars > bestStarsTime)
                {
                    bestStarsTime = currentSessionStars;
                }

                timesPlayedTime++;

                break;
            case TrackType.highScore:

                currentScore = _score;
                
                if(currentScore > bestScore)
                {
                    bestScore = currentScore;
                    newRecord = true;
                }
                else
                {
                    newRecord = false;
                }

                // targetScore runs the other way, rising from index 0 to 4. With {1000, 2000,
                // 3000, 4000, 5000}, a score of 2500 gives 2 stars, 5000 or more gives 5, and
                // anything under 1000 gives 0.
                if (currentScore >= targetScore[0] && currentScore < targetScore[1])
                {
                    currentSessionStars = 1;
                }
                else if (currentScore >= targetScore[1] && currentScore < targetScore[2])
                {
                    currentSessionStars = 2;
                }
                else if (currentScore >= targetScore[2] && currentScore < targetScore[3])
                {
                    currentSessionStars = 3;
                }
                else if (currentScore >= targetScore[3] && currentScore < targetScore[4])
                {
                    currentSessionStars = 4;
                }
                else if(currentScore >= targetScore[4])
                {
                    currentSessionStars = 5;
                }
                else
                {
                    currentSessionStars = 0;
                }

                if (currentSessionStars > bestStarsDrift)
                {
                    bestStarsDrift = currentSessionStars;
                }

                timesPlayedDrift++;

                break;
        }
        // Saves for both modes; a trackType that matches neither case only saves, leaving the
        // session values untouched.
        Save();
    }

    public void Failed()
    {
        Debug.Log("Crashed- increase times played");
        // Any type other than bestTime counts as a drift play.
        if(trackType == TrackType.bestTime)
        {
            timesPlayedTime++;
        }
        else
        {
            timesPlayedDrift++;
        }

        Save();

    }

    /// <summary>
    /// Clears only the per-session values; best results, counts and lock state are kept.
    /// </summary>
    private void ResetAfterEachSession()
    {
        currentTime = 0f;
        currentScore = 0;
        currentSessionStars = 0;

        newRecord = false;
    }

    public void RestValues()
    {
        // Tracks with id 3 or lower become free and unlocked; others become locked but keep their
        // asset price. Nothing is saved here, so the reset values are written on the next Save or
        // OnDisable.
        if (TrackID <= 3)
        {
            isLocked = false;
            trackPrice = 0;
        }
        else
        {
            isLocked = true;
        }

        bestTime = maxTime;
        bestScore = 0;
        bestStarsTime = 0;
        bestStarsDrift = 0;
        currentTime = 0f;
        currentScore = 0;
        currentSessionStars = 0;
        timesPlayedTime = 0;
        timesPlayedDrift = 0;
        newRecord = false;
    }

    private void OnEnable()
    {
        Debug.Log("Enable");
        Load();
    }

    private void OnDisable()
    {
        Debug.Log("Disable");
        if (needToBeSaved)
        {
            Save();
        }
    }

    #region Getters and Setters

    public TrackType _TrackType
    {
        get
        {
            return trackType;
        }
        set
        {
            trackType = value;
        }
    }

    public TimeAttackMode _TimeAttackMode
    {
        get
        {
            return timeAttackMode;
        }
        set
        {
            timeAttackMode = value;
        }
    }
    public float[] TargetTimes
    {
        get
        {  
            // A null array is replaced by five zeros, so callers never get null.
            if(targetTimes == null)
            {
                targetTimes = new float[5];
                Debug.Log("Target times wasn't initialized");
            }
            return targetTimes;
        }
    }
    public int[] TargetScores
    {
        get
        {
            if (targetScore == null)
            {
                targetScore = new int[5];
                Debug.Log("Target score wasn't initialized");
            }

            return targetScore;
        }
    }
    public int[] TargetCoins
    {
        get
        {
            if (targetCoins == null)
            {
                targetCoins = new int[5];
                Debug.Log("Target coins wasn't initialized");
            }

            return targetCoins;
        }
    }

    public int TargetCoinsEarned
    {
        get
        {
            // Stars 1 to 5 map to targetCoins[0] to [4]: for example, 3 stars pays targetCoins[2],
            // and 0 stars pays nothing.
            return (currentSessionStars <= 0) ? 0 : targetCoins[currentSessionStars -1];
        }
    }

    public float BestTime
    {
        get
        {
            return bestTime;
        }
    }
    public float CurrentTime
    {
        get
        {
            return currentTime;
        }
    }
    public int BestScore
    {
        get
        {
            return bestScore;
        }
    }
    public int CurrentScore
    {
        get
        {
            return currentScore;
        }
    }
    public int StarsBestTime
    {
        get
        {
            return bestStarsTime;
        }
    }
    public int StarsBestDrift
    {
        get
        {
            return bestStarsDrift;
        }
    }
    public int StarsCurrent
    {
        get
        {
            return currentSessionStars;
        }
    }
    public int TimesPlayedTime
    {
        get
        {
            return timesPlayedTime;
        }
    }
    public int TimesPlayedDrift
    {
        get
        {
            return timesPlayedDrift;
        }
    }
    public bool IsLocked
    {
        get
        {
            return isLocked;
        }
    }
    public int TrackPrice
    {
        get
        {
            return trackPrice;
        }
    }

    public bool NewRecord
    {
        get
        {
            return newRecord;
        }
    }

    public float RaceTime
    {
        get
        {
            if (trackType == TrackType.bestTime)
            {
                // A time track's race limit is its one-star target, targetTimes[0], which is also
                // written into maxPlayTimeTime; other types use maxPlayTimeDrift as set on the
                // asset.
                maxPlayTimeTime = targetTimes[0];
                return maxPlayTimeTime;
            }
            else
            {
                return maxPlayTimeDrift;
            }
        }
    }
    #endregion

    public void UnlockTrack()
    {
        isLocked = false;
        // Saved at once, so the unlock persists without waiting for OnDisable.
        Save();
    }

    #region IO
    public void Load()
    {
        // A track with no saved record gets one written from the asset's current values instead of
        // loading.
        if (!DataSerializer.HasTrackRecord(TrackID))
        {
            Save();
            return;
        }

        TrackS tData;
        DataSerializer.LoadTrackData(TrackID, out tData);
        
        Deserialize(tData);
    }

    public void Save()
    {
        TrackS tData = new TrackS();

        Serialize(tData);

        DataSerializer.SaveTrackData(tData, TrackID);
    }

    private void Serialize(TrackS data)
    {
        // Only lock state, best results and play counts are saved; current-session values, targets
        // and price are not.
        data.isLocked = isLocked;
        data.bestTime = bestTime;
        data.bestScore = bestScore;
        data.bestStarsTime = bestStarsTime;
        data.bestStarsDrift = bestStarsDrift;
        data.timesPlayedTime = timesPlayedTime;
        data.timesPlayedDrift = timesPlayedDrift;
    }

    private void Deserialize(TrackS data)
    {
        isLocked = data.isLocked;
        bestTime = data.bestTime;
        bestScore = data.bestScore;
        bestStarsTime = data.bestStarsTime;
        bestStarsDrift = data.bestStarsDrift;
        timesPlayedTime = data.timesPlayedTime;
        timesPlayedDrift = data.timesPlayedDrift;
    }
    #endregion
}

[System.Serializable]
public class TrackS
{
    [SerializeField] public float bestTime;
    [SerializeField] public int bestScore;
    [SerializeField] public int bestStarsTime;
    [SerializeField] public int bestStarsDrift;
    [SerializeField] public int timesPlayedTime;
    [SerializeField] public int timesPlayedDrift;
    /// <summary>
    /// Defaults to locked, so a fresh TrackS reads as a locked track until values are copied in.
    /// </summary>
    [SerializeField] public bool isLocked = true;
}
