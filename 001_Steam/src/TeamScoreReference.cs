/*
 * Team score UI panel that fills character head slots in order. ClaimHead takes the next slot,
 * shows the skin's alive head sprite in it, and widens every background bar to that slot's
 * absolute x position. Reset rewinds the slot index, zeroes the score and bars, and hides the
 * panel and all heads.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TeamScoreReference : MonoBehaviour
{
  public Image[] CharacterImages;
  public TextMeshProUGUI ScoreText;
  public RectTransform[] BackgroundBars;

  [System.NonSerialized]
  public int ClaimIndex;
  
  public Image ClaimHead(int skinID, int subskinID)
  {
    // ClaimIndex only grows here, so claiming more heads than CharacterImages holds needs a Reset
    // first.
    var character = CharacterImages[ClaimIndex++];
    character.gameObject.SetActive(true);
    
    var skin = Game.Assets.CharacterSkins[skinID];
    character.sprite = skin.Subskins[subskinID].HeadAlive;

    float width = Mathf.Abs(character.rectTransform.anchoredPosition.x);
    for (int i = 0; i < BackgroundBars.Length; i++)
    {
      TransformUtil.SetXSize(BackgroundBars[i], width);
    }
    
    return character;
  }
  
  public void Reset()
  {
    ClaimIndex = 0;
    ScoreText.text = "0";

    gameObject.SetActive(false);

    for (int i = 0; i < CharacterImages.Length; i++)
    {
      CharacterImages[i].gameObject.SetActive(false);
    }

    for (int i = 0; i < BackgroundBars.Length; i++)
    {
      TransformUtil.SetXSize(BackgroundBars[i], 0);
    }
  }
}
