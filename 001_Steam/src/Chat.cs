using System.Collections.Generic;
using Quantum;
using UnityEngine;

/// <summary>
/// The quick-chat log: each entry is the player number and the translated chat term.
/// </summary>
public class Chat : MonoBehaviour {
  public List<string> Entries = new List<string>();

  public unsafe void AddChat(Player* player, string term) {
    var entry = "Player " + ((int) player->Fields.PlayerRef + 1) + ": " + I2.Loc.LocalizationManager.GetTranslation(term);
    Entries.Add(entry);
    Debug.Log(entry);
  }
}
