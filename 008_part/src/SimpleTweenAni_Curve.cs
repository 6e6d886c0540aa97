/*
 * Animates position, scale, rotation, Image alpha or Image color from the from vector to the to
 * vector, using a Tween made by Tween.AutoManagerTween with the given duration and curve. The
 * tween is built only on the first StartAni. Each call sets the start value, subscribes an
 * OnUpdate handler that interpolates linearly by the progress value the tween passes in, and then
 * calls Play. OnAniOver runs on completion, raises finalEvent and flips Revert for yoyo loops.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class SimpleTweenAni_Curve : MonoBehaviour
{
    public AnimationCurve curve;
    public StaType aniType = StaType.位置;
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;
    public int loopTime = 1;
    public LoopType loopType;
    public float duration = 1;
    public float delay = 0;
    public Ease path = Ease.Linear;

    Tween tween;
    public UnityEvent finalEvent;

    void OnEnable()
    {
        StartAni();
    }

    void StartAni()
    {
        if (tween == null)
        {
            tween = Tween.AutoManagerTween(gameObject, duration, curve);

            // A negative loopTime still gets one repeat, and OnAniOver returns true in that case;
            // zero maps to zero repeats.
            if (loopTime < 0)
            {
                tween.RepeatTimes = 1;
            }
            else
            {
                tween.RepeatTimes = (uint)loopTime;
            }

            tween.OnComplete += OnAniOver;
        }

        switch (aniType)
        {
            case StaType.位置:
                {
                    RectTransform thisRect = gameObject.GetComponent<RectTransform>();
                    // Here from and to are applied directly as anchoredPosition, with no
                    // conversion into local space.
                    if (thisRect != null)
                    {
                        thisRect.anchoredPosition = from;
                        // For example, from (0,0), to (100,0) and scale 0.5 give (50,0).
                        tween.OnUpdate += (float scale) => { thisRect.anchoredPosition = from + (to - from) * scale; };
                    }
                    else
                    {
                        transform.localPosition = from;
                        tween.OnUpdate += (float scale) => { transform.localPosition = from + (to - from) * scale; };
                    }
                }
                break;
            case StaType.缩放:
                {
                    transform.localScale = from;
                    tween.OnUpdate += (float scale) => { transform.localScale = from + (to - from) * scale; };
                }
                break;
            case StaType.旋转:
                {
                    transform.localRotation = Quaternion.Euler(from);
                    tween.OnUpdate += (float scale) => { transform.localRotation = Quaternion.Euler(from + (to - from) * scale); };
                }
                break;
            case StaType.透明:
                {
                    Image image = gameObject.GetComponent<Image>();

                    if (image == null)
                        break;

                    // Only x of from and to sets alpha; RGB stays that of the Image.
                    Color fromColor = new Color(image.color.r, image.color.g, image.color.b, from.x);
                    image.color = fromColor;
                    Color toColor = new Color(image.color.r, image.color.g, image.color.b, to.x);
                    tween.OnUpdate += (float scale) => { image.color = fromColor + (toColor - fromColor) * scale; };
                }
                break;
            case StaType.颜色:
                {
                    Image image = gameObject.GetComponent<Image>();

                    if (image == null)
                        break;

                    Color fromColor = new Color(from.x, from.y, from.z, image.color.a);
                    image.color = fromColor;
                    Color toColor = new Color(to.x, to.y, to.z, image.color.a);
                    tween.OnUpdate += (float scale) => { image.color = fromColor + (toColor - fromColor) * scale; };
                }
                break;
            default:
                break;
        }
        tween.Play();
    }

    bool OnAniOver()
    {
        if (finalEvent != null)
            finalEvent.Invoke();

        if (loopType == LoopType.Yoyo)
        {
            tween.Revert = !tween.Revert;
        }

        // The result, true only for a negative loopTime, goes back to the tween through
        // OnComplete.
        return loopTime < 0;
    }
}
