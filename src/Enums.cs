// The game's enums. The first member of each is its default value, and saved records and data
// assets store them as numbers, so the order matters.

// How a race session ended; playing until it does.
public enum CompletionState { playing, complete, crashed, timeIsUp }

// Time attack scores the best time, drift the high score.
public enum TrackType { bestTime, highScore }

// What ends a session on a track.
public enum TimeAttackMode { checkpoints, toFinishLine, laps, untilOut }

// Coin worth: single 1, doulbe 2, big 100 (GameManager.CoinCollected).
public enum CoinType { single, doulbe, big }

public enum CollectableType { coin, nitro }

// Kinds of bonus points passed to GameManager.AddOtherScore.
public enum ScoreType
{
    buildingDestroyed,
    lampPostDestroyed,
    nearMiss,
    objectPickUp,
    mulyiplierForFindingPowerUp,
    multiplierForOffRoad,
    trafficLightBroken,
    traficCarHit,
    treeDestroyed
}

public enum AdType { rewardedVideo, normalVIdeo, staticInterstitial }

// Why AdsManager could not play a video.
public enum VideoPlayFailReason { noInternet, notInitialized, noVideoLoaded, videoSkipped, videoFailed }

// Which view of the Garage scene opens after a race or the levels menu.
public enum GoToMenu { mainMenu, garage }

// The pending question of a confirmation dialog.
public enum ConfirmationType
{
    buyCar,
    buyRims,
    buyPaint,
    unlockTrack,
    upgradeEngine,
    upgradeSteering,
    upgradeStability,
    upgradeNitro,
    watchVideoForCoins
}

// The garage camera's views (CineCam).
public enum LookTarget { carMain, carGarage, paint, wheels }

// code lowers the object, animation enables its Animator (Unlocker).
public enum UnlockType { code, animation }
