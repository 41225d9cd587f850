/*
 * Bridges a deterministic Quantum simulation to the Unity scene for one round. The constructor
 * fixes the round settings, builds the session and runtime configs (from a replay file or from
 * local assets), subscribes handlers to game callbacks and simulation events, creates the session
 * and joins it, and registers local-only scenery entities. Update steps the session with Unity
 * frame time; the session in turn calls PollInput for local slots and OnUpdateView to mirror the
 * current frame onto prefabs, pools, camera and UI. OnEntityCreated and OnEntityDestroyed attach
 * and release view objects per entity, and Destroy undoes the constructor's subscriptions.
 */
using System;
using System.IO;
using DG.Tweening;
using DG.Tweening.Core;
using DepricatedRetimed.References;
using FastLinq;
using Photon.Deterministic;
using Quantum;
using Quantum.Core;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Commands;
using Quantum.Retimed.Systems;
using Quantum.Retimed.Util;
using Rewired;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Rendering;

public class QuantumWorld
{
    /// <summary>
    /// Static handle to the game of the most recently constructed world; it is assigned at the end
    /// of the constructor and is not cleared by Destroy.
    /// </summary>
    public static QuantumGame DebugableGame;

    /// <summary>
    /// Per input slot, the Time.time after which PollInput rolls a new random input; starts at 0 so
    /// the first poll of each slot always rolls one.
    /// </summary>
    public float[] NextRandomInput = new float[Constants.MAX_PLAYER_COUNT];
    /// <summary>
    /// Random input held per slot between rolls, so the same input is repeated on every poll until
    /// NextRandomInput for that slot passes.
    /// </summary>
    public UsableInput[] LastRandomInput = new UsableInput[Constants.MAX_PLAYER_COUNT];

    /// <summary>
    /// Last connection state seen per PlayerRef by ControllerDisconnected; only a change from false
    /// to true is reported, so a missing controller pauses once rather than every frame.
    /// </summary>
    public bool[] DisconnectedPlayers = new bool[Constants.MAX_PLAYER_COUNT];
    public RoundSettings Settings;

    public DeterministicSession Session;

    public QuantumGame QuantumGame;
    public QuantumGameCallbacks Callbacks;
    /// <summary>
    /// View-side state keyed by entity (player instances, bullets, quick chat, mouse cursor and so
    /// on); its OnCreate and OnDestroy events drive OnEntityCreated and OnEntityDestroyed.
    /// </summary>
    public LocalComponents LocalComponents = new LocalComponents();
    /// <summary>
    /// Entities that exist only on the view side (grass, slow-motion materials and animations),
    /// each paired with a LocalTimeScale so TimeSystem can slow them down near slow-motion effects.
    /// </summary>
    public MS.ECS.EntityCollection Entities = new MS.ECS.EntityCollection();
    /// <summary>
    /// Next id handed out by GetLocalID; ids start at 0 and grow by one per local entity registered
    /// in the constructor.
    /// </summary>
    public int NextLocalID;

    public LevelReferences References;

    public Camera MainCamera;
    /// <summary>
    /// Camera pose captured in the constructor and restored by Destroy, so the camera returns to
    /// where it was before the round.
    /// </summary>
    public CameraPosition PreviouseCameraPosition;
    public CameraMovement CameraMovement;
    /// <summary>
    /// Offset added on top of the camera position whenever it is applied; OnPlayerDied tweens it
    /// and OnUpdateView passes it to ApplyCameraPosition.
    /// </summary>
    public Vector3 ShakeOffset;

    public IngameUI UI;

    /// <summary>
    /// True between Pause and UnPause; both check it, so repeated calls do nothing and
    /// Time.timeScale is only toggled once.
    /// </summary>
    public bool Paused;
    public float LastFrame;
    public float TimeOffset;
    public float PauseStart;

    /// <summary>
    /// Round clock built from Time.time plus TimeOffset. The setter shifts the offset so the getter
    /// returns the given value at this moment: at Time.time 10, setting 3 gives TimeOffset -7, so
    /// the getter reads 3 now and 4 one second later.
    /// </summary>
    public float CurrentTime
    {
        get => Time.time + TimeOffset;
        set
        {
            PauseStart = Time.time;
            TimeOffset = value - Time.time;
        }
    }

    /// <summary>
    /// Time on the round clock since LastFrame; it depends on LastFrame being kept at the previous
    /// frame's CurrentTime.
    /// </summary>
    public float DeltaTime => CurrentTime - LastFrame;

    /// <summary>
    /// Number of past frames of player data kept besides the current one; PlayerData has
    /// FRAME_DELAY + 1 rows and OnFrameCalculated indexes them by frame count modulo 6.
    /// </summary>
    public const int FRAME_DELAY = 5;

    public QuantumWorld(
        RoundSettings settings,
        LevelReferences references,
        MapLink map,
        Camera mainCamera,
        IngameUI ui,
        ReplayFile replayFile = null)
    {
        // Settings fields filled here from the environment and user data overwrite what the caller
        // passed in, so they end up in the runtime config that is serialized into the session.
        settings.Editor             = Application.isEditor;
        settings.FollowFirstPlayer  = UserSettings.FollowFirstPlayer;
        settings.CurrentSeason      = SeasonSettings.CurrentSeason;
        // The round timer is switched on exactly when tournament rules are on, with a fixed length
        // of 7 * 60 = 420.
        settings.RoundTimer         = settings.TournamentRules;
        settings.RoundTimerLength   = 7 * 60;
        settings.IsDemo             = false;
        settings.LevelUnlockStatus  = SaveData.UnlockStatus;
        // Recorded in the settings so the simulation knows whether a UI exists; every UI access in
        // this class is also guarded by a null check.
        settings.ShowUI             = ui != null;

        Settings = settings;

        MainCamera = mainCamera;
        PreviouseCameraPosition = CameraSystem.GetCameraPosition(mainCamera);
        // Online rounds drive the camera from the local CameraMovement (see OnUpdateView), so it
        // is reset and placed at the level's default position before the first view update.
        if (Settings.LevelMode == LevelMode.Online)
        {
            var levelData = map.Instance.UserAsset.Instance as LevelData;
            CameraMovement.Reset();
            CameraMovement.DefaultPosition.CameraPosition = levelData.DefaultPosition;
            CameraMovement.CurrentPosition.CameraPosition = levelData.DefaultPosition;
            CameraSystem.ApplyCameraPosition(CameraMovement, MainCamera, ShakeOffset);
        }

        References  = references;

        InputProvider replayInputProvider = null;
        DeterministicSessionConfig deterministicSessionConfig;
        RuntimeConfig runtimeConfig;

        // Takes the first SimulationConfig asset found; its Guid is stored in the runtime config
        // and its physics layers are used for Layers.Init below.
        var simulationConfig = DB.FindAllAssets<SimulationConfig>()[0];
        ChecksumFile checksumFile = null;
        // Replays take both configs and the full input history from the file, so the replay runs
        // with the seed and settings it was recorded with; replayFile must be non-null in this
        // mode.
        if (Settings.LevelMode == LevelMode.Replay)
        {
            replayInputProvider = new InputProvider(replayFile.DeterministicConfig.PlayerCount);
            replayInputProvider.ImportFromList(replayFile.InputHistory);

            deterministicSessionConfig = replayFile.DeterministicConfig;
            runtimeConfig = replayFile.RuntimeConfig;
        }
        else
        {
            deterministicSessionConfig = DeterministicSessionConfigAsset.Instance.Config;
            // Non-replay sessions always reserve the maximum number of player slots, independent
            // of how many players join.
            deterministicSessionConfig.PlayerCount = Constants.MAX_PLAYER_COUNT;
            // The simulation steps at 60 updates per second on the Switch platform or online, and
            // at 120 otherwise.
            deterministicSessionConfig.UpdateFPS = (Application.platform == RuntimePlatform.Switch || settings.LevelMode == LevelMode.Online) ? 60 : 120;
            // Seed is drawn from Unity's random generator for each new round; input recording for
            // replays follows the user's PreserveReplays setting.
            runtimeConfig = new RuntimeConfig
            {
                RoundSettings = settings,
                Seed          = UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue),
                Map           = map,
                SimulationConfig = new SimulationConfigLink { Guid = simulationConfig.Guid },
                RecordingFlags = UserSettings.PreserveReplays ? RecordingFlags.Input : RecordingFlags.None
            };

            Debug.Log(string.Format("seed {0}", runtimeConfig.Seed));
        }

        Layers.Init(simulationConfig.Physics.Layers, simulationConfig.Physics.LayerMatrix);

        // Online rounds require a connected peer that is already in a room; the checks throw
        // before any handler is subscribed, so a failure leaves nothing registered.
        if (Settings.LevelMode == LevelMode.Online)
        {
            if (!PhotonNetwork.connected)
            {
                throw new Exception("Not connected to photon");
            }

            if (!PhotonNetwork.inRoom)
            {
                throw new Exception("Can't start networked game when not in a room");
            }
        }

        // Every subscription below is removed again in Destroy; the event types are subscribed
        // through the types themselves, so without removal they would keep calling into this
        // instance after the round ends.
        Callbacks = new QuantumGameCallbacks();
        Callbacks.AddDisposableObject(new QuantumGameCallback_DebugDraw(Callbacks));		
        Game.DebugOnDrawGizmos += OnDrawGizmos;
        Callbacks.OnPollInput += PollInput;
        Callbacks.OnUpdateView += OnUpdateView;
        Callbacks.OnGameStart += OnGameStart;

        LocalComponents.OnCreate  += OnEntityCreated;
        LocalComponents.OnDestroy += OnEntityDestroyed;

        EventOnPlayerDied.OnRaisedFromGame += OnPlayerDied;
        EventShowIngameMessage.OnRaisedFromGame += OnShowIngameMessage;
        EventOnPlayerSpawned.OnRaisedFromGame += OnPlayerSpawned;
        EventPause.OnRaisedFromGame += OnPause;
        EventOnFrameCalculated.OnRaisedFromGame += OnFrameCalculated;
        EventIncreaseStat.OnRaisedFromGame += OnIncreaseStat;
        EventSetAchievement.OnRaisedFromGame += OnSetAchievement;
        EventOnNewChatEntry.OnRaisedFromGame += OnNewChatEntry;

        // The game is created with the callbacks already wired, so PollInput, OnUpdateView and
        // OnGameStart are in place before the session starts running it.
        QuantumGame = new QuantumGame(Callbacks);
        if (checksumFile != null)
        {
            QuantumGame.StartVerifyingChecksums(checksumFile);
        }

        // A network communicator is only created online; local and replay sessions get null, and
        // only replays get an input provider.
        var peer = Settings.LevelMode == LevelMode.Online ? new QuantumNetworkCommunicator(PhotonNetwork.networkingPeer) : null;
        Session = new DeterministicSession(
            Settings.LevelMode,
            RuntimeConfig.ToByteArray(runtimeConfig),
            deterministicSessionConfig,
            QuantumGame,
            peer,
            replayInputProvider,
            0,
            null);

        // Number of local slots requested on Join. With character selection: online it is 1 inside
        // a community event lobby, otherwise the private lobby's local player count; offline it is
        // Settings.MaxSlots. Without it: replays use the recorded player count, other rounds the
        // local player count but at least 1.
        int maxSlots;
        if (Settings.CharacterSelection)
        {
            if (Settings.LevelMode == LevelMode.Online)
            {
                var privateLobby = Game.Current.References.PrivateLobby;
                maxSlots = Game.Current.References.CommunityEvent.IsInLobby() ? 1 : privateLobby.LocalPlayerCount();
            }
            else
            {
                maxSlots = Settings.MaxSlots;
            }
        }
        else
        {
            if (Settings.LevelMode == LevelMode.Replay)
            {
                maxSlots = deterministicSessionConfig.PlayerCount;
            }
            else
            {
                maxSlots = Mathf.Max(Game.Current.LocalPlayers.Count, 1);
            }
        }

        // Join has to follow session creation; OnGameStart later pairs Session.LocalPlayerIndices
        // with Game.Current.LocalPlayers by position.
        Session.Join(QuantumRoom.UserID, maxSlots, 0 );

        UI = ui;

        // Makes CurrentTime start at 0 at construction: at Time.time 12.5 the offset is -12.5.
        TimeOffset = -Time.time;

        // Background
        LocalComponents.LevelBackgroundComponents = references.Backgrounds;
        for (int i = 0; i < references.Backgrounds.Length; i++)
        {
            LevelBackground bg = references.Backgrounds[i];
            // Start position and scale are stored so background motion can be computed relative to
            // where the object sat in the scene.
            bg.StartPosition = bg.Target.position;
            bg.StartScale = bg.Target.localScale;
        }

        LocalComponents.CloudComponents = references.Clouds;

        // Effect region components
        LocalComponents.EffectRegionComponents = references.EffectRegions;

        // Icicles
        for (int i = 0; i < references.Icicles.Length; i++)
        {
            IcicleReferences icicleReference = references.Icicles[i];
            // Icicle views are matched to scene references by array position;
            // LocalIcicleComponents must have at least as many entries as references.Icicles.
            LocalComponents.LocalIcicleComponents[i].Reference = icicleReference;
        }

        // Simple grass
        for (int i = 0; i < references.SimpleGrasRoots.Length; i++)
        {
            LevelReferences.SimpleGrassRoot grassRoot = references.SimpleGrasRoots[i];
            // Each renderer under a grass root becomes its own local entity, so a root with 40
            // renderers registers 40 entities.
            var renderers = grassRoot.Root.GetComponentsInChildren<Renderer>();
            for (int j = 0; j < renderers.Length; j++)
            {
                var id       = GetLocalID();
                var grass    = Game.Pool.GetComponent<SimpleGrass>();
                grass.Renderer   = renderers[j];
                grass.Properties = new MaterialPropertyBlock();
                // Random phase within one period so neighbouring blades do not sway in step: with
                // Frequency 2 the offset lies in [0, 0.5).
                grass.Offset     = UnityEngine.Random.Range(0f, 1f / grassRoot.Frequency);
                grass.Frequency  = grassRoot.Frequency;
                grass.Intensity  = grassRoot.Intensity;
                var localTimeScale = Game.Pool.GetComponent<LocalTimeScale>();
                // The time scale sample point is fixed at the renderer's position at load, so the
                // blade reacts to slow-motion at that spot.
                localTimeScale.Position = grass.Renderer.transform.position;
                Entities.AddEntity(id, grass, localTimeScale);
            }
        }

        var generalGrassSettings = Game.Assets.GeneralGrassSettings;

        // Dynamic grass
        for (int i = 0; i < references.DynamicGrasRoots.Length; i++)
        {
            var renderers = references.DynamicGrasRoots[i].GetComponentsInChildren<Renderer>();
            for (int j = 0; j < renderers.Length; j++)
            {
                var id       = GetLocalID();
                var grass    = Game.Pool.GetComponent<DynamicGrass>();
                grass.Renderer   = renderers[j];
                grass.Properties = new MaterialPropertyBlock();
                // Dynamic grass takes its frequency from the shared grass settings rather than
                // from its root, but the offset spans one period the same way.
                grass.Offset     = UnityEngine.Random.Range(0f, 1f / generalGrassSettings.Frequency);

                var localTimeScale = Game.Pool.GetComponent<LocalTimeScale>();
                localTimeScale.Position = grass.Renderer.transform.position;
                Entities.AddEntity(id, grass, localTimeScale);
            }
        }

        // Slomotion materials
        for (int i = 0; i < references.SlomotionMaterials.Length; i++)
        {
            var id       = GetLocalID();
            var material = Game.Pool.GetComponent<SlomotionMaterial>();
            material.Renderer   = references.SlomotionMaterials[i];
            material.Properties = new MaterialPropertyBlock();
            var localTimeScale = Game.Pool.GetComponent<LocalTimeScale>();
            // Unlike grass, materials and animations sample the time scale through a Transform, so
            // the sample point follows the object if it moves.
            localTimeScale.Transform = references.SlomotionMaterials[i].transform;
            Entities.AddEntity(id, material, localTimeScale);
        }

        // Animations
        for (int i = 0; i < references.Animations.Length; i++)
        {
            var id        = GetLocalID();
            var animation = Game.Pool.GetComponent<SlomotionAnimation>();
            animation.Animation = references.Animations[i].Animation;
            var localTimeScale = Game.Pool.GetComponent<LocalTimeScale>();
            localTimeScale.Transform = references.Animations[i].Position;
            Entities.AddEntity(id, animation, localTimeScale);
        }

        DebugableGame = QuantumGame;
    }

    /// <summary>
    /// Runs for every computed frame and copies each player struct into the PlayerData ring buffer;
    /// frame 13 lands in row 13 % 6 = 1, so the buffer holds the last six frames and
    /// PlayerSystem.UpdatePlayers can look back by up to FRAME_DELAY frames.
    /// </summary>
    unsafe void OnFrameCalculated(EventOnFrameCalculated frameCalculated, IDeterministicGame game)
    {
        // Events can be raised from any game; the check keeps handlers of this world from reacting
        // to another instance's game.
        if (game == QuantumGame)
        {
            var f = QuantumGame.Frames.Current;
            var index = f.Count % (FRAME_DELAY + 1);
            for (int i = 0; i < Constants.MAX_PLAYER_COUNT; ++i)
            {
                PlayerData[index, i] = *f.Unsafe.Entities->Player(i);
            }
        }
    }

    /// <summary>
    /// Checks that the round settings in the frame's runtime config match the locally chosen ones,
    /// then spawns the local players, starts the countdown and rewinds scene animations. A settings
    /// mismatch is only logged and the round continues.
    /// </summary>
    public void OnGameStart(QuantumGame game)
    {
        Debug.Log("On Game Start");

        if (game == QuantumGame)
        {
            var frameSetting = QuantumGame.Frames.Current.RuntimeConfig.RoundSettings;
            var localSetting = Game.Current.PlayRoundSettings;
            if (frameSetting.IsEqual(localSetting))
            {
                Debug.Log("Round match:\n" + frameSetting.Debug_String());
            }
            else
            {
                Debug.LogError("RoundSettingsMissmatch:\nother:\n[" + frameSetting.Debug_String() + "]\nown:\n[" + localSetting.Debug_String() + "]");
            }

            var playerIndices = Session.LocalPlayerIndices;
            var starts        = Game.Current.LocalPlayers;
            Debug.Log(string.Format("Spawn {0} players", starts.Count));
            // Pairs the i-th local player entry with the i-th local slot index from the session;
            // both lists must line up and the slot list must be at least as long.
            for (var i = 0; i < starts.Count; i++)
            {
                Session.SendCommand(playerIndices[i], new PlayerSpawnCommand { Settings = starts[i] });
            }

            if (UI != null)
            {
                UI.StartCountdown.PlayFightCountdown();
            }

            for (int i = 0; i < References.UnityAnimations.Length; i++)
            {
                var anim = References.UnityAnimations[i];
                // Rewinds each scene animation clip to its start so looping scenery begins in the
                // same state every round.
                anim[anim.clip.name].time = 0;
            }
        }

        // The static callback is raised for every game start, including games that are not this
        // world's.
        OnGameStartCallback?.Invoke(game);
    }

    public static event Action<QuantumGame> OnGameStartCallback;

    /// <summary>
    /// Builds score displays and assigns the mouse cursor when a player entity appears. In team
    /// mode the two team displays (team 0 and 1) are created once, guarded by _initialized, and
    /// each player's head is added to its team's display; otherwise one display per player is
    /// appended.
    /// </summary>
    unsafe void OnPlayerSpawned(Quantum.EventOnPlayerSpawned playerSpawn, IDeterministicGame game)
    {
        if (game == QuantumGame)
        {
            var f = QuantumGame.Frames.Current;
            var playerData = f.GetPlayer((EntityRefPlayer) playerSpawn.Player);
            if (playerData != null)
            {
                if (UI != null)
                {
                    var scoreDisplays = LocalComponents.ScoreDisplays.Displays;
                    var teamID = playerData->TeamID.ID;
                    if (Settings.TeamMode == TeamMode.Team)
                    {
                        if (!_initialized)
                        {
                            scoreDisplays.Add(UISystem.CreateScoreDisplay(f, UI, 0));
                            scoreDisplays.Add(UISystem.CreateScoreDisplay(f, UI, 1));
                            _initialized = true;
                        }

                        // Indexes by team ID, so team IDs are expected to be 0 or 1 here.
                        UISystem.AddHaeadToTeamScoreDisplay(scoreDisplays[teamID], UI, playerData, teamID);
                    }
                    else
                    {
                        scoreDisplays.Add(UISystem.CreateScoreDisplay(f, UI, teamID));
                    }
                }

                // Only local players are checked; the cursor follows the last spawned local player
                // whose input device includes a mouse.
                if (Session.LocalPlayerIndices.Contains((int) playerData->Fields.PlayerRef))
                {
                    var device = InputSystem.GetLocalInput(f, playerData->Fields.PlayerRef).DeviceIndex;
                    var player = ReInput.players.GetPlayer(device);
                    var controllers = player.controllers;
                    if (controllers.hasMouse)
                    {
                        LocalComponents.MouseCursor.Player = playerData->EntityRef;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Set after the two team score displays are created, so later team spawns only add heads.
    /// </summary>
    private bool _initialized;
    public Quantum.Player[,] PlayerData = new Quantum.Player[FRAME_DELAY + 1, Constants.MAX_PLAYER_COUNT];


    /// <summary>
    /// Mirrors the current frame onto the scene each view update. UpdateActiveEntities runs first
    /// so every later system sees the current entity set; the verified frame goes to UpdatePlayers
    /// alongside the predicted one. The whole pass is timed by UpdateViewDurationSW.
    /// </summary>
    public unsafe void OnUpdateView(QuantumGame game)
    {
        QuantumStats.UpdateViewDurationSW.Restart();

        Frame f = game.Frames.Current;
        Frame verified = game.Frames.Verified;

        LocalComponents.UpdateActiveEntities(f);

        // Local components
        TeamSystem.ApplyPlayerSkins(f, LocalComponents);

        PlayerSystem.UpdatePlayers(f, verified,
                                   Session.LocalPlayerIndices,
                                   PlayerData,
                                   LocalComponents);
        BulletSystem.ApplyVisuals(f, LocalComponents);

        AmmunitionSystem.UpdateAmmunitionDisplay(f, LocalComponents);

        UISystem.DisplayBulletCounts(f, LocalComponents);

        DeathSystem.ApplyDeathState(f, LocalComponents);
        DeathSystem.ApplyDeathPieces(f, LocalComponents);

        TimeSystem.UpdateSlomotionVisuals(f, LocalComponents);
        TimeSystem.ApplyTimeScales(f, LocalComponents);

        IcicleSystem.ApplyIcicleStates(f, LocalComponents);

        UISystem.DisplayOverlayUI(f, UI, LocalComponents);
        UISystem.UpdateQuickChat(QuantumGame, f, Session.LocalPlayerIndices, LocalComponents);

        EnemySystem.UpdateEnemies(f, LocalComponents);

        var movingPlatforms = f.GetAllMovingPlatforms();

        while (movingPlatforms.Next())
        {
            var platform = movingPlatforms.Current;
            int settingsIndex = platform->Fields.SettingsIndex;
            // Platforms are matched to scene objects by their SettingsIndex, not by entity, so the
            // index must be valid in References.MovingPlatforms.
            References.MovingPlatforms[settingsIndex].Root.SetPositionAndRotation(
                platform->Transform2D.Position.ToUnityVector3(),
                platform->Transform2D.Rotation.ToUnityQuaternion());
        }

        var teleporters = f.GetAllTeleporters();

        while (teleporters.Next())
        {
            var teleporter = teleporters.Current;
            for (int i = 0; i < teleporter->Fields.PortalsSize; ++i)
            {
                var portal = teleporter->Fields.Portals(i);
                // Teleporters are matched to scene objects by entity index, and portals by
                // position within the teleporter.
                References.Teleporters[teleporter->EntityIndex].Portals[i].transform.SetPositionAndRotation(
                    portal->Transform.Position.ToUnityVector3(),
                    portal->Transform.Rotation.ToUnityQuaternion());
            }
        }

        // camera system
        if (Settings.LevelMode == LevelMode.Online && !Settings.StationaryCam)
        {
            if (f.Global->Time.Time > 0)
            {
                // CameraMovement is a field of this class, so it is pinned with fixed to pass a
                // pointer to the system that updates it in place.
                fixed (CameraMovement* ptr = &CameraMovement)
                {
                    Quantum.Retimed.Systems.CameraSystem.UpdateCameraPositionAndVelocity(f, ptr, Settings.FollowFirstPlayer, Time.deltaTime.ToFP());
                }
            }

            CameraSystem.ApplyCameraPosition(CameraMovement, MainCamera, ShakeOffset);
        }
        else
        {
            CameraSystem.ApplyCameraPosition(f.Global->CameraMovement, MainCamera, ShakeOffset);
        }

        CameraSystem.UpdateBackgrounds(f, LocalComponents, MainCamera);

        EffectSystem.UpdateDecoils(f, LocalComponents);

        // Local time runs in three steps: scales are sampled from the frame, local time advances
        // by them, then they are applied to the objects.
        TimeSystem.SetLocalTimeScales(f, Entities);
        TimeSystem.UpdateTime(Entities, Time.deltaTime);
        TimeSystem.ApplyLocalTimeScales(f, Entities);

        DecorationSystem.UpdateClouds(LocalComponents, Time.deltaTime);

        QuantumStats.UpdateViewDurationSW.Stop();
    }

    /// <summary>
    /// Creates the view object for a newly created simulation entity and stores it in
    /// LocalComponents under the same EntityRef. The switch handles per-type views; enemy and
    /// slow-motion circle views are added afterwards for any entity carrying those components,
    /// whatever its type.
    /// </summary>
    private unsafe void OnEntityCreated(EntityRef entityRef)
    {
        var f = QuantumGame.Frames.Current;
        var entity = f.GetEntity(entityRef);

        switch (entity->Type)
        {
            case EntityTypes.Player:
                var player = (Quantum.Player*) entity;

                // Create player prefab
                var playerReferences = UnityEngine.Object.Instantiate(Game.Assets.PlayerPrefab);

                // Create character prefab
                var characterReferences = UnityEngine.Object.Instantiate(Game.Assets.CharacterSkins[player->PlayerSkin.BaseSkinID].CharacterPrefab, playerReferences.Root);
                characterReferences.transform.localPosition = Vector3.zero;

                var playerInstance = LocalComponents.GetPlayerInstance(entityRef);
                playerInstance.Player    = playerReferences;
                playerInstance.Character = characterReferences;

                // Reset local player skin
                LocalComponents.GetLocalPlayerSkin(entityRef)
                               .Reset();

                var localShots = LocalComponents.GetLocalShots(entityRef);
                localShots.Reset();
                localShots.Bullets = playerReferences.Bullets;

                var quickChat = LocalComponents.GetLocalQuickChat(entityRef);
                quickChat.Reset();
                var quickChatSelection = UnityEngine.Object.Instantiate(Game.Assets.QuickChatSelection);
                quickChat.Root = quickChatSelection.transform;
                quickChat.QuickChats = quickChatSelection.QuickChats;
                break;

            case EntityTypes.Bullet:
                var bullet          = (Bullet*) entity;
                var bulletComponent = bullet->BulletComponent;
                var bulletSetting   = bulletComponent.Settings.GetUnityAsset();
                var colorSkin       = Game.Assets.ColorSkins[bulletComponent.ColorID];
                var localBullet     = LocalComponents.GetLocalBullet(entityRef);
                localBullet.Reset();
                localBullet.Reference = Game.Pool.BulletReferencePool.Obtain();
                localBullet.Reference.Renderer.sortingLayerID = bulletSetting.SortingLayer;
                localBullet.Reference.Renderer.sortingOrder = bulletSetting.SortOrder;
                // Trails are drawn one sorting order below the bullet sprite in the same layer,
                // tinted with the bullet's colour skin at the shared trail alpha.
                foreach (var reference in localBullet.Reference.LineRenderers)
                {
                    reference.sortingLayerID  = localBullet.Reference.Renderer.sortingLayerID;
                    reference.sortingOrder    = localBullet.Reference.Renderer.sortingOrder - 1;
                    var color               = colorSkin.Color;
                    color.a                 = Game.Assets.GeneralBulletSettings.TrailAlpha;
                    reference.material.SetColor(BulletSystem.TintColor, color);
                    reference.widthMultiplier = bulletSetting.TrailWidth;
                }
                break;

            case EntityTypes.AmmunitionCrate:
                var localRespawnableAmmunition = LocalComponents.GetLocalRespawnableAmmunition(entityRef);
                // Crates are not instantiated; they reuse a scene reference whose array position
                // equals the entity's index.
                localRespawnableAmmunition.Reference = References.AmmunitionReferences[entityRef.Index];
                break;

            case EntityTypes.BulletRipple:
                var local = LocalComponents.GetLocalBulletRipple(entityRef);
                local.Renderer = Game.Pool.BulletRipplePool.Obtain();
                break;
            case EntityTypes.DestructionPiece:
                // A destruction piece copies the position and scale of its parent player's
                // skeleton and takes the mesh and material of the part with the same PieceID, so
                // the parent's player instance must still exist when the piece is created.
                var destructionPeace = (DestructionPiece*) entity;
                var parentEntity = f.GetEntity(destructionPeace->Fields.Parent);
                var parentPlayer = LocalComponents.GetPlayerInstance(parentEntity->EntityRef);

                var parentCharReference = parentPlayer.Character.SkeletonAnimation;
                var parentTransform     = parentCharReference.transform;

                var ownPosition = parentTransform.position;
                var ownScale    = parentTransform.localScale;

                var pieceReference          = UnityEngine.Object.Instantiate(Game.Assets.DestructionPiecePrefab);
                var pieceReferenceTransform = pieceReference.transform;

                pieceReferenceTransform.localScale = ownScale;
                pieceReferenceTransform.position   = ownPosition;

                pieceReference.Filter.mesh = parentPlayer.Character.Parts[destructionPeace->Fields.PieceID].mesh;
                pieceReference.Renderer.sharedMaterial =
                    parentPlayer.Character.RenderParts[destructionPeace->Fields.PieceID].sharedMaterial;

                LocalComponents.SetDestructionPieceReference(entityRef, pieceReference);
                break;

            case EntityTypes.SlowmotionSoundEffect:
                var soundSpawner = (SlowmotionSoundEffect*) entity;
                var soundLocal = LocalComponents.GetLocalSoundEffect(entityRef);
                var soundAsset = UnityDB.FindAsset<SoundEffectAsset>(soundSpawner->Fields.SoundEffect.Id);
                var audiosource = Game.Pool.AudioSources.Obtain();
                SoundUtil.Play(soundAsset, audiosource);
                soundLocal.Source = audiosource;
                // The source's pitch right after playback starts is stored on the local component.
                soundLocal.DefaultPitch = audiosource.pitch;
                break;
            case EntityTypes.SlowmotionParticleEffect:
                var particleSpawner = (SlowmotionParticleEffect*) entity;
                var particleLocal = LocalComponents.GetLocalParticleEffect(entityRef);
                var particleAssetID = particleSpawner->Fields.ParticleEffect.Id;
                var pSystems = Game.Pool.ParticlePools.Obtain(particleAssetID);
                var colorID = particleSpawner->Fields.ColorID;
                pSystems.transform.position = particleSpawner->Transform2D.Position.ToUnityVector3();
                pSystems.transform.rotation = MathUtil.RotationFromRadAngle(particleSpawner->Transform2D.Rotation.AsFloat);

                for (int i = 0; i < pSystems.Systems.Length; i++)
                {
                    pSystems.Systems[i].Play();
                }

                // Color muzzle flash
                if (pSystems.Type == ParticleType.MuzzleFlash)
                {
                    var color         = Game.Assets.ColorSkins[colorID].Color;
                    var colorModule   = pSystems.Systems[1].colorOverLifetime;
                    var gradient      = colorModule.color.gradient;
                    var colorsTmp     = gradient.colorKeys;
                    colorsTmp[0].color = color;
                    gradient.colorKeys = colorsTmp;
                    colorModule.color  = gradient;
                }

                particleLocal.AssetObjectID = particleAssetID;
                particleLocal.Systems       = pSystems;
                break;

            case EntityTypes.Decoil:
                var decoil = (Decoil*) entity;
                var decoilLocal = LocalComponents.GetLocalDecoil(entityRef);
                var transform = decoil->Transform2D;
                int decoilAssetID = decoil->Fields.DecoilEffect.Id;
                decoilLocal.AssetObjectID = decoilAssetID;
                decoilLocal.References = Game.Pool.DecoilReferencePools.Obtain(decoilAssetID);
                decoilLocal.References.transform.position = transform.Position.ToUnityVector2();
                decoilLocal.References.transform.rotation = MathUtil.RotationFromRadAngle(transform.Rotation.AsFloat);
                break;

            case EntityTypes.EnemySpawner:
                var enemySpawner = (EnemySpawner*) entity;
                var enemySpawnerLocal = LocalComponents.GetLocalEnemySpawner(entityRef);
                var enemySettings = enemySpawner->Fields.Settings.GetUnityAsset();
                var spawnerReferences = UnityEngine.Object.Instantiate(enemySettings.EnemySpawner, enemySpawner->Transform2D.Position.ToUnityVector3(), Quaternion.identity);
                enemySpawnerLocal.References = spawnerReferences;
                break;
        }

        // Enemy views are pooled by the enemy settings id; each life marker gets the dark colour
        // of the enemy's colour skin as background and the main colour as foreground.
        var enemy = entity->GetEnemy();
        if (enemy != null)
        {
            var id = enemy->Settings.Id;
            var enemyLocal = LocalComponents.GetLocalEnemy(entityRef);
            var enemyPrefab = Game.Pool.EnemyPools.Obtain(id);
            enemyPrefab.transform.position = entity->GetTransform2DPositionOrDefault().ToUnityVector3();
            enemyLocal.Instance = enemyPrefab;
            enemyLocal.AssetObjectID = id;
            var skin = Game.Assets.ColorSkins[enemy->Settings.ColorID];
            for (int i = 0; i < enemyPrefab.Lifes.Length; i++)
            {
                EnemyLifeUI life = enemyPrefab.Lifes[i];
                life.Background.color = skin.DarkColor;
                life.Forground.color  = skin.Color;
            }
        }

        // Any entity with a slow-motion circle gets a bubble instantiated at its position, with
        // its circle and start and loop sounds kept on the local component.
        if (entity->GetSlowmotionCircle() != null)
        {
            var position = entity->GetTransform2DPositionOrDefault().ToUnityVector3();
            var slomo = UnityEngine.Object.Instantiate(Game.Assets.SlowmotionBubble, position, Quaternion.identity);
            var local = LocalComponents.GetLocalSlowmotionCircle(entityRef);
            local.Root = slomo.transform;
            local.Circle = slomo.Circle;
            local.SoundStart = slomo.SlomotionStart;
            local.SoundLoop = slomo.SlomotionLoop;
        }
    }

    /// <summary>
    /// Releases what OnEntityCreated set up: pooled objects go back to their pools with the same
    /// asset id they were obtained with, instantiated ones are destroyed. Crates keep their scene
    /// reference. Enemy and slow-motion circle views are found through LocalComponents being
    /// non-null rather than through the frame.
    /// </summary>
    private void OnEntityDestroyed(EntityRef entityRef)
    {
        var f = QuantumGame.Frames.Current;

        switch (entityRef.Type)
        {
            case EntityTypes.Player:
                var playerInstance = LocalComponents.GetPlayerInstance(entityRef);
                // Destroys the player prefab instance; the quick chat selection was instantiated
                // on its own, so it is destroyed separately.
                UnityEngine.Object.Destroy(playerInstance.Player.gameObject);

                var quickChat = LocalComponents.GetLocalQuickChat(entityRef);
                UnityEngine.Object.Destroy(quickChat.Root.gameObject);
                break;
            case EntityTypes.Bullet:
                var local = LocalComponents.GetLocalBullet(entityRef);
                Game.Pool.BulletReferencePool.Return(local.Reference);
                break;
            case EntityTypes.BulletRipple:
                var ripple = LocalComponents.GetLocalBulletRipple(entityRef);
                Game.Pool.BulletRipplePool.Return(ripple.Renderer);
                break;
            case EntityTypes.Decoil:
                var decoil = LocalComponents.GetLocalDecoil(entityRef);
                Game.Pool.DecoilReferencePools.Return(decoil.References, decoil.AssetObjectID);
                break;
            case EntityTypes.DestructionPiece:
                var destructionPiece = LocalComponents.GetDestructionPieceReference(entityRef);
                UnityEngine.Object.Destroy(destructionPiece.gameObject);
                break;
            case EntityTypes.SlowmotionParticleEffect:
                var particle = LocalComponents.GetLocalParticleEffect(entityRef);
                Game.Pool.ParticlePools.Return(particle.Systems, particle.AssetObjectID);
                break;
            case EntityTypes.SlowmotionSoundEffect:
                var sound = LocalComponents.GetLocalSoundEffect(entityRef);
                Game.Pool.AudioSources.Return(sound.Source);
                break;
            case EntityTypes.EnemySpawner:
                UnityEngine.Object.Destroy(LocalComponents.GetLocalEnemySpawner(entityRef).References.gameObject);
                break;
        }

        var enemy = LocalComponents.GetLocalEnemy(entityRef);
        if (enemy != null)
        {
            Game.Pool.EnemyPools.Return(enemy.Instance, enemy.AssetObjectID);
        }

        var slomoCircle = LocalComponents.GetLocalSlowmotionCircle(entityRef);
        if (slomoCircle != null)
        {
            UnityEngine.Object.Destroy(slomoCircle.Root.gameObject);
        }
    }

    /// <summary>
    /// Shakes the camera on a player death by tweening ShakeOffset with the configured duration,
    /// strength, vibrato and randomness; OnUpdateView applies the offset each view update.
    /// </summary>
    void OnPlayerDied(EventOnPlayerDied player, IDeterministicGame deterministicGame)
    {
        if (deterministicGame == QuantumGame)
        {
            ScreenshakeSetting strength = Game.Assets.PlayerDeathScreenshake;
            DOTween.Shake(
                () => ShakeOffset,
                pos => ShakeOffset = pos,
                strength.Duration,
                strength.Strength,
                strength.Vibrato,
                strength.Randomness);
        }
    }

    /// <summary>
    /// Shows the in-game banner. A new wave shows the next wave number over the mission's phase
    /// count: PhaseIndex 0 in a 3-phase mission gives 2/3, also written to the wave counter. A team
    /// point names team 0 as green and any other team as yellow. Other message types show empty
    /// white text.
    /// </summary>
    unsafe void OnShowIngameMessage(EventShowIngameMessage message, IDeterministicGame deterministicGame)
    {
        if (deterministicGame == QuantumGame && UI != null)
        {
            var text  = "";
            var color = Color.white;

            if (message.Message == EIngameMessage.NewWave)
            {
                var f = QuantumGame.Frames.Current;
                var mission      = WaveSystem.CurrentMission(f.RuntimeConfig.RoundSettings);

                string waveCountText = string.Format("{0}/{1}", f.Global->ActiveWave.PhaseIndex + 2, mission.Phases.Length);
                UI.WaveCountText.text = waveCountText;

                text  = "<line-height=50%>" + I2.Loc.ScriptLocalization.Menu.NewWave + "\n <size=50%>" + waveCountText;
                color = Game.Assets.LevelSettings.Levels[Settings.LevelIndex].Color;
            }
            else if (message.Message == EIngameMessage.PointForTeam)
            {
                var teamName = message.TeamID == 0 ? I2.Loc.ScriptLocalization.Menu.TeamGreen : I2.Loc.ScriptLocalization.Menu.TeamYellow;
                text         = I2.Loc.LocalizationManager.GetTranslation("Menu/PointForTeam", (param) => teamName);
                color        = Game.Assets.ColorSkins[message.TeamID].Color;
            }

            // The root is turned off before the new text is set and on again afterwards, so its
            // components are disabled and re-enabled even if a message is already showing.
            UI.MessageRoot.gameObject.SetActive(false);
            UI.MessageText.Color = color;
            UI.MessageText.Text = text;
            UI.MessageRoot.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Unlocks achievements only for this world's game outside replays, and only for events that
    /// are global (PlayerRef.None) or belong to a local player. An unknown type throws from inside
    /// the event handler.
    /// </summary>
    void OnSetAchievement(EventSetAchievement data, IDeterministicGame game)
    {
        if (QuantumGame != game || Settings.LevelMode == LevelMode.Replay)
        {
            return;
        }

        if (data.Player != PlayerRef.None && !QuantumGame.PlayerIsLocal(data.Player))
        {
            return;
        }

        switch (data.Type)
        {
            case AchievementType.SixShotsSixKills:
                SteamWrapper.SetAchievement("6_SHOTS_6_KILLS");
                break;
            case AchievementType.StayAirborne_0:
                SteamWrapper.SetAchievement("AIRBORN_0");
                break;
            case AchievementType.StayAirborne_1:
                SteamWrapper.SetAchievement("AIRBORN_1");
                break;
            case AchievementType.BeInSlowmotion:
                SteamWrapper.SetAchievement("LONG_SLOWMOTION");
                break;
            case AchievementType.OldBullet:
                SteamWrapper.SetAchievement("OLD_BULLET");
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        // Stats are pushed after each achievement unlock.
        SteamWrapper.ApplyStats();
    }

    /// <summary>
    /// Same filtering as OnSetAchievement: other games, replays and non-local players are ignored.
    /// Increments are passed as integers except the slow-motion duration, which is a float.
    /// </summary>
    void OnIncreaseStat(EventIncreaseStat data, IDeterministicGame game)
    {
        if (QuantumGame != game || Settings.LevelMode == LevelMode.Replay)
        {
            return;
        }

        if (data.Player != PlayerRef.None && !QuantumGame.PlayerIsLocal(data.Player))
        {
            return;
        }

        switch (data.Stat)
        {
            case StatType.EnemyKilled:
                SteamWrapper.IncrementStat("ENEMIE_KILLED", data.Increment.AsInt);
                break;
            case StatType.DuckBombDestroyed:
                SteamWrapper.IncrementStat("DUCK_BOMB_DESTROYED", data.Increment.AsInt);
                break;
            case StatType.DashCount:
                SteamWrapper.IncrementStat("DASH_COUNT", data.Increment.AsInt);
                break;
            case StatType.AmmunitionCollected:
                SteamWrapper.IncrementStat("AMMUNITION_COLLECTED", data.Increment.AsInt);
                break;
            case StatType.KillCount:
                SteamWrapper.IncrementStat("KILL_COUNT", data.Increment.AsInt);
                break;
            case StatType.TotalSlowmotionDuration:
                SteamWrapper.IncrementStat("TOTAL_SLOWMOTION_DURATION", data.Increment.AsFloat);
                break;
            case StatType.DeathCount:
                SteamWrapper.IncrementStat("DEATH_COUNT", data.Increment.AsInt);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Keeps the recorded inputs with the session's configs as a replay file in the replays folder.
    /// </summary>
    public void SaveReplay()
    {
        var replay = new ReplayFile
        {
            DeterministicConfig = Session.SessionConfig,
            RuntimeConfig       = RuntimeConfig.FromByteArray(Session.RuntimeConfig),
            InputHistory        = QuantumGame.RecordedInputs.ExportToList()
        };
        // The timestamp in the name goes down to milliseconds; CreateDirectory does nothing when
        // the folder exists. The written file holds the configs and input history that the
        // constructor's replay branch reads back.
        var path = Path.Combine(FileLocations.ReplayFolder, $"Replay-{DateTime.Now:yyyyMMdd-HHmmss-fff}.json");
        Directory.CreateDirectory(FileLocations.ReplayFolder);
        using (var file = File.Create(path))
        {
            new JsonReplaySerializer().SaveTo(replay, file);
        }
        Debug.Log($"Replay saved: {path}");
    }

    /// <summary>
    /// Tears down the round: unpausing first restores Time.timeScale and music, then local views
    /// and the session are destroyed, the UI object is removed, every handler added in the
    /// constructor is removed, and the camera returns to the pose it had before the round.
    /// </summary>
    public void Destroy()
    {
        if (Paused)
        {
            UnPause();
        }

        Debug.Log($"Inside Room {PhotonNetwork.inRoom}");
        LocalComponents.Destroy();
        Session.Destroy();

        if (UI != null)
        {
            UnityEngine.Object.Destroy(UI.gameObject);
        }

        Debug.Log($"Inside Room {PhotonNetwork.inRoom}");

        Game.DebugOnDrawGizmos -= OnDrawGizmos;
        Callbacks.OnPollInput -= PollInput;
        Callbacks.OnUpdateView -= OnUpdateView;
        Callbacks.OnGameStart -= OnGameStart;
        LocalComponents.OnCreate -= OnEntityCreated;
        LocalComponents.OnDestroy -= OnEntityDestroyed;

        EventOnPlayerDied.OnRaisedFromGame -= OnPlayerDied;
        EventShowIngameMessage.OnRaisedFromGame -= OnShowIngameMessage;
        EventOnPlayerSpawned.OnRaisedFromGame -= OnPlayerSpawned;
        EventPause.OnRaisedFromGame -= OnPause;
        EventOnFrameCalculated.OnRaisedFromGame -= OnFrameCalculated;
        EventIncreaseStat.OnRaisedFromGame -= OnIncreaseStat;
        EventSetAchievement.OnRaisedFromGame -= OnSetAchievement;
        EventOnNewChatEntry.OnRaisedFromGame -= OnNewChatEntry;

        // References are cleared; OnUpdateView, OnEntityCreated and PollInput dereference these
        // fields, so nothing may call into this world after Destroy.
        Session = null;
        QuantumGame = null;
        LocalComponents = null;

        CameraSystem.SetCameraPosition(MainCamera, PreviouseCameraPosition);
    }

    /// <summary>
    /// Adds a quick chat line for the sending player using a localization key built from the chat
    /// type, such as QuickChat/ plus the type name; entries from players not in the frame are
    /// dropped.
    /// </summary>
    private unsafe void OnNewChatEntry(EventOnNewChatEntry entry, IDeterministicGame game)
    {
        if (game == QuantumGame)
        {
            var playerData = FrameUtil.GetPlayerByPlayerRef(QuantumGame.Frames.Current, entry.Player);
            if (playerData != null)
            {
                var key = string.Format("QuickChat/{0}", entry.Type);
                Game.Current.References.Chat.AddChat(playerData, key);
            }
        }
    }

    void OnDrawGizmos()
    {
        QuantumGameGizmos.OnDrawGizmos(QuantumGame);
    }

    /// <summary>
    /// Steps the simulation once per call. Any exception is logged instead of propagating, and the
    /// duration stopwatch is stopped either way.
    /// </summary>
    public unsafe void Update(float speed = 1f)
    {
        QuantumStats.SimulationDurationSW.Restart();

        try
        {
            var f = QuantumGame?.Frames?.Current;

            // Mouse movement since last input accumulated for quantum, since input only
            // happens every frame update, but mouse movement event every update part.
            if (f != null && f.Global->Time.TimeScale > 0)
            {
                LocalComponents.MouseCursor.MouseMovementSinceLastInput += new Vector2(UnityEngine.Input.GetAxis("mouse x"), UnityEngine.Input.GetAxis("mouse y"));
            }

            // Disconnect and overlay checks only run for local rounds in the play state while the
            // round itself is playing; a newly disconnected controller takes precedence over the
            // overlay.
            if (Game.Current.MainState.State == EGameState.Play && Settings.LevelMode == LevelMode.Local && f != null && f.Global->Round.State == RoundState.Play)
            {
                if (ControllerDisconnected(f, DisconnectedPlayers, out var disconnectedDevice, out var playerName))
                {
                    PauseOverlay.OnControllerDisconnected(disconnectedDevice, playerName);
                }
                else if (SteamWrapper.OverlayActivated)
                {
                    PauseOverlay.OnSteamOverlayOpened();
                }
            }

            // Online sessions are stepped without a passed delta.
            if (Settings.LevelMode == LevelMode.Online)
            {
                Session.Update();
            }
            else if (Settings.LevelMode == LevelMode.Replay)
            {
                // Replays follow Time.deltaTime scaled by speed, so a paused timeScale of 0 also
                // stops the replay; a pause that the replay itself holds runs on unscaled time, so its
                // recorded resume is reached.
                Session.Update((Paused ? Time.unscaledDeltaTime : Time.deltaTime) * speed);
            }
            else
            {
                // Local rounds use unscaled time, so they keep stepping while Time.timeScale is 0;
                // a frame longer than one unscaled second (for example 1.5) falls back to the
                // scaled delta. Both are multiplied by speed.
                Session.Update((Time.unscaledDeltaTime < 1 ? Time.unscaledDeltaTime : Time.deltaTime) * speed);
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }

        QuantumStats.SimulationDurationSW.Stop();
    }

    /// <summary>
    /// Walks all players and reports one that lost its controller since the last call: disconnected
    /// means no joystick and no keyboard on the player's device. Every state change updates
    /// previous; true is returned only if some player went from connected to disconnected, with the
    /// out values naming the last such player in iteration order.
    /// </summary>
    private static unsafe bool ControllerDisconnected(Frame f, bool[] previous, out Rewired.Player disconnectedDevice, out string playerName)
    {
        bool disconnect = false;
        disconnectedDevice = null;
        playerName = null;

        var iter = f.GetAllPlayers();
        while (iter.Next())
        {
            var player = iter.Current;
            var deviceIndex = InputSystem.GetLocalInput(f, player->Fields.PlayerRef).DeviceIndex;
            var controllers = ReInput.players.GetPlayer(deviceIndex).controllers;
            var disconnected = controllers.joystickCount == 0 && !controllers.hasKeyboard;

            if (previous[(int) player->Fields.PlayerRef] != disconnected)
            {
                previous[(int) player->Fields.PlayerRef] = disconnected;
                if (disconnected)
                {
                    disconnect         = true;
                    disconnectedDevice = InputHandler.GetDevicePlayer(f, player);
                    playerName = GetPlayerNameCensored(player->PlayerSkin);
                }
            }
        }

        return disconnect;
    }

    /// <summary>
    /// A pause runs in three steps: Pause stops the countdown and pauses; ResumeStart resets the
    /// overlay and replays the fight countdown while still paused; ResumeEnd unpauses. Any other
    /// type throws.
    /// </summary>
    private void OnPause(EventPause pause, IDeterministicGame game)
    {
        if (game == QuantumGame)
        {
            switch (pause.Type)
            {
                case PauseType.Pause:
                    if (UI != null) UI.StartCountdown.StopCountdown();
                    Pause();
                    break;
                case PauseType.ResumeStart:
                    PauseOverlay.ResetOverlayState();
                    if (UI != null) UI.StartCountdown.PlayFightCountdown();
                    break;
                case PauseType.ResumeEnd:
                    UnPause();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    /// <summary>
    /// Builds one slot's input for the simulation. Random input mode repeats a rolled input until
    /// its timer passes; otherwise input comes from the slot's device, and while the pause overlay
    /// is active the default (all cleared) input is sent. The result is encoded into game and UI
    /// data and flagged repeatable.
    /// </summary>
    public unsafe Photon.Deterministic.Tuple<Quantum.Input, DeterministicInputFlags> PollInput(QuantumGame game, int index)
    {
        var inputSettings = Game.Assets.PlayerInputSetting;

        var userInput = new UsableInput();
        if (Settings.RandomInput)
        {
            userInput = LastRandomInput[index];
            // A new random input is rolled every 0.2 to 0.4 seconds per slot.
            if (Time.time > NextRandomInput[index])
            {
                var dirFirst  = UnityEngine.Random.insideUnitCircle;
                var dirSecond = UnityEngine.Random.insideUnitCircle;

                userInput.AimingAboveThreshold = false;

                var belowHorizontalThreshold = Mathf.Abs(dirFirst.x) < inputSettings.HorizontalInputThreshold;

                // Aim comes from the second direction if it passes the aim threshold, else from
                // the first; if neither passes, aiming stays off.
                if (dirSecond.magnitude > inputSettings.AimInputThreshold)
                {
                    userInput.AimingAboveThreshold = true;
                    userInput.AimingAngle          = MathUtil.AngleFromDirection(dirSecond.normalized).ToFP();
                }
                else if (dirFirst.magnitude > inputSettings.AimInputThreshold)
                {
                    userInput.AimingAboveThreshold = true;
                    userInput.AimingAngle          = MathUtil.AngleFromDirection(dirFirst.normalized).ToFP();
                }

                userInput.MoveAngleAboveThreshold = dirFirst.magnitude > inputSettings.HorizontalInputThreshold;
                // Horizontal movement is -1, 0 or 1: zero when the x component is within the
                // threshold, otherwise its sign.
                userInput.MoveDirection           = belowHorizontalThreshold ? (sbyte) 0 : (sbyte) Mathf.Sign(dirFirst.x);
                userInput.MoveAngle               = MathUtil.AngleFromDirection(dirFirst.normalized).ToFP();
                userInput.Ducking                 = dirFirst.y < inputSettings.DuckingThreshold;
                userInput.Slide = RandomUtil.RandomBool();
                userInput.Jump  = RandomUtil.RandomBool();
                userInput.Dash  = RandomUtil.RandomBool();
                userInput.Fire  = RandomUtil.RandomBool();
                userInput.ControllerMode = true;

                LastRandomInput[index]  = userInput;
                NextRandomInput[index]  = Time.time + UnityEngine.Random.Range(0.2f, 0.4f);
            }
        }
        else if (!Game.Current.PauseOverlayActive)
        {
            // Until its player spawns, the slot's device is the one its spawn command names (OnGameStart).
            var start       = Array.IndexOf(Session.LocalPlayerIndices, index);
            var deviceIndex = FrameUtil.GetPlayerByPlayerRef(game.Frames.Current, index) == null && start < Game.Current.LocalPlayers.Count
                ? Game.Current.LocalPlayers[start].DeviceIndex
                : InputSystem.GetLocalInput(game.Frames.Current, index).DeviceIndex;
            var device      = ReInput.players.GetPlayer(deviceIndex);

            var  dirFirst  = device.GetAxis2D(1, 3);
            var  dirSecond = device.GetAxis2D(15, 16);
            bool hasMouse  = device.controllers.hasMouse;

            // Ignore mouse0 which is also assigned to the shoot button as this would be annoying when
            // the mouse position is used for aiming.
            bool shootMouseLeft = false;

            if (hasMouse)
            {
                // With a mouse, the aim direction is a virtual cursor: movement accumulated by
                // Update since the last poll is consumed and cleared, scaled by 0.1 and the user's
                // sensitivity, and added to the stored cursor position.
                dirSecond = this.LocalComponents.MouseCursor.MouseMovementSinceLastInput;

                this.LocalComponents.MouseCursor.MouseMovementSinceLastInput = Vector2.zero;

                var mousePosSum = this.LocalComponents.MouseCursor.MousePosition;
                mousePosSum += 0.1f * UserSettings.MouseSensitivity * dirSecond;
                float mousePosSumMagnitude = mousePosSum.magnitude;
                // The cursor is clamped to MouseAimDistance. With distance 5, a sum of (6, 3) has
                // length about 6.71 and is scaled to about (4.47, 2.24); divided by 5 the aim
                // vector is about (0.89, 0.45).
                if (mousePosSumMagnitude > inputSettings.MouseAimDistance)
                {
                    mousePosSum /= mousePosSumMagnitude;
                    mousePosSum *= inputSettings.MouseAimDistance;
                }

                dirSecond = mousePosSum / inputSettings.MouseAimDistance;
                this.LocalComponents.MouseCursor.MousePosition = mousePosSum;

                var chatPlayer = FrameUtil.GetPlayerByPlayerRef(game.Frames.Current, index);
                LocalQuickChat chat = chatPlayer == null ? null : LocalComponents.GetLocalQuickChat(chatPlayer->EntityRef);
                // While the player's quick chat is open or its confirm button is pressed, actions
                // bound to the left mouse button are suppressed so the click does not also fire.
                shootMouseLeft = chat != null && (chat.ConfirmButtonPressed || chat.IsActive);
            }

            userInput.AimingAboveThreshold = hasMouse;

            var belowHorizontalThreshold = Mathf.Abs(dirFirst.x) < inputSettings.HorizontalInputThreshold;

            // With a mouse, aiming is always on and follows the cursor, even when the cursor sits
            // near the centre.
            if (dirSecond.magnitude > inputSettings.AimInputThreshold || hasMouse)
            {
                userInput.AimingAboveThreshold = true;
                userInput.AimingAngle          = MathUtil.AngleFromDirection(dirSecond.normalized).ToFP();
            }
            else if (dirFirst.magnitude > inputSettings.AimInputThreshold)
            {
                userInput.AimingAboveThreshold = true;
                userInput.AimingAngle          = MathUtil.AngleFromDirection(dirFirst.normalized).ToFP();
            }

            // && binds tighter than ||, so the move angle counts as above threshold either with a
            // mouse and dash-in-aim-direction on, or when the stick passes the horizontal
            // threshold; in the first case the move angle follows the aim vector.
            userInput.MoveAngleAboveThreshold = hasMouse && UserSettings.DashInAimDirection || dirFirst.magnitude > inputSettings.HorizontalInputThreshold;
            userInput.MoveDirection           = belowHorizontalThreshold ? (sbyte) 0 : (sbyte) Mathf.Sign(dirFirst.x);
            userInput.MoveAngle               = MathUtil.AngleFromDirection((hasMouse && UserSettings.DashInAimDirection ? dirSecond.normalized : dirFirst.normalized)).ToFP();
            userInput.Ducking                 = dirFirst.y < inputSettings.DuckingThreshold;
            userInput.Slide                   = GetButtonIgnoringMouse0(device, 17, shootMouseLeft);
            userInput.Jump                    = GetButtonIgnoringMouse0(device, 0, shootMouseLeft);
            userInput.Dash                    = GetButtonIgnoringMouse0(device, 18, shootMouseLeft);
            userInput.Fire                    = GetButtonIgnoringMouse0(device, 4, shootMouseLeft);

            var uiInput = Game.Current.UIInput;
            // When the UI is driven by the mouse, confirm and the hovered item come from the UI
            // input; otherwise the confirm button of the device is used.
            if (hasMouse && uiInput.InputType == InputType.Mouse)
            {
                userInput.ControllerMode = false;
                userInput.MouseIndex     = uiInput.MouseHoverIndex;
                userInput.Confirm        = uiInput.Mouse;
            }
            else
            {
                userInput.ControllerMode = true;
                userInput.Confirm        = device.GetButton(7);
            }

            userInput.NavigateRight = device.GetButton(9);
            userInput.NavigateLeft  = device.GetNegativeButton(9);
            userInput.NavigateUp    = device.GetButton(13);
            userInput.NavigateDown  = device.GetNegativeButton(13);
            userInput.Abort         = device.GetButton(10);

            userInput.ActionTop1 = device.GetButton(19);
            userInput.ActionTop2 = device.GetButton(20);
        }

        var input = new Quantum.Input {GameData = userInput.EncodeGameData(), UIData = userInput.EncodeUIData()};
        return Photon.Deterministic.Tuple.Create(input, DeterministicInputFlags.Repeatable);
    }

    /// <summary>
    /// Returns the button state for an action, except that when ignoreMouse0 is set and the first
    /// button map for the action is the left mouse button it returns false, which also hides any
    /// other binding of that action.
    /// </summary>
    public static bool GetButtonIgnoringMouse0(Rewired.Player player, int actionID, bool ignoreMouse0)
    {
        if (ignoreMouse0)
        {
            ActionElementMap aem = player.controllers.maps.GetFirstButtonMapWithAction(actionID);
            if (aem != null && aem.elementIdentifierName == "Left Mouse Button")
            {
                return false;
            }
        }

        return player.GetButton(actionID);
    }

    /// <summary>
    /// Reads the name stored in the skin; if it is empty or fails the profanity check, the name of
    /// the skin's base character is used instead.
    /// </summary>
    public static unsafe string GetPlayerNameCensored(PlayerSkin skin)
    {
        string playerName = ArrayUtil.GetStringFromCharArray(skin.Name, skin.NameLength);
        if (string.IsNullOrEmpty(playerName) || NintendoUtil.HasWordProfanity(playerName))
        {
            playerName = Game.Assets.CharacterSkins[skin.BaseSkinID].Name;
        }

        return playerName;
    }

    public void TogglePause()
    {
        if (Paused)
        {
            UnPause();
        }
        else
        {
            Pause();
        }
    }

    /// <summary>
    /// Freezes Unity time and pauses the menu music; PauseStart marks when the pause began for
    /// UnPause.
    /// </summary>
    public void Pause()
    {
        if (Paused == false)
        {
            Paused = true;
            PauseStart = Time.time;

            MusicSystem.Pause(Game.Current.MenuMusic);
            Time.timeScale = 0;
        }
    }

    public void UnPause()
    {
        if (Paused)
        {
            Paused = false;
            // Removes the time that passed on Time.time during the pause from the round clock:
            // paused at 20 and resumed at 25, TimeOffset drops by 5, so CurrentTime continues from
            // where it stopped.
            TimeOffset += PauseStart - Time.time;

            MusicSystem.UnPause(Game.Current.MenuMusic, Settings.LevelMode == LevelMode.Replay);
            // Time scale is set back to 1, not to whatever value it had before Pause.
            Time.timeScale = 1;
        }
    }

    public int GetLocalID()
    {
        return NextLocalID++;
    }
}
