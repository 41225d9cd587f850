/*
 * Score panel UI references. Reset hides the panel, sets the score to "0" and the name to empty,
 * and disables the character and team images, every box score, star and head image, and the
 * infinity star.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScoreReference : MonoBehaviour
{
  public Image CharacterImage;
  public Image TeamImage;
  public TextMeshProUGUI ScoreText;
  public Image Color;
  public Text NameText;
  
  public Image[] BOXScores;
  public Image[] Stars;
  public Image[] Heads;
  public Image InfinityStar;

  public void Reset()
  {
    gameObject.SetActive(false);
    
    ScoreText.text = "0";
    NameText.text = "";

    CharacterImage.enabled = false;
    TeamImage.enabled = false;

    for (int i = 0; i < BOXScores.Length; i++)
    {
      BOXScores[i].enabled = false;
    }
    
    for (int i = 0; i < Stars.Length; i++)
    {
      Stars[i].enabled = false;
    }

    for (int i = 0; i < Heads.Length; i++)
    {
      Heads[i].enabled = false;
    }
    
    InfinityStar.enabled = false;
  }
}
