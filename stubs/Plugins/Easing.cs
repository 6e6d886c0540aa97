// Plug-in stand-ins' shared easing equations (Robert Penner's), used by the DOTween and iTween stand-ins.
using System;

internal static class Easing
{
    private const float Back = 1.70158f;

    /// <summary>The eased share (0..1 in, about 0..1 out) of a curve family by name, e.g. "InOutQuad".</summary>
    internal static float Evaluate(string kind, float t)
    {
        switch (kind)
        {
            case "InSine": return 1f - (float)Math.Cos(t * Math.PI / 2);
            case "OutSine": return (float)Math.Sin(t * Math.PI / 2);
            case "InOutSine": return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
            case "InQuad": return t * t;
            case "OutQuad": return -t * (t - 2f);
            case "InOutQuad": return InOut(t, 2);
            case "InCubic": return t * t * t;
            case "OutCubic": return Out(t, 3);
            case "InOutCubic": return InOut(t, 3);
            case "InQuart": return (float)Math.Pow(t, 4);
            case "OutQuart": return Out(t, 4);
            case "InOutQuart": return InOut(t, 4);
            case "InQuint": return (float)Math.Pow(t, 5);
            case "OutQuint": return Out(t, 5);
            case "InOutQuint": return InOut(t, 5);
            case "InExpo": return t == 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
            case "OutExpo": return t == 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
            case "InOutExpo":
                if (t == 0f || t == 1f)
                {
                    return t;
                }
                return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1f - 0.5f * (float)Math.Pow(2, -20 * t + 10);
            case "InCirc": return 1f - (float)Math.Sqrt(1 - t * t);
            case "OutCirc": return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
            case "InOutCirc":
                return t < 0.5f ? 0.5f * (1f - (float)Math.Sqrt(1 - 4 * t * t)) : 0.5f * ((float)Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1f);
            case "InElastic": return 1f - OutElastic(1f - t);
            case "OutElastic": return OutElastic(t);
            case "InOutElastic": return t < 0.5f ? 0.5f * (1f - OutElastic(1f - 2 * t)) : 0.5f * OutElastic(2 * t - 1) + 0.5f;
            case "InBack": return t * t * ((Back + 1) * t - Back);
            case "OutBack": return 1f - Evaluate("InBack", 1f - t);
            case "InOutBack": return t < 0.5f ? 0.5f * Evaluate("InBack", 2 * t) : 0.5f * Evaluate("OutBack", 2 * t - 1) + 0.5f;
            case "InBounce": return 1f - OutBounce(1f - t);
            case "OutBounce": return OutBounce(t);
            case "InOutBounce": return t < 0.5f ? 0.5f * (1f - OutBounce(1f - 2 * t)) : 0.5f * OutBounce(2 * t - 1) + 0.5f;
            case "Spring":
                return ((float)Math.Sin(t * Math.PI * (0.2f + 2.5f * t * t * t)) * (float)Math.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
            default: return t;
        }
    }

    private static float Out(float t, int power)
    {
        return 1f - (float)Math.Pow(1f - t, power);
    }

    private static float InOut(float t, int power)
    {
        return t < 0.5f ? (float)Math.Pow(2 * t, power) / 2f : 1f - (float)Math.Pow(2 - 2 * t, power) / 2f;
    }

    private static float OutElastic(float t)
    {
        if (t == 0f || t == 1f)
        {
            return t;
        }
        return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
    }

    private static float OutBounce(float t)
    {
        const float n = 7.5625f;
        const float d = 2.75f;
        if (t < 1f / d)
        {
            return n * t * t;
        }
        if (t < 2f / d)
        {
            t -= 1.5f / d;
            return n * t * t + 0.75f;
        }
        if (t < 2.5f / d)
        {
            t -= 2.25f / d;
            return n * t * t + 0.9375f;
        }
        t -= 2.625f / d;
        return n * t * t + 0.984375f;
    }
}
