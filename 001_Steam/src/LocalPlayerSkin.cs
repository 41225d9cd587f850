/*
 * Local player skin data holding the applied sub skin and color skin IDs, which Reset sets to -1.
 */
using Quantum;

[LocalComponent(type: ComponentTypes.PlayerSkin, generateInitializer: true)]
public class LocalPlayerSkin
{
  public int AppliedSubSkinID;
  public int AppliedColorSkinID;
  
  public void Reset()
  {
    AppliedSubSkinID = -1;
    AppliedColorSkinID = -1;
  }
}
