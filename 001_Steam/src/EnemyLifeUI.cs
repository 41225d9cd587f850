/*
 * Inspector-assigned background and foreground sprite renderers for one life display.
 */
using UnityEngine;

public class EnemyLifeUI : MonoBehaviour {
    public SpriteRenderer Background;
    public SpriteRenderer Forground;
}
