/*
 * On each update, advances the frame's animator updater by that frame's delta time.
 */
namespace Quantum.Core;

public class AnimatorSystem : SystemBase {
    public override void Update(Frame f) {
        f.AnimatorUpdater.Update(f.DeltaTime);
    }
}
