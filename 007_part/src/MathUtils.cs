using UnityEngine;

public static class MathUtils
{
    /// <summary>
    /// Moves current toward target as a critically damped spring that gets there in about
    /// smoothTime seconds; velocity carries the spring's speed between calls.
    /// </summary>
    public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
    {
        smoothTime = Mathf.Max(0.0001f, smoothTime);
        float deltaTime = Time.deltaTime;
        float omega = 2f / smoothTime;
        float x = omega * deltaTime;
        float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
        float change = current - target;
        float temp = (currentVelocity + omega * change) * deltaTime;
        currentVelocity = (currentVelocity - omega * temp) * exp;
        float output = target + (change + temp) * exp;
        if ((target - current > 0f) == (output > target))
        {
            output = target;
            currentVelocity = deltaTime > 0 ? (output - target) / deltaTime : 0;
        }
        return output;
    }
}
