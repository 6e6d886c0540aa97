using UnityEngine;

/// <summary>
/// The camera of the boat runs: a hit sets EnabledPingPong and the camera rocks from side to side
/// for a moment; a speed effect widens the view and narrows it back over its time.
/// </summary>
public class CameraFollowSc : MonoBehaviour
{
    public static CameraFollowSc self;

    public bool EnabledPingPong;
    public float pingPongTime = 0.5f;
    public float pingPongAngle = 3f;
    public float speedFov = 10f;

    private Camera m_cam;
    private float m_pingPongLeft;
    private float m_speedTime;
    private float m_speedLeft;
    private float m_baseFov;
    private Quaternion m_baseRotation;

    void Awake()
    {
        self = this;
        m_cam = GetComponentInChildren<Camera>(true);
        m_baseRotation = transform.localRotation;
        if (m_cam != null)
        {
            m_baseFov = m_cam.fieldOfView;
        }
    }

    public void StartSpeedEffect(float time)
    {
        m_speedTime = time;
        m_speedLeft = time;
    }

    void LateUpdate()
    {
        if (EnabledPingPong)
        {
            EnabledPingPong = false;
            m_pingPongLeft = pingPongTime;
        }
        if (m_pingPongLeft > 0)
        {
            m_pingPongLeft -= Time.deltaTime;
            float angle = m_pingPongLeft > 0 ? Mathf.Sin(m_pingPongLeft * 40f) * pingPongAngle * m_pingPongLeft / pingPongTime : 0;
            transform.localRotation = m_baseRotation * Quaternion.Euler(0, 0, angle);
        }
        if (m_speedLeft > 0 && m_cam != null)
        {
            m_speedLeft -= Time.deltaTime;
            m_cam.fieldOfView = m_baseFov + speedFov * Mathf.Max(0, m_speedLeft) / m_speedTime;
        }
    }
}
