using UnityEngine;
using DG.Tweening;

/// <summary>
/// Loops blend shape 0 from 0 to 100 and back until the object is destroyed, each leg taking duration seconds.
/// </summary>
public class moveBlendshape : MonoBehaviour {
  public float duration;
    // Start is called before the first frame update
    void Start()
    {
        var skinnedRenderer = GetComponent<SkinnedMeshRenderer>();
        DOTween.To(x => {
            skinnedRenderer.SetBlendShapeWeight(0, x);
        }, 0f, 100f, duration).SetLoops(-1, LoopType.Yoyo).SetLink(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}
