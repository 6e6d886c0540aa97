// Engine stand-in: Matrix4x4, real math (column-vector convention, as in Unity).
namespace UnityEngine
{
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;

        internal static Matrix4x4 identity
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
    }
}
