/*
 * Spins the object at m_speed degrees per second around each axis in m_axis, making one Rotate
 * call per entry, so a repeated axis spins twice as fast. With m_isIgnoreTimeScale set, real
 * elapsed time is used, so rotation continues at time scale 0.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    public float m_speed;
    public Axis[] m_axis;

    public bool m_isIgnoreTimeScale = true;

	// Use this for initialization
    private float m_lastFrame = 0;
	void Awake ()
    {
        m_lastFrame = Time.realtimeSinceStartup;
	}

	// Update is called once per frame
	void Update ()
    {
        float diff = 0;
		if (m_isIgnoreTimeScale)
		{
			diff = (Time.realtimeSinceStartup - m_lastFrame);
			m_lastFrame = Time.realtimeSinceStartup;
		}
		else
		{
            diff = Time.deltaTime;
		}

		for (int i = 0; i < m_axis.Length; i++)
        {
            if (m_axis[i] == Axis.X)
            {
                transform.Rotate(m_speed * diff, 0, 0);
            }
            else if (m_axis[i] == Axis.Y)
            {
                transform.Rotate(0, m_speed * diff, 0);
            }
            else
            {
                transform.Rotate(0, 0, m_speed * diff);
            }
        }
	}
}
