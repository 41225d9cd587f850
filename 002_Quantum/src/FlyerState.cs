/*
 * Three flyer behavior states; Idle is 0 and so is the default.
 */
namespace Quantum {
  public enum FlyerState {
    Idle,
    Search,
    Follow
  }
}
