/*
 * Compile-time limits shared across the game, including several values derived from others.
 */
namespace Quantum
{
	public static class Constants
	{
		public const int MAX_PLAYER_COUNT = 5;
		public const int MAX_PIECE_COUNT = 14;
		public const int MAX_SCORE = 15;
		public const int MAX_GHOST_COUNT = 30;

		public const int MAX_PLAYABLE_ROUNDS = 6;
		public const int MAX_PLAYABLE_TEAM_ID = 5;
		public const int MAX_LEVEL_COUNT = 9;
		public const int CHAMPIONSHIP_LEVEL_COUNT = 3;

		/// <summary>
		/// (6 + 1) * 5 = 35, the same element count as the 7 x 5 RoundSettings.RoundScores array.
		/// </summary>
		public const int MAX_PLAYABLE_ROUNDS_PLUS_1_MULTIPLIED_BY_MAX_PLAYABLE_TEAM_ID = (MAX_PLAYABLE_ROUNDS + 1) * MAX_PLAYABLE_TEAM_ID;

		public const int MAX_ROOM_COUNT = 4;

		public const int STORY_MODE_DIFFICULTY_COUNT = 3;

		public const int BASE_SKIN_COUNT = 4;
		public const int MAX_SUB_SKIN_COUNT = 5;
		/// <summary>
		/// 4 * 5 = 20 skin combinations in total.
		/// </summary>
		public const int MAX_TOTAL_SKIN_COUNT = BASE_SKIN_COUNT * MAX_SUB_SKIN_COUNT;

		public const int MAX_MOVEMENT_ITERATIONS = 4;

		public const int MAX_TRAIL_POSITIONS = 8;
		public const int MAX_TRAILSEGMENT_INDICIES = 4;

		public const int MAX_NAME_LENGTH = 15;
	}
}
