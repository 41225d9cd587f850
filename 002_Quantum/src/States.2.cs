namespace Quantum
{
    /// <summary>
    /// Listed in the order a round goes through, from countdown to finished.
    /// </summary>
    public enum RoundState
    {
        Countdown,
        Play,
        Pause,
        PauseResume,
        ScoreDisplay,
        WaitForEndscreenAction,
        Finished
    }

    /// <summary>
    /// None comes first and is zero, so an unset action reads as None.
    /// </summary>
    public enum EndScreenAction {
        None,
        AutoContinue,
        Continue,
        MainMenu,
        PrivateLobby,
        LevelSelection,
        NewRound,
        NewSearch,
        Search,
        Reload
    }
}
