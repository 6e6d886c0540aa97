// Engine stand-in: AnimationCurve and Keyframe, real values: Hermite segments between keys, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationCurve
    {
        private List<Keyframe> m_keys = new List<Keyframe>();

        public WrapMode preWrapMode = WrapMode.ClampForever;
        public WrapMode postWrapMode = WrapMode.ClampForever;

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            m_keys.AddRange(keys);
            m_keys.Sort((a, b) => a.time.CompareTo(b.time));
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tangent = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public void RemoveKey(int index)
        {
            m_keys.RemoveAt(index);
        }

        public float Evaluate(float time)
        {
            if (m_keys.Count == 0)
            {
                return 0f;
            }
            Keyframe first = m_keys[0];
            Keyframe last = m_keys[m_keys.Count - 1];
            if (m_keys.Count == 1)
            {
                return first.value;
            }
            float start = first.time;
            float length = last.time - start;
            if (time < start)
            {
                time = Wrap(preWrapMode, time, start, length);
            }
            else if (time > last.time)
            {
                time = Wrap(postWrapMode, time, start, length);
            }
            if (time <= start)
            {
                return first.value;
            }
            if (time >= last.time)
            {
                return last.value;
            }
            int i = 1;
            while (m_keys[i].time < time)
            {
                i++;
            }
            Keyframe k0 = m_keys[i - 1];
            Keyframe k1 = m_keys[i];
            float dt = k1.time - k0.time;
            float s = (time - k0.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            // An infinite tangent, as Unity's constant (stepped) keys carry, gives infinity or NaN
            // here between the keys, whereas Unity holds the earlier key's value.
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }

        private static float Wrap(WrapMode mode, float time, float start, float length)
        {
            if (length <= 0f)
            {
                return start;
            }
            float local = time - start;
            if (mode == WrapMode.Loop)
            {
                return start + (float)(local - Math.Floor(local / length) * length);
            }
            if (mode == WrapMode.PingPong)
            {
                float period = length * 2f;
                float p = (float)(local - Math.Floor(local / period) * period);
                return start + (p <= length ? p : period - p);
            }
            return time;
        }
    }

    public struct Keyframe
    {
        public Keyframe(float time, float value) : this(time, value, 0f, 0f)
        {
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }

        /// <summary>
        /// These properties are read-only here, unlike Unity's Keyframe, whose time, value and
        /// tangents can be set.
        /// </summary>
        public float time { get; }

        public float value { get; }

        public float inTangent { get; }

        public float outTangent { get; }
    }
}
