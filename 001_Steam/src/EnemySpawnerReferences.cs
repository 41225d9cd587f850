/*
 * Inspector-assigned target, explosion, death-radius and capsule objects for an enemy spawner.
 */
using UnityEngine;

public class EnemySpawnerReferences : MonoBehaviour {
    public GameObject Target;
    public GameObject Explosion;
    public Transform DeathRadius;
    public Transform Capsule;
}
