/*
 * Seven banner states; Hidden is zero, so it is the default value.
 */
namespace Quantum
{
	public enum BannerState
	{
		Hidden,
		EnterPipe,
		NotEnoughPlayers,
		EveryTeamNeedsPlayers,
		ChooseCharacter,
		JumpToPlay,
		GameStarts,
	}
}
