/*
 * Plays one DOTween animation on this object each time it is enabled: it moves, scales or rotates
 * the transform, or fades or recolors an attached Image, going from the from vector to the to
 * vector. StartAni kills any running tween and snaps the target to the start value while setFrom
 * is set. It then builds the new tween with loops, delay and easing, and hooks each loop step to
 * finalEvent. PlayReverse and PlayForwaed set the direction flag and rebuild the tween the same
 * way.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;


public class SimpleTweenAni : MonoBehaviour
{
    public StaType aniType = StaType.位置;
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;
    public int loopTime = 1;
    public LoopType loopType;
    public float duration = 1;
    public float delay = 0;
    public Ease path = Ease.Linear;

    Tweener tween;
    private bool setFrom = true;
    public bool isUseCurve = false;
    public AnimationCurve aniCurve;
    public UnityEvent finalEvent;
    private bool isForward = true;

    void OnEnable()
    {
        StartAni();
    }

    void StartAni()
    {
        if (tween != null)
        {
            tween.Kill();
        }
        switch (aniType)
        {
            case StaType.位置:
                // When this object and its parent both carry RectTransforms, from and to are read
                // as anchored positions and shifted into local space by localPosition minus
                // anchoredPosition. For example, anchored (10,0), local (60,0) and from (0,0) give
                // local (50,0), and then to (100,0) gives (150,0).
                if (gameObject.GetComponent<RectTransform>() != null && transform.parent.GetComponent<RectTransform>() != null)
                {
                    RectTransform rectTransform = transform.parent.GetComponent<RectTransform>();
                    RectTransform thisRectTransform = gameObject.GetComponent<RectTransform>();
                    if (setFrom)
                        transform.localPosition = from - (Vector3)thisRectTransform.anchoredPosition + transform.localPosition;

                    tween = transform.DOLocalMove(to - (Vector3)thisRectTransform.anchoredPosition + transform.localPosition, duration).SetLoops(loopTime, loopType).OnStepComplete(OnAniOver).SetDelay(delay);
                }
                else
                {
                    if(setFrom)
                        transform.localPosition = from;

                    tween = transform.DOLocalMove(to, duration).SetLoops(loopTime, loopType).OnStepComplete(OnAniOver).SetDelay(delay);
                }
                break;
            case StaType.缩放:
                if (setFrom)
                    transform.localScale = from;

                tween = transform.DOScale(to, duration).SetLoops(loopTime, loopType).OnStepComplete(OnAniOver).SetDelay(delay);
                break;
            case StaType.旋转:
                if (setFrom)
                    transform.localRotation = Quaternion.Euler(from);

                // Fast mode turns by the shortest path to the to Euler angles.
                tween = transform.DOLocalRotate(to, duration, RotateMode.Fast).SetLoops(loopTime, loopType).OnStepComplete(OnAniOver).SetDelay(delay);
                break;
            // Only from.x and to.x are used, as alpha, and the Image keeps its RGB; the color case
            // below uses x, y and z as RGB and keeps alpha.
            case StaType.透明:
                Image image = gameObject.GetComponent<Image>();

                if (image == null)
                    break;

                if (setFrom)
                    image.color = new Color(image.color.r, image.color.g, image.color.b, from.x);

                Color toColor = new Color(image.color.r, image.color.g, image.color.b, to.x);

                tween = image.DOColor(toColor, duration).SetLoops(loopTime, loopType).OnStepComplete(OnAniOver).SetDelay(delay);
                break;
            case StaType.颜色:
                Image image2 = gameObject.GetComponent<Image>();

                if (image2 == null)
                    break;

                if (setFrom)
                    image2.color = new Color(from.x, from.y, from.z, image2.color.a);

                Color toColor2 = new Color(to.x, to.y, to.z, image2.color.a);

                tween = image2.DOColor(toColor2, duration).SetLoops(loopTime, loopType).OnStepComplete(OnAniOver).SetDelay(delay);
                break;
            default:
                break;
        }

        // When enabled, the curve replaces the preset ease.
        if (isUseCurve)
            tween.SetEase(aniCurve);
        else
            tween.SetEase(path);

        // From turns the tween around, so the target jumps to the to value and animates back to
        // where it started.
        if (!isForward)
            tween.From();
    }


    [ContextMenu("倒序播放")]
    public void PlayReverse()
    {
        isForward = false;
        StartAni();
    }

    [ContextMenu("正序播放")]
    public void PlayForwaed()
    {
        isForward = true;
        StartAni();
    }

    /// <summary>
    /// This is hooked to OnStepComplete, so finalEvent fires at the end of every loop pass, not
    /// only after the last one.
    /// </summary>
    void OnAniOver()
    {
        if (finalEvent != null)
            finalEvent.Invoke();
    }
}
