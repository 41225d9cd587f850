/*
 * At Start, places this RectTransform at a random anchored position between MinPos and MaxPos on
 * each axis.
 */
using UnityEngine;

public class RandomizeTextPosition : MonoBehaviour
{
  public Vector2 MinPos;
  public Vector2 MaxPos;

  void Start()
  {
    ((RectTransform)transform).anchoredPosition = new Vector3(Random.Range(MinPos.x, MaxPos.x), Random.Range(MinPos.y, MaxPos.y));
  }
}
