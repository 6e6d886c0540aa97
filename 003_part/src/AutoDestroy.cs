/*
 * Destroys its own GameObject m_timeDestroy seconds after Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoDestroy : MonoBehaviour
{
    public float m_timeDestroy = 1.0f;

	void Start ()
    {
        Destroy(gameObject, m_timeDestroy);
    }
}
