/*
 * Holds the main scene's camera, UI screens and state objects, and forwards Init to the community
 * event.
 */
using UnityEngine;
using UnityEngine.Serialization;


public class MainSceneReferences : MonoBehaviour {

  public Camera Camera;
  public LoadingUI Loading;
  public ReplayState Replay;
  public PlayState Play;
  public PrivateLobby PrivateLobby;
  /// <summary>
  /// Keeps the reference saved under the lowercase former name.
  /// </summary>
  [FormerlySerializedAs("communityEvent")]
  public CommunityEvent CommunityEvent;
  public CharacterSelection CharacterSelection;
  public QuantumRoom QuantumRoom;
  public NetworkMessages NetworkMessages;
  public Chat Chat;
  public ExperienceUI Experience;
  public PauseMenu Pause;
  public GraphicSettings GraphicSettings;
  public GameplaySettings GameplaySettings;
  public IngameSettingsBackground IngameSettingsBackground;


  /// <summary>
  /// Init only calls CommunityEvent.Init, so CommunityEvent must be assigned first.
  /// </summary>
  public void Init() {
    CommunityEvent.Init();
  }
}
