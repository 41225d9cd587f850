/*
 * Drives the animated background shown during the states listed in ActiveStates. Entering makes
 * Background the BackgroundMask target, activates the object and fires Open. Exiting fires Close
 * and points every pause mask at Background. The object stays active until
 * OnCloseAnimationFinished clears those masks and hides it.
 */
using Sirenix.OdinInspector;
using SoftMasking;
using UnityEngine;
using Quantum;

public class IngameSettingsBackground : MonoBehaviour, IState
{
    public RectTransform Background;
    public UnityEngine.Animator BackgroundAnimation;
    public SoftMask[] PauseMasks;
    [ListDrawerSettings(DraggableItems = false)]
    public EGameState[] ActiveStates;
    public int Priority => 25;

    /// <summary>
    /// Linear search; an empty ActiveStates array means the background is never active.
    /// </summary>
    public bool IsActiveDuringState(EGameState state, bool isAllreadyActive)
    {
        for (int i = 0; i < ActiveStates.Length; i++)
        {
            if (ActiveStates[i] == state)
                return true;
        }
        return false;
    }
    public void Init()
    {
    }
    public void StateEnter(EGameState previousState, EGameState currentState)
    {
        BackgroundMask.MaskTarget = Background;
        gameObject.SetActive(true);
        BackgroundAnimation.SetTrigger("Open");
    }

    public void StateExit(EGameState previouseState, EGameState currentState)
    {
        BackgroundAnimation.SetTrigger("Close");
        for (int i = 0; i < PauseMasks.Length; i++)
        {
            PauseMasks[i].separateMask = Background;
        }
    }

    public void OnCloseAnimationFinished()
    {
        for (int i = 0; i < PauseMasks.Length; i++)
        {
            PauseMasks[i].separateMask = null;
        }
        gameObject.SetActive(false);
    }

    public void StateUpdate(UIInput uiInput)
    {
    }

    public void StateChange(EGameState previouseState, EGameState currentState)
    {
    }
}
