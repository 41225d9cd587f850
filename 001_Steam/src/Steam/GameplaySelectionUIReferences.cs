/*
 * Maps the lobby's game state to a stage from 0 to 4 and shows one more piece of the selection
 * summary for each stage reached. Each piece gets its localization term from the selection data.
 * Reset hides the root.
 */
using I2.Loc;
using Quantum;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Util;
using Quantum.States;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

namespace Steam
{
  [System.Serializable]
  public struct GameplaySelectionUIReferences
  {
    [FormerlySerializedAs("HostIsSelectingGame")]
    public GameObject             Root;
    public Localize               OnlineModeText;
    public Localize               RoundModeText;
    public Localize               BOXText;

    public void OnGameplaySelectionUpdate(GameplaySelection gameplay)
    {
      // States not listed keep stage 0, which hides the root.
      int state = 0;
      switch (gameplay.State)
      {
        case EGameState.OnlineLobby:
          state = 0;
          break;
        case EGameState.OnlineModeSelection:
          state = 1;
          break;
        case EGameState.RoundModeSelection:
        case EGameState.QuickPlay:
          state = 2;
          break;
        case EGameState.BOxSelection:
          state = 3;
          break;
        case EGameState.TeamModeSelection:
          state = 4;
          break;
      }

      // Each element appears once the stage passes its level. For example, RoundModeSelection is
      // stage 2, which shows the root and the online text but not the round text.
      Root.SetActive(state > 0);

      OnlineModeText.gameObject.SetActive(state > 1);
      // QuickPlay shows the quick play term; every other state shows the private match term.
      OnlineModeText.Term = gameplay.State == EGameState.QuickPlay ? "Menu/QuickPlay" : "Menu/PrivateMatch";
      
      RoundModeText.gameObject.SetActive(state > 2);
      // This runs even while the text is hidden, so an unlisted RoundMode throws here whatever the
      // stage.
      RoundModeText.Term = GetRoundModeTerm(gameplay.RoundMode);

      // The BOx text needs stage 4 and BOx mode. A target of 1 win gives BO1, 2 gives BO3, and any
      // other value gives BO5.
      BOXText.gameObject.SetActive(state > 3 && gameplay.RoundMode == RoundMode.BOx);
      BOXText.Term = gameplay.BOxTargetRoundWins == 1 ? "Menu/BO1" :
                     gameplay.BOxTargetRoundWins == 2 ? "Menu/BO3" : "Menu/BO5";
    }

    public static string GetRoundModeTerm(RoundMode mode)
    {
      switch (mode)
      {
        case RoundMode.Single: return "Menu/SingleMap";
        case RoundMode.Championship: return "Menu/Championship";
        case RoundMode.BOx: return "Menu/Tournament";
        case RoundMode.Story:
          return "Menu/Singleplayer";
        default:
          throw new System.ArgumentOutOfRangeException(nameof(mode), mode, null);
      }
    }

    /// <summary>
    /// Only the root is hidden; the child texts keep their last active state.
    /// </summary>
    public void Reset()
    {
      Root.gameObject.SetActive(false);
    }
  }
}
