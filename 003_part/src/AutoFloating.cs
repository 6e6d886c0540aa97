/*
 * Bobs the object in a sine wave along one local axis around the position captured in Awake. With
 * m_isIgnoreTimeScale set, elapsed time comes from the real clock, so it keeps moving while the
 * time scale is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoFloating : MonoBehaviour
{
    public Axis m_axis;
	public float m_amplitude = 1.0f;
    public float m_frequence = 1.0f;

    public bool m_isIgnoreTimeScale = true;

    private Vector3 m_originalPos;
    private float m_lastFrame = 0;

    private float m_time = 0;

	void Awake()
	{
		m_lastFrame = Time.realtimeSinceStartup;
		m_originalPos = transform.localPosition;
	}

	void Update()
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

        m_time += diff;
        // m_frequence is in radians per second: amplitude 2, frequency 1 and m_time 1.57 give an
        // offset of about 2.
        float value = m_amplitude * Mathf.Sin(m_time * m_frequence);
        if (m_axis == Axis.X)
        {
            transform.localPosition = m_originalPos + new Vector3(value, 0, 0);
        }
        else if (m_axis == Axis.Y)
        {
            transform.localPosition = m_originalPos + new Vector3(0, value, 0);
        }
        else
        {
            transform.localPosition = m_originalPos + new Vector3(0, 0, value);
        }
	}

    public void ResetOriginalPos(Vector3 pos)
    {
        m_originalPos = pos;
    }
}
