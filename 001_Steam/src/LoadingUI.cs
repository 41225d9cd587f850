/*
 * Holds references for the loading screen's canvas groups and labels.
 */
using UnityEngine;

public class LoadingUI : MonoBehaviour
{
	public CanvasGroup    CanvasGroup;
	public CanvasGroup HowToPlay;
	public GameObject LoadingLabel;
	public GameObject ContinueLabel;
	public GameObject ReadyLabel;
}
