/*
 * Drifts a group of transforms together by one shared 2D offset that eases from one random target
 * to the next. Each target lies within ±MovementBounds and sits at least MinDistance from the
 * previous one. OnEnable records the starting positions and clears the timing state, and Update
 * then adds the current offset to those recorded positions every frame.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;

public class AirshipMovement : MonoBehaviour {
  public Transform[] MovableObjects;
  public Vector2 MovementBounds;
  /// <summary>
  /// The error box appears when ValidateInput returns true, because the do-while in Update only
  /// stops once a sample lands at least MinDistance from the last target.
  /// </summary>
  [InfoBox("MinDistance has to be less than the Magnitude of MovementBounds", InfoMessageType.Error, "ValidateInput")]
  public float MinDistance;
  public AnimationCurve Ease;
  public float MinDuration;
  public float MaxDuration;

  private float _nextDirectionChange, _lastDirectionChange;
  private Vector2 _lastPosition, _nextPosition;
  /// <summary>
  /// Holds one entry per MovableObjects element, in the same order, and is allocated only on the
  /// first enable.
  /// </summary>
  private Vector3[] _originalPositions;

  private bool ValidateInput() {
    return MovementBounds.magnitude < MinDistance;
  }

  private void OnEnable() {
    if (_originalPositions == null) {
      _originalPositions = new Vector3[MovableObjects.Length];
    }
    for (int i = 0;i < MovableObjects.Length;i++) {
      _originalPositions[i] = MovableObjects[i].position;
    }
    // Zeroed times make the first Update pick a target at once, and the zeroed points make that
    // first move start from the recorded positions.
    _nextDirectionChange = 0;
    _lastDirectionChange = 0;
    _lastPosition = Vector2.zero;
    _nextPosition = Vector2.zero;
  }

  private void Update() {
    if (_nextDirectionChange < Time.time) {
      _lastPosition = _nextPosition;
      _lastDirectionChange = Time.time;
      // For example, with MinDuration 2, MaxDuration 4 and time 10, the next change falls between
      // 12 and 14.
      _nextDirectionChange = Time.time + UnityEngine.Random.Range(MinDuration, MaxDuration);
      do {
        _nextPosition = new Vector2(UnityEngine.Random.Range(-MovementBounds.x, MovementBounds.x), UnityEngine.Random.Range(-MovementBounds.y, MovementBounds.y));
      } while (Vector2.Distance(_nextPosition, _lastPosition) < MinDistance);
    }
    // With last change 10, next change 12 and time 11, p is 0.5; Ease then reshapes p before the
    // lerp, and the Vector2 result widens with z = 0.
    var p = Mathf.InverseLerp(_lastDirectionChange, _nextDirectionChange, Time.time);
    Vector3 offset = Vector2.Lerp(_lastPosition, _nextPosition, Ease.Evaluate(p));
    for (int i = 0;i < MovableObjects.Length;i++) {
      MovableObjects[i].position = _originalPositions[i] + offset;
    }
  }

}
