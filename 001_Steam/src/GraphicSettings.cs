/*
 * Edits display options: resolution, fullscreen, vsync, and the FPS and ping overlays. Each widget
 * callback writes straight into UserSettings and sets ValuesChanged, which enables the apply
 * button. ApplySettings pushes the graphic settings, saves the init file and clears the flag.
 * Leaving the state with unapplied changes rereads the init file, so those edits are discarded.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Quantum;

public class GraphicSettings : MonoBehaviour, IState
{
    public int Priority => 50;

    public UIPanel Collection;
    public UIToggle Fullscreen;
    public UISelection Resolution;
    public UIToggle VSync;
	public UIToggle FPS;
	public UIToggle Ping;
	public UIButton ApplyButton;

    Resolution[] _resolutions;

    bool _valuesChanged;
    /// <summary>
    /// Set through this property so the apply button is inactive exactly when there are no pending
    /// changes.
    /// </summary>
    public bool ValuesChanged {
        get => _valuesChanged;
        set {
            _valuesChanged = value;
            ApplyButton.Inactive = !_valuesChanged;
        }
    }

    public bool IsActiveDuringState(EGameState state, bool isAllreadyActive)
    {
        return state == EGameState.GraphicsSettings || state == EGameState.IngameGraphicsSettings;
    }

    public void UpdateVisuals()
    {
        // Every widget is optional here, and unassigned ones are skipped.
        if (Resolution != null)
        {
            // OnResolutionChange indexes into _resolutions, so the Items list is built from it in
            // the same order.
            _resolutions        = GetDeduplicatedResolutions();
            Resolution.Items    = _resolutions.Select(r => r.width + " x " + r.height).ToArray();
            Resolution.Index    = _resolutions.IndexOfClosestResolution(UserSettings.ScreenWidth, UserSettings.ScreenHeight);
        }
        if (Fullscreen != null)
        {
            Fullscreen.Value = UserSettings.FullScreen;
        }
        if (VSync != null)
        {
            VSync.Value = UserSettings.VSync;
        }
        if (FPS != null) {
            FPS.Value = UserSettings.ShowFPS;
        }
        if (Ping != null) {
            Ping.Value = UserSettings.ShowPing;
        }
    }

    /// <summary>
    /// Merges neighbouring entries with equal width and height, keeping the one with the highest
    /// refresh rate. Example: 1920x1080@60, 1920x1080@144, 2560x1440@60 gives 1920x1080@144 and
    /// 2560x1440@60. Equal sizes that are not adjacent stay separate.
    /// </summary>
    public static Resolution[] GetDeduplicatedResolutions()
    {
        List<Resolution> temp = new List<Resolution>();
        Resolution[] all = Screen.resolutions;
        // Starting from the first entry means the first pass compares it with itself and changes
        // nothing.
        Resolution current = all[0];
        for (int i = 0; i < all.Length; i++)
        {
            Resolution resolution = all[i];
            Debug.Log($"w: {resolution.width} h: {resolution.height} r: {resolution.refreshRate}");
            if (resolution.width == current.width && resolution.height == current.height)
            {
                if (resolution.refreshRate > current.refreshRate)
                {
                    current = resolution;
                }
            }
            else
            {
                temp.Add(current);
                current = resolution;
            }
        }
        // The last run is never flushed inside the loop, so it is added here.
        temp.Add(current);
        return temp.ToArray();
    }

    #region Callbacks

    public void OnFullscreenChange(bool enabled)
    {
        UserSettings.FullScreen = enabled;
        ValuesChanged = true;
    }

    public void OnResolutionChange(int index)
    {
        var resolution = _resolutions[index];
        UserSettings.ScreenWidth = resolution.width;
        UserSettings.ScreenHeight = resolution.height;
        ValuesChanged = true;
    }

    public void OnVsyncChange(bool enabled)
    {
        UserSettings.VSync = enabled;
        ValuesChanged = true;
    }

	public void OnFPSChange(bool enabled) {
		UserSettings.ShowFPS = enabled;
		ValuesChanged = true;
	}

	public void OnPingChange(bool enabled) {
		UserSettings.ShowPing = enabled;
		ValuesChanged = true;
	}

	#endregion

	public void ApplySettings()
    {
        UserSettings.ApplyGraphicSettings();
        UserSettings.WriteInitFile();
        ValuesChanged = false;
    }

    #region IState

    public void StateEnter(EGameState previousState, EGameState currentState)
    {
        ValuesChanged = false;
        UpdateVisuals();
        gameObject.SetActive(true);
    }
    public void StateExit(EGameState previouseState, EGameState currentState)
    {
        // Unapplied edits already sit in UserSettings, so they are replaced by the values from the
        // saved init file.
        if (ValuesChanged)
        {
            UserSettings.ReadInitFile();
        }
        gameObject.SetActive(false);
    }
    public void Init() { }
    public void StateUpdate(UIInput uiInput) { }
    public void StateChange(EGameState previouseState, EGameState currentState) { }

    #endregion
}
