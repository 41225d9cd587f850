/*
 * Keeps an angle, a 2D direction and a rotation in step. The one chosen by input is the source,
 * the other two are recomputed from it through MathUtil, and the rotation is then applied and
 * logged.
 */
using UnityEngine;

public class RotationTest : MonoBehaviour
{
  /// <summary>
  /// Inside this class, this enum hides UnityEngine.Input.
  /// </summary>
  public enum Input { Angle, Direciton, Rotation }

  public Input input;
  public float Angle;
  public Vector2 Direction;
  public Quaternion Rotation;
  
  void Update()
  {
    switch (input)
    {
      case Input.Angle:
        Direction = MathUtil.DirectionFromAngle(Angle);
        Rotation  = MathUtil.RotationFromAngle(Angle);
        break;
      case Input.Direciton:
        Angle    = MathUtil.AngleFromDirection(Direction);
        Rotation = MathUtil.RotationFromDirection(Direction);
        break;
      case Input.Rotation:
        Angle     = MathUtil.AngleFromRotation(Rotation);
        Direction = MathUtil.DirectionFromRotation(Rotation);
        break;
    }

    transform.rotation = Rotation;
    Debug.Log(Rotation);
  }
}
