/*
 * Draws experience as a level number, a fill bar and a points-in-level score, with an optional
 * "+gain" label. ShowExperienceChangeAnimation shows the old total for one second of unscaled
 * time. It then tweens the gain to zero over three seconds. Each frame it redraws target minus the
 * remaining gain through SetExperienceLevel, so the bar grows while the gain counts down, and it
 * ends on the final total.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ExperienceUI : MonoBehaviour
{
	public const int EXPERIENCE_PER_LEVEL = 300;

	public Image FilledMask;
	public TextMeshProUGUI Score;
	public GameObject AdditionalScoreRoot;
	public TextMeshProUGUI AdditionalScore;
	public TextMeshProUGUI Level;

	public void SetExperienceLevel(int totalExperience, int change)
	{
		gameObject.SetActive(true);

		// Example: a total of 750 gives level 2 with 150 left over. The bar is half full, the
		// score reads 150/300, and the label shows 3 because levels are displayed one-based.
		int level = totalExperience / EXPERIENCE_PER_LEVEL;
		int neededExperience = totalExperience - level * EXPERIENCE_PER_LEVEL;

		FilledMask.fillAmount = neededExperience / (float)EXPERIENCE_PER_LEVEL;
		Score.text = $"{neededExperience}/{EXPERIENCE_PER_LEVEL}";
		Level.text = (level+1).ToStringCached();

		AdditionalScoreRoot.SetActive(change != 0);
		if (change != 0) {
			AdditionalScore.text = "+" + change.ToStringCached();
		}
	}

	public void ShowExperienceChangeAnimation(int current, int change)
	{
        gameObject.SetActive(true);
        StartCoroutine(ExecuteChangeAnimation(current, change));
    }

    IEnumerator ExecuteChangeAnimation(int current, int change)
    {
		SetExperienceLevel(current, change);
		float waitUntil = Time.unscaledTime + 1;
        while (waitUntil > Time.unscaledTime)
			yield return null;

		Tweener tween = DOTween.To(() => change, (i) => change = i, 0, 3);
		int target = current + change;
		while(tween.IsPlaying()) {
			SetExperienceLevel(target - change, change);
			yield return null;
		}
		SetExperienceLevel(target, 0);
	}
}
