/*
 * Gathers the game-wide settings in one Unity asset: layer indices, layer masks, and one wrapper
 * asset per setting struct. UnpackAndInit copies the layers and masks and unwraps each asset's
 * Value into a new GameSettings, which it stores in the static GameSettings.Instance.
 * ExtractPlayerColliderInfo fills the CharacterSkinSettings entries by index, matching them to its
 * own list of character skins.
 */
using Quantum;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Util;
using Sirenix.OdinInspector;
using UnityEngine;

public class GameSettingsScriptableObject : ScriptableObject {
    /// <summary>
    /// Layer fields each hold a single layer index, while the masks below are bit masks that can
    /// combine several layers.
    /// </summary>
    [Header("Layers")]
    [Layer]
    public int PlayerLayer;
    [Layer]
    public int CharacterLayer;
    [Layer]
    public int DeadPartsLayer;
    [Layer]
    public int StaticLevelLayer;
    [Layer]
    public int DynamicLevelLayer;
    [Layer]
    public int EnemyLayer;

    [Header("Masks")]
    public LayerMask PlayerMask;
    public LayerMask LevelMask;
    public LayerMask StaticLevelMask;
    public LayerMask DynamicLevelMask;
    public LayerMask ArrowBlockMask;
    public LayerMask CharacterMask;
    public LayerMask EnemyMask;

    [Header("General Settings")]
    public EffectRegionSettingLink DefaultEffectRegion;
    [InlineEditor(InlineEditorModes.GUIOnly)]
    public PlayerSettingsAsset PlayerSettings;
    [InlineEditor(InlineEditorModes.GUIOnly)]
    public CameraSettingAsset DefaultCameraSetting;
    [InlineEditor(InlineEditorModes.GUIOnly)]
    public ModifierSettingAsset Modifier;
    [InlineEditor(InlineEditorModes.GUIOnly)]
    public BulletSettingsAsset GeneralBulletSettings;
    [InlineEditor(InlineEditorModes.GUIOnly)]
    public AmmunitionSettingsAsset AmmunitionSettings;
    /// <summary>
    /// Order matters: ExtractPlayerColliderInfo bakes entry i from the i-th character skin in its
    /// AssetsReferences, and UnpackAndInit keeps that order.
    /// </summary>
    [InlineEditor(InlineEditorModes.GUIOnly)]
    public CharacterSkinSettingAsset[] CharacterSkinSettings;
    [InlineEditor(InlineEditorModes.GUIOnly)]
    public AnimationSettingsAsset AnimationSettings;
    [InlineEditor(InlineEditorModes.GUIOnly)]
    public SoundEffectSettingsAsset SoundEffectSettings;
    [InlineEditor(InlineEditorModes.GUIOnly)]
    public ParticleEffectSettingsAsset ParticleSettings;
    [InlineEditor(InlineEditorModes.GUIOnly)]
    public IcicleSettingsAsset IcicleSettings;
    [InlineEditor(InlineEditorModes.GUIOnly)]
    public LevelSettingsAsset LevelSettings;
    [InlineEditor(InlineEditorModes.GUIOnly)]
    public UISettingsAsset UISettings;
    [InlineEditor(InlineEditorModes.GUIOnly)]
    public TeamTournamentSettingsAsset TeamTournament;

    [Header("Story Mode")]
    public MissionAsset[] Missions;

    [InlineEditor(InlineEditorModes.GUIOnly)]
    public EnemySpawnSettingsAsset EnemySpawnSettings;
 

    /// <summary>
    /// Replaces GameSettings.Instance with a new object built from this asset on every call; each
    /// asset field is dereferenced for its Value, so every one needs an asset assigned.
    /// </summary>
    public void UnpackAndInit() {
        // Some names change on the way: DeadPartsLayer becomes DeadPartLayer, SoundEffectSettings
        // becomes AudioSettings and UISettings becomes UiSettings. The skin array is projected to
        // its Values element by element, and the effect region link is placed as the Setting of a
        // new EffectRegion instead of being unwrapped.
        GameSettings.Instance = new GameSettings {
            PlayerLayer = PlayerLayer,
            CharacterLayer = CharacterLayer,
            DeadPartLayer = DeadPartsLayer,
            StaticLevelLayer = StaticLevelLayer,
            DynamicLevelLayer = DynamicLevelLayer,
            EnemyLayer = EnemyLayer,
            PlayerMask = PlayerMask,
            LevelMask = LevelMask,
            StaticLevelMask = StaticLevelMask,
            DynamicLevelMask = DynamicLevelMask,
            ArrowBlockMask = ArrowBlockMask,
            CharacterMask = CharacterMask,
            EnemyMask = EnemyMask,

            PlayerSettings = PlayerSettings.Value,
            DefaultCameraSetting = DefaultCameraSetting.Value,
            Modifier = Modifier.Value,
            GeneralBulletSettings = GeneralBulletSettings.Value,
            AmmunitionSettings = AmmunitionSettings.Value,
            CharacterSkinSettings = CharacterSkinSettings.Select(s => s.Value),
            AnimationSettings = AnimationSettings.Value,
            AudioSettings = SoundEffectSettings.Value,
            ParticleSettings = ParticleSettings.Value,
            DefaultEffectRegion = new EffectRegion {
                Setting = DefaultEffectRegion,
            },
            IcicleSettings = IcicleSettings.Value,
            EnemySpawnSettings = EnemySpawnSettings.Value,
            LevelSettings = LevelSettings.Value,
            UiSettings = UISettings.Value,
            TeamTournament = TeamTournament.Value,
        };
    }
}
