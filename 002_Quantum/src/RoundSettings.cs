/*
 * Holds match configuration (modes, toggles, counts, timer, scores and level lists) and derives
 * rules such as player minimums and slot limits from it. One Serialize method handles both writing
 * and reading through a Photon BitStream, and its fixed field order is the wire format.
 * SerializeToByteArray runs that method into a shared static stream and copies the result out as
 * bytes. IsEqual compares the scalar settings.
 */
using System;
using Quantum.Retimed.Util;
using Photon.Deterministic;

namespace Quantum
{
	namespace Retimed.Assets
	{
		[Serializable]
		public class RoundSettings
		{
			/// <summary>
			/// Derived from LevelMode rather than stored, so Serialize and IsEqual cover it through
			/// LevelMode.
			/// </summary>
			public bool Online => LevelMode == LevelMode.Online;
			public LevelMode LevelMode;
			public TeamMode TeamMode;
			public RoundMode RoundMode;

			public bool OnlineMatchmaking;
			public bool SearchingForOnlineMatchmaking;
			public bool CharacterSelection;
			public bool TournamentRules;
			public bool IsDemo;

			public int BOxTargetRoundWins;
			public int StoryModeDifficulty;

			public Season CurrentSeason = Season.Default;

			public int PlayerCount;
			public int AmmunitionRespawnTime;
			public bool StationaryCam;
			public bool ShowUI;

			public bool RoundTimer;
			public FP RoundTimerLength;

			public bool ResetOnKill;
			public bool RandomInput;
			public bool AutoRestart;
			public bool AutoSkippLoadingScreen;
			public bool Editor;
			public bool FollowFirstPlayer;
			public int LevelIndex;
			public int NumberOfRoundsPlayed;
			/// <summary>
			/// One player is enough in story mode or when Editor is set; every other case needs
			/// two.
			/// </summary>
			public int MinNumberOfPlayers => RoundMode == RoundMode.Story || Editor ? 1 : 2;

			public bool AllowSubskinSelection => TeamMode == TeamMode.FreeForAll;
			public bool AllowMultipleSelectionOfSameCharacter => TournamentRules;
			/// <summary>
			/// The first matching case wins: demo gives 3, team tournament 2, story 1, otherwise 4.
			/// The result is then capped at MAX_PLAYER_COUNT - 1 = 4. Example: TournamentRules with
			/// TeamMode.Team and IsDemo false gives Min(2, 4) = 2.
			/// </summary>
			public int MaxSlots => Math.Min(IsDemo ? 3 : TournamentRules && TeamMode == TeamMode.Team ? 2 : RoundMode == RoundMode.Story ? 1 : 4, Constants.MAX_PLAYER_COUNT - 1);

			public bool StoryMode => RoundMode == RoundMode.Story;
			public bool TeamTournament => TeamMode == TeamMode.Team && TournamentRules;

			/// <summary>
			/// Sized (MAX_PLAYABLE_ROUNDS + 1) x MAX_PLAYABLE_TEAM_ID = 7 x 5; Serialize asserts
			/// both dimensions.
			/// </summary>
			public int[,] RoundScores = new int[Constants.MAX_PLAYABLE_ROUNDS + 1, Constants.MAX_PLAYABLE_TEAM_ID];
			public int[] PlayedLevels = new int[Constants.MAX_PLAYABLE_ROUNDS];
			public int[] BannedAndSelectedLevels = new int[Constants.MAX_LEVEL_COUNT];
			/// <summary>
			/// Also 9 entries, but Serialize checks no length here and walks whatever length the
			/// array has.
			/// </summary>
			public int[] LevelUnlockStatus = new int[Constants.MAX_LEVEL_COUNT];

			/// <summary>
			/// One stream shared by every instance and every call to SerializeToByteArray, which
			/// resets it first.
			/// </summary>
			private static BitStream _tmpStream = new BitStream(4096);
			
			/// <summary>
			/// stream.Writing picks the direction, and the ref Serialize calls write or read each
			/// field in place. Adding, removing or reordering a line changes the format for both
			/// ends.
			/// </summary>
			public void Serialize(BitStream stream)
			{
				if(stream.Writing)
				{
						// Each mode is narrowed to one byte, so its value must fit 0 to 255 to
						// survive the round trip.
						stream.WriteByte((byte)LevelMode);
						stream.WriteByte((byte)TeamMode);
						stream.WriteByte((byte)RoundMode);
					}
				else
				{
					LevelMode = (LevelMode)stream.ReadByte();
					TeamMode = (TeamMode)stream.ReadByte();
					RoundMode = (RoundMode)stream.ReadByte();
				}
				
				stream.Serialize(ref OnlineMatchmaking);
				stream.Serialize(ref SearchingForOnlineMatchmaking);
				stream.Serialize(ref CharacterSelection);
				stream.Serialize(ref TournamentRules);
				stream.Serialize(ref IsDemo);
				stream.Serialize(ref BOxTargetRoundWins);
				stream.Serialize(ref StoryModeDifficulty);
				
				// CurrentSeason goes as a full int, unlike the three byte-sized modes above.
				if(stream.Writing)
					stream.WriteInt((int)CurrentSeason);
				else
					CurrentSeason = (Season)stream.ReadInt();

				stream.Serialize(ref PlayerCount);
				stream.Serialize(ref AmmunitionRespawnTime);
				stream.Serialize(ref StationaryCam);
				stream.Serialize(ref ShowUI);
				stream.Serialize(ref RoundTimer);
				stream.Serialize(ref RoundTimerLength);
				stream.Serialize(ref ResetOnKill);
				stream.Serialize(ref RandomInput);
				stream.Serialize(ref AutoRestart);
				stream.Serialize(ref AutoSkippLoadingScreen);
				stream.Serialize(ref Editor);
				stream.Serialize(ref FollowFirstPlayer);
				stream.Serialize(ref LevelIndex);
				stream.Serialize(ref NumberOfRoundsPlayed);

				// Array sizes are checked because the loops walk the actual dimensions; a size
				// mismatch between ends would shift every later field.
				Assert.Check(RoundScores.GetLength(0) == Constants.MAX_PLAYABLE_ROUNDS + 1, "Roundscore 0 is {0}", RoundScores.GetLength(0));
				Assert.Check(RoundScores.GetLength(1) == Constants.MAX_PLAYABLE_TEAM_ID, "RoundScores 1 is {0}", RoundScores.GetLength(1));
				// Row-major order: all five team entries of round 0, then round 1, up to round 6.
				for(int x = 0; x < RoundScores.GetLength(0); x++)
				{
					for(int y = 0; y < RoundScores.GetLength(1); y++)
					{
						stream.Serialize(ref RoundScores[x, y]);
					}
				}

				Assert.Check(PlayedLevels.Length == Constants.MAX_PLAYABLE_ROUNDS, "PlayedLevels.Length is {0}", PlayedLevels.Length);
				for(int i = 0; i < PlayedLevels.Length; ++i)
				{
					stream.Serialize(ref PlayedLevels[i]);
				}

				Assert.Check(BannedAndSelectedLevels.Length == Constants.MAX_LEVEL_COUNT, "BannedAndSelectedLevels.Length is {0}", BannedAndSelectedLevels.Length);
				for(int i = 0; i < BannedAndSelectedLevels.Length; ++i)
				{
					stream.Serialize(ref BannedAndSelectedLevels[i]);
				}

				for(int i = 0; i < LevelUnlockStatus.Length; ++i)
				{
					stream.Serialize(ref LevelUnlockStatus[i]);
				}
			}

			/// <summary>
			/// Builds one line per setting for logs, with arrays formatted by
			/// DebugUtil.ToDebugString. StationaryCam, ShowUI and the flags from ResetOnKill to
			/// FollowFirstPlayer are left out.
			/// </summary>
			public string Debug_String()
			{
				return "LevelMode:"+LevelMode + "\n" +
				       "TeamMode: " + TeamMode + "\n" +
				       "RoundMode: " + RoundMode + "\n" +
				       "OnlineMatchmaking: " + OnlineMatchmaking + "\n" +
				       "SearchForOnlineMatchmaking: " + SearchingForOnlineMatchmaking + "\n" +
				       "CharacterSelection: " + CharacterSelection + "\n"+
				       "TournamentRules: " + TournamentRules + "\n" +
				       "IsDemo: " + IsDemo + "\n" +
				       "BoxTargetRoundWins: " + BOxTargetRoundWins + "\n" +
				       "StoryModeDifficulty: " + StoryModeDifficulty + "\n" +
				       "PlayerCount: " + PlayerCount + "\n"+
				       "AmmunitionRespawnTime: " + AmmunitionRespawnTime + "\n" +
				       "CurrentSeason: "  + CurrentSeason + "\n" +
				       " RoundTimer: "  + RoundTimer + "\n" +
				       "RoundTimerLength: "  + RoundTimerLength + "\n" +
				       "LevelIndex: "  + LevelIndex + "\n" +
				       "NumberOfRoundsPlayed: "  + NumberOfRoundsPlayed + "\n" +
				       "RoundScores: " + DebugUtil.ToDebugString(RoundScores) + "\n" +
				       "PlayedLevels: " + DebugUtil.ToDebugString(PlayedLevels) + "\n" +
				       "BannedAndSelectedLevels: " + DebugUtil.ToDebugString(BannedAndSelectedLevels) + "\n" +
				       "LevelUnlockStatus: " + DebugUtil.ToDebugString(LevelUnlockStatus);
			}

			/// <summary>
			/// Serializes into _tmpStream, rewinds it and copies byteCount bytes into data,
			/// reallocating only when data is null or too short. The array can therefore be longer
			/// than the returned valid length. Example: a 13-bit position gives (13 + 7) &gt;&gt; 3
			/// = 2 bytes.
			/// </summary>
			private static int SerializeToByteArray(ref byte[] data, RoundSettings settings)
			{
				_tmpStream.Reset();

				_tmpStream.Writing = true;

				settings.Serialize(_tmpStream);

				//Transform into bytes by dividing by 8 and round up
				int byteCount = (_tmpStream.Position + 7) >> 3;

				if (data == null || data.Length < byteCount)
					data = new byte[byteCount];

				_tmpStream.Position = 0;
				_tmpStream.ReadByteArray(data, byteCount);

				return byteCount;
			}

			/// <summary>
			/// ResetOnKill, RandomInput, AutoRestart, AutoSkippLoadingScreen, Editor,
			/// FollowFirstPlayer and all four arrays are not compared, so settings differing only
			/// there count as equal. A null other throws.
			/// </summary>
			public bool IsEqual(RoundSettings other)
			{
				return 
				LevelMode == other.LevelMode &&
				TeamMode == other.TeamMode &&
				RoundMode == other.RoundMode &&
				OnlineMatchmaking == other.OnlineMatchmaking &&
				SearchingForOnlineMatchmaking == other.SearchingForOnlineMatchmaking &&
				CharacterSelection == other.CharacterSelection &&
				TournamentRules == other.TournamentRules &&
				IsDemo == other.IsDemo &&
				BOxTargetRoundWins == other.BOxTargetRoundWins &&
				StoryModeDifficulty == other.StoryModeDifficulty &&
				PlayerCount == other.PlayerCount &&
				AmmunitionRespawnTime == other.AmmunitionRespawnTime &&
				StationaryCam == other.StationaryCam &&
				ShowUI == other.ShowUI &&
				CurrentSeason == other.CurrentSeason &&
				RoundTimer == other.RoundTimer &&
				RoundTimerLength == other.RoundTimerLength &&
				LevelIndex == other.LevelIndex &&
				NumberOfRoundsPlayed == other.NumberOfRoundsPlayed ;
			}
	}
}
}
