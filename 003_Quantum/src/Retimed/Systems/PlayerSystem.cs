using System;
using Photon.Deterministic;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Commands;

namespace Quantum.Retimed.Systems {
	/// <summary>
	/// Creates a player for each PlayerSpawnCommand and holds the helpers the other player systems
	/// share. The player's position is the centre of its shape.
	/// </summary>
	public class PlayerSystem : SystemBase {
		// The view draws the circle with this radius (LocalSlowmotionCircle.RADIUS_SQR).
		public const int SLOWMOTION_RADIUS = 6;

		public override unsafe void Update(Frame f) {
			// Players are spawned in player index order, so a player's entity slot follows its
			// index when all spawn in the same frame.
			for (int i = 0; i < f.PlayerCount; i++) {
				if (f.GetPlayerCommand(i) is PlayerSpawnCommand command && GetPlayer(f, i) == null)
					SpawnPlayer(f, i, command.Settings);
			}
		}

		public static unsafe Player* SpawnPlayer(Frame f, PlayerRef playerRef, PlayerStartSetting start) {
			var settings = GameSettings.Instance.PlayerSettings;
			var player = f.CreatePlayer();

			player->Fields.PlayerRef = playerRef;
			player->Transform2D.Position = GetSpawnPoint(f, (int) playerRef);
			player->Transform2D.Rotation = 0;

			player->PlayerSkin.BaseSkinID = start.BaseSkinID;
			player->PlayerSkin.SubSkinID = start.SubSkinID;
			player->PlayerSkin.ColorID = start.ColorID;
			var name = start.Name ?? "";
			player->PlayerSkin.NameLength = Math.Min(name.Length, Constants.MAX_NAME_LENGTH);
			for (int c = 0; c < player->PlayerSkin.NameLength; c++)
				player->PlayerSkin.Name[c] = name[c];

			player->TeamID.ID = start.TeamID;
			player->LocalTime.Reset();
			player->PlayerDeath.State = DeathState.Alive;
			player->PlayerDeath.LastStateChange = f.Global->Time.Time;
			player->PlayerMovement.Mode = MovementMode.Air;
			player->PlayerMovement.DashAvailable = true;
			player->Shots.Count = settings.StartAmmunition;

			// Bullets hit the shape's body, death triggers the hitbox of the same size.
			player->DynamicBody.InitKinematic(settings.Shape);
			player->DynamicBody.Layer = GameSettings.Instance.PlayerLayer;
			player->PlayerHitbox.Trigger.Extends = settings.Shape.BoxExtents;
			player->SlowmotionCircle.Trigger = Collider2D.CreateCircle(SLOWMOTION_RADIUS);
			player->SlowmotionCircle.RadiusSqr = SLOWMOTION_RADIUS * SLOWMOTION_RADIUS;

			InputSystem.GetLocalInputPointer(f, playerRef)->DeviceIndex = start.DeviceIndex;

			// One hitbox part per hitbox bone of the skin, placed each frame by
			// PlayerSystem_ApplyHitboxPositions.
			var skin = GetSkin(player);
			for (int i = 0; i < skin.HitboxBones.Length; i++) {
				var part = f.CreatePlayerHitboxPart();
				part->Fields.Player = (EntityRefPlayer) player->EntityRef;
				part->Fields.Index = i;
				part->Transform2D = player->Transform2D;
			}

			f.Signals.OnPlayerDataSet(playerRef);
			f.Events.OnPlayerSpawned(player->EntityRef);
			return player;
		}

		/// <summary>
		/// The level's spawn points are shared out by player index, so two players start apart.
		/// </summary>
		public static FPVector2 GetSpawnPoint(Frame f, int index) {
			var level = f.Map.UserAsset.Instance as LevelData;
			var points = level.SpawnPoints;
			return points[index % points.Length];
		}

		public static unsafe Player* GetPlayer(Frame f, PlayerRef playerRef) {
			var players = f.GetAllPlayers();
			while (players.Next()) {
				if (players.Current->Fields.PlayerRef == playerRef)
					return players.Current;
			}
			return null;
		}

		public static unsafe CharacterSkinSetting GetSkin(Player* player) {
			return GameSettings.Instance.CharacterSkinSettings[player->PlayerSkin.BaseSkinID];
		}

		/// <summary>
		/// A player acts while alive and while invincible after a respawn.
		/// </summary>
		public static unsafe bool IsActive(Player* player) {
			return player->PlayerDeath.State == DeathState.Alive || player->PlayerDeath.State == DeathState.Invincible;
		}

		/// <summary>
		/// The frame's scaled delta time, slowed further while the player is in slow motion.
		/// </summary>
		public static unsafe FP DeltaTime(Frame f, Player* player) {
			return f.Global->Time.DeltaTime * player->LocalTime.Scale;
		}

		/// <summary>
		/// Where the player's shape meets the ground, for step, jump and landing effects.
		/// </summary>
		public static unsafe FPVector2 Feet(Player* player) {
			return player->Transform2D.Position - new FPVector2(0, GameSettings.Instance.PlayerSettings.Shape.BoxExtents.Y);
		}
	}
}
