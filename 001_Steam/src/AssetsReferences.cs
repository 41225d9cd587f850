using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Serialization;
using I2.Loc;
using Sirenix.OdinInspector;
using DepricatedRetimed.References;
using Quantum;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class AssetsReferences : ScriptableObject {

  [Header("Settings")]
  public ServerSettings DefaultServerSettings;
  public ServerSettings ChinaServerSettings;
  public LayerMask LevelMask;
  public LayerMask ArrowBlockMask;
  public LayerMask CharacterMask;
  public AudioMixer Mixer;
  public Material Desaturate;

  public Color UIPink;
  public Color UIGreen;
  public Color UIBlack;
  public Sprite[] TeamIcons;

  [InlineEditor]
  public CameraSetting DefaultCamerSetting;
  [InlineEditor]
  public ScreenshakeSetting PlayerDeathScreenshake;

  [InlineEditor]
  public PlayerInputSettings PlayerInputSetting;

  [InlineEditor]
  public GeneralAnimationSettings AnimationsSettings;

  [InlineEditor]
  public GrassSettings GeneralGrassSettings;

  [InlineEditor]
  public ModifierSetting Modifier;

  [InlineEditor]
  public BulletSettings GeneralBulletSettings;

  [InlineEditor]
  public AmmunitionSettings AmmunitionSettings;

  [InlineEditor]
  public IcicleSettings IcicleSettings;

  [InlineEditor]
  public SoundEffectSettings AudioSettings;

  [InlineEditor]
  public LevelSettings LevelSettings;

  [InlineEditor]
  public CompileDirectiveSettings CompileDirectives;

  [InlineEditor]
  public ParticleSettings ParticleSettings;

  [InlineEditor]
  public PoolSizes PoolSizes;

  [InlineEditor]
  public UISettings UISettings;

  public EffectRegionSettings DefaultEffectRegion;

  [Header("Prefabs")]
  public IngameUI IngameUIPrefab;
  public PlayerReferences PlayerPrefab;
  public QuickChatSelection QuickChatSelection;
  public BulletReference Bullet;
  public AudioSource AudioSourcePrefab;
  public DestructionPieceReference DestructionPiecePrefab;
  public BallReference Ball;
  public MeshRenderer BulletRipple;
  public SlowmotionReferences SlowmotionBubble;
  public GameObject OptionsBanner;


  [FormerlySerializedAs("PlatformShort")]
  public GameObject Platform;
  public GameObject DefaultPipeUnlit;
  public GameObject DefaultPipeLit;
  public GameObject[] TeamPipes;
  public GameObject[] DefaultRoomsUnlit;
  public GameObject[] DefaultRoomLit;
  public GameObject[] EmptyRoom;

  public EndScreenTeamBackground[] EndScreenTeamBackgrounds;

  [InlineEditor]
  public CharacterBaseSkinSettings[] CharacterSkins;

  [InlineEditor]
  public ColorSkin[] ColorSkins;
  [InlineEditor]
  public ColorSkin UnassignedSkin;

}
