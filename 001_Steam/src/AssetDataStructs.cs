/*
 * Wraps deterministic setting structs in ScriptableObject assets so each can be created and edited
 * in Unity, with Odin's HideLabel drawing the struct's fields directly instead of under a Value
 * label. GameSettingsScriptableObject holds one of these wrappers per setting and copies each
 * Value into the runtime settings. The file also turns a PlayerSkin's three IDs into asset
 * references, and at game start it sends player data for every local player.
 */
using Photon.Deterministic;
using Sirenix.OdinInspector;
using Quantum;
using Quantum.Retimed;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Util;
using Quantum.Retimed.Systems;
using UnityEngine;

public class MissionAsset : ScriptableObject {
    [HideLabel]
    public Mission Value;
}

public class ModifierSettingAsset : ScriptableObject {
    [HideLabel]
    public Quantum.Retimed.Assets.ModifierSetting Value;
}

public class ParticleEffectSettingsAsset : ScriptableObject {
    [HideLabel]
    public ParticleEffectSettings Value;
}

public class PlayerSettingsAsset : ScriptableObject {
    [HideLabel]
    public PlayerSettings Value;
}

public class SoundEffectSettingsAsset : ScriptableObject {
    [HideLabel]
    public Quantum.Retimed.Assets.SoundEffectSettings Value;
}

public class TeamTournamentSettingsAsset : ScriptableObject {
    [HideLabel]
    public TeamTournamentSettings Value;
}

public class UISettingsAsset : ScriptableObject {
    [HideLabel]
    public Quantum.Retimed.Assets.UISettings Value;
}

public class CameraSettingAsset : ScriptableObject {
    [HideLabel]
    public Quantum.Retimed.Assets.CameraSetting Value;
}

public class BulletSettingsAsset : ScriptableObject {
    [HideLabel]
    public GeneralBulletSettings Value;
}

public class AmmunitionSettingsAsset : ScriptableObject {
    [HideLabel]
    public Quantum.Retimed.Assets.AmmunitionSettings Value;
}

public class CharacterSkinSettingAsset : ScriptableObject {
    [HideLabel]
    public CharacterSkinSetting Value;
}

public class AnimationSettingsAsset : ScriptableObject {
    [HideLabel]
    public AnimationSettings Value;
}

public class IcicleSettingsAsset : ScriptableObject {
    [HideLabel]
    public Quantum.Retimed.Assets.IcicleSettings Value;
}

public class LevelSettingsAsset : ScriptableObject {
    [HideLabel]
    public Quantum.Retimed.Assets.LevelSettings Value;
}

public class EnemySpawnSettingsAsset : ScriptableObject {
    [HideLabel]
    public EnemySpawnSettings Value;
}

public static class ComponentExtensions {
    /// <summary>
    /// Finds the base skin by BaseSkinID, then takes the subskin by SubSkinID from that base skin's
    /// own Subskins, so SubSkinID counts within the base skin; the color comes from ColorSkins by
    /// ColorID.
    /// </summary>
    public static PlayerSkinReferences GetReferences(this PlayerSkin skin) {
        var baseSkin = Game.Assets.CharacterSkins[skin.BaseSkinID];
        return new PlayerSkinReferences {
            BaseSkin = baseSkin,
            Subskin = baseSkin.Subskins[skin.SubSkinID],
            Color = Game.Assets.ColorSkins[skin.ColorID],
        };
    }
}

public class CustomCallbacks : QuantumCallbacks {
    /// <summary>
    /// Sends a freshly constructed RuntimePlayer for each local player as soon as the game starts.
    /// </summary>
    public override void OnGameStart(QuantumGame game) {
        foreach (var playerIndex in game.GetLocalPlayers()) {
            Debug.Log("(start) sending player: " + playerIndex);
            game.SendPlayerData(playerIndex, new RuntimePlayer());
        }
    }
}
