/*
 * Checks the game's rules on a fresh game that the World base class starts before each test, using
 * that test's own save folder. The rules covered are upgrade prices and their feedback, coin
 * spending, controller and anti-aliasing settings, saving across a restart, and time and number
 * formats. The tests read static game state such as CarData.Current and GameData.Coins, so each
 * result depends on that fresh start.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The rules under the garage jobs: upgrades, coins, settings, saves, formats.</summary>
public class RulesTests : World
{
    /// <summary>
    /// Matches the shape of the car's TryUpgrade methods, so all four upgrade kinds can share one
    /// table.
    /// </summary>
    delegate bool TryUpgrade(int coins, out string feedback, out int price);

    /// <summary>
    /// Packs the bool result and both out values into one tuple, so a single Assert.Equal checks
    /// all three.
    /// </summary>
    static (bool, string, int) Ask(TryUpgrade ask, int coins) => (ask(coins, out string feedback, out int price), feedback, price);

    [Fact]
    public void EachUpgradeCanBeBoughtToLevelThreeThenIsMaxed()
    {
        CarData car = CarData.Current;
        // Each row holds the query, the purchase, a level reader and the three expected prices in
        // order.
        var kinds = new (TryUpgrade ask, Action buy, Func<int> level, int[] prices)[] {
            (car.TryUpgradePowerEngine, car.UpgradePowerEngine, () => car.EnginePowerUpgradeID, new[] { 50, 150, 300 }),
            (car.TryUpgradeSteering, car.UpgradeSteering, () => car.SteeringUpgradeID, new[] { 40, 120, 250 }),
            (car.TryUpgradeStability, car.UpgradeStability, () => car.StabilityUpgradeID, new[] { 30, 100, 200 }),
            (car.TryUpgradeNitro, car.UpgradeNitro, () => car.NitroUpgradeID, new[] { 25, 80, 160 }) };
        foreach (var (ask, buy, level, prices) in kinds)
        {
            for (int i = 0; i < 3; i++)
            {
                // One coin short must fail but still report the price; for example, the engine at
                // level 0 with 49 coins gives (false, "noEnoughCash", 50).
                Assert.Equal((false, "noEnoughCash", prices[i]), Ask(ask, prices[i] - 1));
                // The exact price succeeds, and the third purchase reports "toBeMaxedOut" instead
                // of "canUpgrade".
                Assert.Equal((true, i == 2 ? "toBeMaxedOut" : "canUpgrade", prices[i]), Ask(ask, prices[i]));
                buy();
                Assert.Equal(i + 1, level());
            }
            // At level 3, even 100000 coins gets "upgradeMaxedOut" with a price of 0.
            Assert.Equal((false, "upgradeMaxedOut", 0), Ask(ask, 100000));
            // A further purchase at the maximum must leave the level at 3.
            buy();
            Assert.Equal(3, level());
        }
    }

    [Fact]
    public void CarDataSavedOnQuitIsReadBackOnTheNextStart()
    {
        Run("tap btn_LoadLevels");
        CarData car = CarData.Current;
        car.UpgradeNitro();
        car.UnlockWheel(2);
        car.WheelsID = 2;
        car.CarColorID = 3;
        car.SuspensionSpringDamper = 4200f;
        car.CamberRear = -4f;
        // Restart quits, which saves, then starts again on the same folder, so the car must be
        // read again from CarData.Current.
        Restart();
        car = CarData.Current;
        Assert.Equal((1, 2, true, 3, 4200f, -4f),
            (car.NitroUpgradeID, car.WheelsID, car.IsWheelUnlocked(2), car.CarColorID, car.SuspensionSpringDamper, car.CamberRear));
    }

    [Fact]
    public void SpendingDropsTheSignAndStopsAtZero()
    {
        // A negative amount still takes coins off, so 70 left after -30 means a fresh game starts
        // with 100.
        GameData.CoinsSpent(-30);
        Assert.Equal(70, GameData.Coins);
        // 500 is more than the 70 left, so the balance stops at 0 instead of going to -430.
        GameData.CoinsSpent(500);
        Assert.Equal(0, GameData.Coins);
        // The value of 0 must also be the one written to the saved game data.
        DataSerializer.LoadGameData(out GameDataS saved);
        Assert.Equal(0, saved.coins);
    }

    [Fact]
    public void ControllersMapToTheCarControllerSettings()
    {
        RCC_Settings rcc = RCC_Settings.Instance;
        Settings.SetController(2);
        // Controller 2 means Mobile with the steering wheel and no accelerometer, while 0 means
        // Custom with both off.
        Assert.Equal((RCC_Settings.ControllerType.Mobile, false, true),
            (rcc.controllerType, rcc.useAccelerometerForSteering, rcc.useSteeringWheelForSteering));
        Settings.SetController(0);
        Assert.Equal((RCC_Settings.ControllerType.Custom, false, false),
            (rcc.controllerType, rcc.useAccelerometerForSteering, rcc.useSteeringWheelForSteering));
    }

    [Fact]
    public void AntiAliasingStepsMapToSampleCounts()
    {
        // Step 1 gives 2 samples, and step 0 turns anti-aliasing off.
        Settings.SetAA(1);
        Assert.Equal(2, QualitySettings.antiAliasing);
        Settings.SetAA(0);
        Assert.Equal(0, QualitySettings.antiAliasing);
    }

    [Fact]
    public void SavedSettingsAreReadBackAndShownOnTheNextStart()
    {
        Settings.SetController(2);
        Settings.SetAA(1);
        Settings.SetCarSFXVolume(0.4f);
        Settings.SaveChanges();
        Restart();
        Assert.Equal((2, 1, 0.4f), (Settings.Instance.controllerID, Settings.Instance.AA, Settings.Instance.carSfxVolume));
        // The restored values must also show in the UI, not just in Settings.
        Assert.True(Get<UnityEngine.UI.Toggle>("tgl_SteeringWheel").isOn);
        Assert.Equal(0.4f, Get<UnityEngine.UI.Slider>("sld_CarSfx").value);
    }

    [Fact]
    public void TimesShowMinutesSecondsAndMilliseconds()
    {
        // Minutes are not padded, and 720 seconds gives "12 : 00 : 000", so minutes never roll
        // over into hours.
        Assert.Equal("0 : 00 : 001", Misc.FormatTime(0.001f));
        Assert.Equal("0 : 59 : 999", Misc.FormatTime(59.999f));
        Assert.Equal("1 : 05 : 250", Misc.FormatTime(TimeSpan.FromSeconds(65.25)));
        Assert.Equal("12 : 00 : 000", Misc.FormatTime(720f));
        // The short form drops milliseconds and cuts rather than rounds, so 59.9 gives "0:59".
        Assert.Equal("0:59", Misc.FormatTimeShort(59.9f));
        Assert.Equal("10:05", Misc.FormatTimeShort(605f));
    }

    [Theory]
    [InlineData(999, "999")]
    [InlineData(1000, "1,000")]
    [InlineData(1000000, "1,000,000")]
    public void PointsAndCashAreGroupedInThousands(int value, string shown)
    {
        // Points and cash share the same comma grouping.
        Assert.Equal(shown, Misc.FormatPoints(value));
        Assert.Equal(shown, Misc.FormatCash(value));
    }
}
