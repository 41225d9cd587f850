/*
 * Base inspector references for enemies (sprite, mesh renderer, particles, life displays), plus a
 * nested generic GetPrefab interface.
 */
using Quantum;
using UnityEngine;

public class EnemyReferences : MonoBehaviour {
    public SpriteRenderer Sprite;
    public MeshRenderer Renderer;
    public ParticleSystem[] Particles;
    public EnemyLifeUI[] Lifes;

    public interface ISettingsPrefab<T> {
        T GetPrefab { get; }
    }
}
