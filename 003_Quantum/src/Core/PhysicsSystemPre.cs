/*
 * Runs the base initialization, then calls Update once right away inside OnInit.
 */
namespace Quantum.Core {
  public class PhysicsSystemPre : PhysicsSystemBase {
    public override void OnInit(Frame f) {
      base.OnInit(f);
      Update(f);
    }
  }
}
