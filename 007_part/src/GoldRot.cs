/*
 * Spins a coin model about its local forward axis at Speed times 2 degrees per second, so 400 with
 * the default of 200. It spins only while visible, or always when it has no MeshRenderer, because
 * the visibility callbacks need a renderer.
 */
using UnityEngine;

public class GoldRot : MonoBehaviour {
    /// <summary>
    /// 简单旋转  gold下
    /// </summary>
    public Gold gold;
    Transform Self;
    public int Speed = 200;

    private bool m_isInScreen = false;
    private bool m_isHasMeshRender = true;
    void OnEnable()
    {
        Self = transform; 
		m_isHasMeshRender = GetComponent<MeshRenderer>() != null;
    }
    void FixedUpdate()
    {
        if (m_isInScreen || !m_isHasMeshRender)
        { 
            Self.Rotate(Vector3.forward * Time.deltaTime * Speed * 2);
        }
    }
    void OnBecameVisible()
    {
        m_isInScreen = true;
    }

    void OnBecameInvisible()
    {
        m_isInScreen = false;
    }
}
