/*
 * Edits the round timer, faster bullet and faster ammunition spawn options kept in UserSettings,
 * using toggles and selection lists. Entering the GameplaySettings state loads each stored value
 * into its widget by matching it to an entry of a fixed option array. Exiting copies the selected
 * entries back and writes the init file, so selections persist only through StateExit. Resetting
 * writes defaults to UserSettings and refreshes the widgets without saving.
 */
using UnityEngine;
using Quantum.Retimed.Util;
using Quantum;

public class GameplaySettings : MonoBehaviour, IState
{
    /// <summary>
    /// The UISelection indexes go straight into these arrays in ApplySettings. Each widget's Items
    /// must therefore be built from the same array it is read back from.
    /// </summary>
    public static readonly int[] RoundKillCaps = {3,4,5,6,7,8,9,10 };
    public static readonly int[] RoundTimerLengths = { 2,3,4,5,6,7,8,9,10 };
    public static readonly int[] InitialDelays = {0,1,2,3,4,5,6,7,8,9,10,11,12 };
    public static readonly int[] SequentialDelays = { 5,10,20,30,40,50,60,90,120,150,180,210,240,270,300 };
    /// <summary>
    /// These values are shared by the bullet speed and ammunition spawn selections. Bullet speed
    /// labels them as percent, and ammunition spawn shows bare numbers.
    /// </summary>
    public static readonly float[] SpeedIncreases = { 1,2,3,5,7,10,15,20,25,30,40,50,75,100,150,200 };

    public int Priority => 50;

    public UIToggle       RoundTimer;
    public UISelection    TimerLength;

    public UIToggle       FasterBullets;
    public UISelection    FasterBulletInitialDelay;
    public UISelection    FasterBulletSequentialDelay;
    public UISelection    BulletSpeedIncrease;

    public UIToggle       FasterAmmunitionSpawn;
    public UISelection    AmmunitionSpawnInitialDelay;
    public UISelection    AmmunitionSpawnSequentialDelay;
    public UISelection    AmmunitionSpawnIncrease;

    /// <summary>
    /// Visible only in the GameplaySettings state; isAllreadyActive plays no part.
    /// </summary>
    public bool IsActiveDuringState(EGameState state, bool isAllreadyActive)
    {
        return state == EGameState.GameplaySettings;
    }

    public void UpdateVisuals()
    {
        RoundTimer.Value        = UserSettings.RoundTimer;
        TimerLength.Items       = RoundTimerLengths.ToStringArray("{0} min");
        // The lambda gives the difference between the stored value and each option, and
        // IndexOfClosestMatch turns those differences into the index shown.
        TimerLength.Index       = RoundTimerLengths.IndexOfClosestMatch(t => UserSettings.TimerLength - t);

        FasterBullets.Value                     = UserSettings.FasterBullets;
        FasterBulletInitialDelay.Items          = InitialDelays.ToStringArray("{0} min");
        FasterBulletInitialDelay.Index          = InitialDelays.IndexOfClosestMatch(t => UserSettings.FasterBulletInitialDelay - t);
        FasterBulletSequentialDelay.Items       = SequentialDelays.ToStringArray("{0} s");
        FasterBulletSequentialDelay.Index       = SequentialDelays.IndexOfClosestMatch(t => UserSettings.FasterBulletSequentialDelay - t);
        BulletSpeedIncrease.Items               = SpeedIncreases.ToStringArray("{0} %");
        BulletSpeedIncrease.Index               = SpeedIncreases.IndexOfClosestMatch(t => UserSettings.BulletSpeedIncrease - t);

        FasterAmmunitionSpawn.Value               = UserSettings.FasterAmmunitionSpawn;
        AmmunitionSpawnInitialDelay.Items         = InitialDelays.ToStringArray("{0} min");
        AmmunitionSpawnInitialDelay.Index         = InitialDelays.IndexOfClosestMatch(t => UserSettings.AmmunitionSpawnInitiaDelay - t);
        AmmunitionSpawnSequentialDelay.Items      = SequentialDelays.ToStringArray("{0} s");
        AmmunitionSpawnSequentialDelay.Index      = SequentialDelays.IndexOfClosestMatch(t => UserSettings.AmmunitionSpawnSequentialDelay - t);
        AmmunitionSpawnIncrease.Items             = SpeedIncreases.ToStringArray("{0}");
        AmmunitionSpawnIncrease.Index             = SpeedIncreases.IndexOfClosestMatch(t => UserSettings.AmmunitionSpawnIncrease - t);

    }

    public void ApplySettings()
    {
        UserSettings.RoundTimer        = RoundTimer.Value;
        // Stored values become whatever array entry the widget index points at. A stored value
        // that was not in the array is therefore replaced by its matched option on exit.
        UserSettings.TimerLength       = RoundTimerLengths[TimerLength.Index];

        UserSettings.FasterBullets                  = FasterBullets.Value;
        UserSettings.FasterBulletInitialDelay       = InitialDelays[FasterBulletInitialDelay.Index];
        UserSettings.FasterBulletSequentialDelay    = SequentialDelays[FasterBulletSequentialDelay.Index];
        UserSettings.BulletSpeedIncrease            = SpeedIncreases[BulletSpeedIncrease.Index];

        UserSettings.FasterAmmunitionSpawn              = FasterAmmunitionSpawn.Value;
        UserSettings.AmmunitionSpawnInitiaDelay         = InitialDelays[AmmunitionSpawnInitialDelay.Index];
        UserSettings.AmmunitionSpawnSequentialDelay     = SequentialDelays[AmmunitionSpawnSequentialDelay.Index];
        UserSettings.AmmunitionSpawnIncrease            = SpeedIncreases[AmmunitionSpawnIncrease.Index];
    }

    public void ResetGameplaySettings()
    {
        UserSettings.RoundTimer = false;
        // Each default is an entry of its array: 5 in RoundTimerLengths, 3 in InitialDelays, 60 in
        // SequentialDelays and 25 in SpeedIncreases. UpdateVisuals therefore maps them back
        // exactly.
        UserSettings.TimerLength = 5;

        UserSettings.FasterBullets = false;
        UserSettings.FasterBulletInitialDelay = 3;
        UserSettings.FasterBulletSequentialDelay = 60;
        UserSettings.BulletSpeedIncrease = 25;

        UserSettings.FasterAmmunitionSpawn = false;
        UserSettings.AmmunitionSpawnInitiaDelay = 3;
        UserSettings.AmmunitionSpawnSequentialDelay = 60;
        UserSettings.AmmunitionSpawnIncrease = 25;

        // StateExit reads the widgets, not UserSettings. Without this refresh, leaving the screen
        // would overwrite the defaults with the earlier selections.
        UpdateVisuals();
    }

    #region IState

    public void StateEnter(EGameState previousState, EGameState currentState)
    {
        UpdateVisuals();
        gameObject.SetActive(true);
    }
    public void StateExit(EGameState previouseState, EGameState currentState)
    {
        // Applying before writing makes the init file hold the widget selections.
        ApplySettings();
        UserSettings.WriteInitFile();
        gameObject.SetActive(false);
    }
    public void Init() { }
    public void StateUpdate(UIInput uiInput) { }
    public void StateChange(EGameState previouseState, EGameState currentState) { }

    #endregion

}
