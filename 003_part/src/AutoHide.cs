/*
 * Deactivates the object after m_hideTime seconds of scaled time, then resets the timer so it
 * counts again when reactivated.
 */
using UnityEngine;

public class AutoHide : MonoBehaviour
{
    public float m_hideTime = 1.0f;
    private float m_timer = 0;

	// Update is called once per frame
	void Update ()
    {
        m_timer += Time.deltaTime;
		if (m_timer >= m_hideTime)
        {
            m_timer = 0;
            gameObject.SetActive(false);
        }
	}
}
