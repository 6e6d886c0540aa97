// Engine stand-in: Matrix4x4, real math (column-vector convention, as in Unity).
namespace UnityEngine
{
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;

        public static Matrix4x4 identity
        {
            get { return TRS(Vector3.zero, Quaternion.identity, Vector3.one); }
        }

        internal static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale)
        {
            Vector3 x = rotation * new Vector3(scale.x, 0f, 0f);
            Vector3 y = rotation * new Vector3(0f, scale.y, 0f);
            Vector3 z = rotation * new Vector3(0f, 0f, scale.z);
            Matrix4x4 m = new Matrix4x4();
            m.m00 = x.x; m.m01 = y.x; m.m02 = z.x; m.m03 = position.x;
            m.m10 = x.y; m.m11 = y.y; m.m12 = z.y; m.m13 = position.y;
            m.m20 = x.z; m.m21 = y.z; m.m22 = z.z; m.m23 = position.z;
            m.m33 = 1f;
            return m;
        }

        public Vector3 MultiplyPoint3x4(Vector3 point)
        {
            return new Vector3(
                m00 * point.x + m01 * point.y + m02 * point.z + m03,
                m10 * point.x + m11 * point.y + m12 * point.z + m13,
                m20 * point.x + m21 * point.y + m22 * point.z + m23);
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            float[] x = a.ToArray();
            float[] y = b.ToArray();
            float[] r = new float[16];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    float sum = 0f;
                    for (int k = 0; k < 4; k++)
                    {
                        sum += x[i * 4 + k] * y[k * 4 + j];
                    }
                    r[i * 4 + j] = sum;
                }
            }
            return FromArray(r);
        }

        private float[] ToArray()
        {
            return new[] { m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33 };
        }

        private static Matrix4x4 FromArray(float[] v)
        {
            Matrix4x4 m = new Matrix4x4();
            m.m00 = v[0]; m.m01 = v[1]; m.m02 = v[2]; m.m03 = v[3];
            m.m10 = v[4]; m.m11 = v[5]; m.m12 = v[6]; m.m13 = v[7];
            m.m20 = v[8]; m.m21 = v[9]; m.m22 = v[10]; m.m23 = v[11];
            m.m30 = v[12]; m.m31 = v[13]; m.m32 = v[14]; m.m33 = v[15];
            return m;
        }

        /// <summary>The inverse of TRS(position, rotation, scale): scale, then rotation, then position undone.</summary>
        internal static Matrix4x4 InverseTRS(Vector3 position, Quaternion rotation, Vector3 scale)
        {
            Quaternion inv = Quaternion.Inverse(rotation);
            Vector3 s = new Vector3(scale.x == 0f ? 0f : 1f / scale.x, scale.y == 0f ? 0f : 1f / scale.y, scale.z == 0f ? 0f : 1f / scale.z);
            Vector3 x = Vector3.Scale(s, inv * Vector3.right);
            Vector3 y = Vector3.Scale(s, inv * Vector3.up);
            Vector3 z = Vector3.Scale(s, inv * Vector3.forward);
            Vector3 t = -Vector3.Scale(s, inv * position);
            Matrix4x4 m = new Matrix4x4();
            m.m00 = x.x; m.m01 = y.x; m.m02 = z.x; m.m03 = t.x;
            m.m10 = x.y; m.m11 = y.y; m.m12 = z.y; m.m13 = t.y;
            m.m20 = x.z; m.m21 = y.z; m.m22 = z.z; m.m23 = t.z;
            m.m33 = 1f;
            return m;
        }
    }
}
