/*
 * Holds the in-round HUD and end-of-round screen references. Create instantiates the prefab, calls
 * Reset to hide everything, then shows the round cap, wave counter and timer that the round
 * settings call for. During play, ClaimScore hands out score slots in order. At round end,
 * ShowNextActions configures the two end-round buttons and their localized labels.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Quantum.Retimed.Systems;
using Quantum;
using I2.Loc;
using UnityEngine.Serialization;

public class IngameUI : MonoBehaviour
{
	public Canvas Canvas;
	public OwnCanvasScaler ownCanvasScaler;

	[Header("----START----")]
	public Countdown StartCountdown;

	[Header("-----INGAME-----")]
	public ScoreReference[] ScoreReferences;
	public RectTransform MessageRoot;
	public MultiText MessageText;
	public Countdown OvertimeCountdown;

	/// <summary>
	/// Counts the score slots handed out since the last Reset. Being non-serialized, it never takes
	/// a value from the prefab.
	/// </summary>
	[NonSerialized]
	public int ClaimIndex;
	[Header("RoundCap")]
	public GameObject RoundCap;
	public TextMeshProUGUI RoundCapText;

	public GameObject WaveCount;
	public TextMeshProUGUI WaveCountText;

	public GameObject RoundTimer;
    public GameObject RoundTimerTextRoot;
    public TextMeshProUGUI RoundTimerText;
    public GameObject Overtime;

    [Header("Modifiers")]
    public GameObject ModifierRoot;
    public TextMeshProUGUI BulletSpeedText;
    public TextMeshProUGUI AmmunitionRespawnDurationText;

    [Header("----END-----")]
	public Image Background;
	/// <summary>
	/// Data serialized under the name VictorRoot still loads into this field.
	/// </summary>
	[FormerlySerializedAs("VictorRoot")]
	public RectTransform VictoryRoot;
	public MultiText VictoryText;
	public MultiText AdditionalVictoryText;
	public GameObject AdditionalVictoryRoot;
	public Image BlackOverlay;

	public GameObject ReplayOverlay;

	public EndScore[] EndScores;
	public RectTransform RoundEndScoreRoot;
	public RoundScore[] RoundEndScores;

	public ParticleSystem Confetti;

	public ExperienceUI ExperienceUI;

	[Header("StoryMode")]
	public GameObject StoryModeRoot;
	public MultiText StoryModeTime;
	public GameObject NewLevelUnlockedRoot;
	public MultiText NewLevelUnlocked;
	public GameObject NewDifficultyUnlockedRoot;
	public MultiText NewDifficultyUnlocked;
	public GameObject[] YellowStars;

	[Header("BOxInfo")]
	public GameObject BOxInfo;
	public TextMeshProUGUI BOxRoundCount;
	public Image[] Heads;
	public TextMeshProUGUI[] RoundScores;

	[Header("ChampionshipInfo")]
	public GameObject ChampionshipInfo;
	public TextMeshProUGUI ChampionshipRoundCount;

	[Header("NextActions")]
	public GameObject EndRoundInfo;
	public UIElementCollection EndRoundCollection;
	public UIButton EndRoundLeftButton;
	public UIButton EndRoundRightButton;
	public Localize EndRoundLeftText;
	public Localize EndRoundRightText;
	public GameObject RoundEndCountdownRoot;
	public TextMeshProUGUI RoundEndCountdown;

	public static IngameUI Create(Camera camera, Quantum.Retimed.Assets.RoundSettings settings, Color color)
	{
		var IngameUI = Instantiate(Game.Assets.IngameUIPrefab);
		IngameUI.GetComponent<Canvas>().worldCamera = camera;
		// Reset runs first so every element starts hidden. The lines below then enable only what
		// this round uses.
		IngameUI.Reset();

		IngameUI.StartCountdown.Text.color = color;
		IngameUI.OvertimeCountdown.Text.color = color;

		IngameUI.RoundCap.SetActive(!UserSettings.HideIngameUI && !settings.StoryMode);
		IngameUI.WaveCount.SetActive(!UserSettings.HideIngameUI && settings.StoryMode);
		// Story mode starts the wave counter at the first phase, for example 1/4 for a mission
		// with four phases.
		if (settings.StoryMode)
		{
			var mission = WaveSystem.CurrentMission(settings);
			var value = $"1/{mission.Phases.Length}";
			IngameUI.WaveCountText.text = value;
		}
		// In story mode the timer shows even when the round timer setting is off, unless the
		// ingame UI is hidden.
		IngameUI.RoundTimer.SetActive((settings.RoundTimer || settings.StoryMode) && !UserSettings.HideIngameUI);
		// Replaces any collection set in the prefab with one holding only the two end-round
		// buttons.
		IngameUI.EndRoundCollection = new UIElementCollection(new UIElement[]
		{
			IngameUI.EndRoundLeftButton,
			IngameUI.EndRoundRightButton
		}, EForeActiveElement.Never);

		return IngameUI;
	}

	/// <summary>
	/// Restores the pre-round look. End scores move back to ScoreStartPosition on x, keeping their
	/// y, with kill heads hidden and counters cleared. ClaimIndex returns to 0, so slot claiming
	/// restarts.
	/// </summary>
	public void Reset()
	{		
		var endScreenSettings = Game.Assets.UISettings.EndScreen;

		for (int i = 0; i < ScoreReferences.Length; i++)
		{
			ScoreReferences[i].Reset();
		}

		for (int i = 0; i < EndScores.Length; i++)
		{
			var tform = (RectTransform)EndScores[i].transform;
			tform.anchoredPosition = new Vector2(endScreenSettings.ScoreStartPosition, tform.anchoredPosition.y);
			for (int j = 0; j < EndScores[i].KilledHeads.Length; j++)
			{
				EndScores[i].KilledHeads[j].gameObject.SetActive(false);
			}
			EndScores[i].LeftSide.minWidth = endScreenSettings.ScoreLeftBaseSize;
			EndScores[i].KillHeadsDisplayed = 0;
			EndScores[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < RoundEndScores.Length; i++)
		{
			RoundEndScores[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < YellowStars.Length; i++)
		{
			YellowStars[i].SetActive(false);
		}

		Background.color = Color.clear;
		VictoryRoot.gameObject.SetActive(false);
		AdditionalVictoryRoot.SetActive(false);
		StartCountdown.gameObject.SetActive(false);
		OvertimeCountdown.gameObject.SetActive(false);
		Overtime.SetActive(false);
		RoundCap.SetActive(false);
		WaveCount.SetActive(false);
		RoundTimer.SetActive(false);
		ModifierRoot.SetActive(false);
		StoryModeRoot.SetActive(false);
		NewLevelUnlockedRoot.SetActive(false);
		NewDifficultyUnlockedRoot.SetActive(false);
		BOxInfo.SetActive(false);
		ChampionshipInfo.SetActive(false);
		EndRoundInfo.SetActive(false);
		ReplayOverlay.SetActive(false);
		ExperienceUI.gameObject.SetActive(false);
		ClaimIndex = 0;
	}



	/// <summary>
	/// With fewer than three players, slot 0 is skipped. Example: for two players, the first claim
	/// returns slot 1 and the second returns slot 2. With three or more players, slots are taken
	/// from 0. Indexes are not bounds-checked here.
	/// </summary>
	public ScoreReference ClaimScore(int totalPlayerCount)
	{
		int index = ClaimIndex + (totalPlayerCount >= 3 ? 0 : 1);
		ClaimIndex++;
		return ScoreReferences[index];
	}

	public void ShowNextActions(EndScreenAction leftAction, EndScreenAction rightAction, bool showTimer)
	{
		// Outside QuickPlay, lobby creation and search are turned into None on both sides, so
		// those buttons are hidden.
		if (!Game.Current.MainState.HasState(EGameState.QuickPlay))
		{
			if (rightAction == EndScreenAction.CreateLobby || rightAction == EndScreenAction.Search)
			{
				rightAction = EndScreenAction.None;
			}

			if (leftAction == EndScreenAction.CreateLobby || leftAction == EndScreenAction.Search)
			{
				leftAction = EndScreenAction.None;
			}
		}

		// AutoContinue hides its button like None, but the term is still looked up and comes back empty.
		EndRoundLeftButton.gameObject.SetActive(leftAction != EndScreenAction.None && leftAction != EndScreenAction.AutoContinue);
		EndRoundRightButton.gameObject.SetActive(rightAction != EndScreenAction.None && rightAction != EndScreenAction.AutoContinue);

		EndRoundLeftText.Term = GetTranslationTherm(leftAction);
		EndRoundRightText.Term = GetTranslationTherm(rightAction);

		// The countdown root follows showTimer. The whole end-round block is then shown.
		RoundEndCountdownRoot.SetActive(showTimer);
		EndRoundInfo.SetActive(true);
	}

	/// <summary>
	/// Unlisted actions, including None and AutoContinue, yield an empty term.
	/// </summary>
	public static string GetTranslationTherm(EndScreenAction action)
	{
		switch (action)
		{
			case EndScreenAction.Continue:
				return("Menu/Continue");
			case EndScreenAction.MainMenu:
				return("Menu/MainMenu");
			case EndScreenAction.CreateLobby:
			case EndScreenAction.PrivateLobby:
				return("Menu/Lobby");
			case EndScreenAction.LevelSelection:
				return("Menu/LevelSelection");
			case EndScreenAction.NewRound:
				return("Menu/NewRound");
			case EndScreenAction.Search:
				return("Menu/Search");
			case EndScreenAction.Reload:
				return("Menu/TryAgain");
		}
		return("");
	}
}
