using DG.Tweening;
using UnityEngine;

/// <summary>
/// Endless heartbeat: scales the object between minScale and maxScale.
/// </summary>
public class AnimationHeart : MonoBehaviour
{
    public float minScale = 1f;
    public float maxScale = 1.1f;
    public LoopType loopType = LoopType.Yoyo;
    public Ease ease = Ease.OutBounce;

    const float beatTime = 0.5f;
    bool isBeating;

    public AnimationHeart()
    {
    }

    //Settings only, for SetAnimation
    public AnimationHeart(float minScale, float maxScale, LoopType loopType, Ease ease)
    {
        this.minScale = minScale;
        this.maxScale = maxScale;
        this.loopType = loopType;
        this.ease = ease;
    }

    void Start()
    {
        if (!isBeating) Beat();
    }

    public void SetAnimation(AnimationHeart settings)
    {
        minScale = settings.minScale;
        maxScale = settings.maxScale;
        loopType = settings.loopType;
        ease = settings.ease;
        Beat();
    }

    void Beat()
    {
        isBeating = true;
        transform.DOKill();
        transform.localScale = Vector3.one * minScale;
        transform.DOScale(Vector3.one * maxScale, beatTime).SetEase(ease).SetLoops(-1, loopType);
    }
}
