using TMPro;
using UnityEngine;

/// <summary>
/// Counts down the whole seconds before a fight in real time, then hides itself.
/// </summary>
public class Countdown : MonoBehaviour
{
  public TextMeshProUGUI Text;
  public int Seconds = 3;

  float _startTime;
  bool _running;

  public void PlayFightCountdown()
  {
    gameObject.SetActive(true);
    _startTime = Time.unscaledTime;
    _running = true;
    Update();
  }

  public void StopCountdown()
  {
    _running = false;
    gameObject.SetActive(false);
  }

  void Update()
  {
    if (!_running)
    {
      return;
    }

    float remaining = Seconds - (Time.unscaledTime - _startTime);
    if (remaining <= 0)
    {
      StopCountdown();
      return;
    }
    Text.text = Mathf.CeilToInt(remaining).ToStringCached();
  }
}
