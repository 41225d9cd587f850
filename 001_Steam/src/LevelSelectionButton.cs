/*
 * Adds rank, icon, ban, circle and lock references to a UIButton, with no added behaviour.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionButton : UIButton
{
    public Animator RankAnimation;
    public TextMeshProUGUI RankText;
    public GameObject Icon;

    public Image BanCross;
    public Image FullCircle;
    public Image HalfCircle1;
    public Image HalfCircle2;
    public Image Lock;
}
