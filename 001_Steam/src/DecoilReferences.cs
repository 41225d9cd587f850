/*
 * Background and foreground renderers; Required flags either renderer in the inspector when
 * unassigned.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class DecoilReferences : MonoBehaviour {

  [Required]
  public SpriteRenderer Background;
  [Required]
  public SpriteRenderer Foreground;

}
