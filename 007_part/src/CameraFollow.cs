using UnityEngine;

/// <summary>
/// The run's camera rig ("CameraBox"): it stays distance behind and height above its target,
/// turned shiftAngle from the target's heading, easing toward that place with the dampings, and
/// looks at the target raised by lookHeight. The camera itself ("Main Camera") sits under
/// animTrans, which the shake moves.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public static CameraFollow Instance;

    public Transform target;
    public Transform animTrans;
    [HideInInspector]
    public Camera cam;
    public Transform[] collidePoints;

    public float MaxFOV = 70f;
    public float distance = 10f;
    public float height = 5f;
    public float targetLookHeight;
    public float shiftAngle;
    public float lookHeight;
    public float heightDamping = 2f;
    public float shiftDamping = 3f;
    public float distanceDamping = 10f;
    public bool isFollowTarget = true;
    public float lerpDamping = 1f;
    /// <summary>
    /// Whether the camera turns with the target's heading.
    /// </summary>
    public bool isAutoRotate = true;

    public float shakeTime = 0.3f;
    public float shakeStrength = 0.3f;

    private float m_curDistance;
    private float m_curHeight;
    private float m_curAngle;
    private bool m_isSlope;
    private float m_slopeY;
    private float m_shakeLeft;
    private Vector3 m_animOrigin;

    void Awake()
    {
        Instance = this;
        if (animTrans == null)
        {
            animTrans = transform;
        }
        cam = GetComponentInChildren<Camera>(true);
        m_animOrigin = animTrans.localPosition;
    }

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Puts the camera straight on its place for the current settings, without easing.
    /// </summary>
    public void Init()
    {
        if (target == null)
        {
            return;
        }
        m_isSlope = false;
        m_curDistance = distance;
        m_curHeight = target.position.y + height;
        m_curAngle = WantedAngle();
        Place(1);
    }

    /// <summary>
    /// While the target is in the air from a jump the camera keeps the height it had at the
    /// take-off, so the jump does not shake the view.
    /// </summary>
    public void SetSlopeCamera()
    {
        if (target == null)
        {
            return;
        }
        m_isSlope = true;
        m_slopeY = target.position.y;
    }

    /// <summary>
    /// Gives another camera this rig's view settings.
    /// </summary>
    public void SetCameraParam(Camera other)
    {
        if (other == null || cam == null)
        {
            return;
        }
        other.fieldOfView = cam.fieldOfView;
        other.farClipPlane = cam.farClipPlane;
    }

    public void ShakeCamera()
    {
        m_shakeLeft = shakeTime;
    }

    void LateUpdate()
    {
        if (target != null && isFollowTarget)
        {
            Place(Time.deltaTime);
        }
        Shake();
    }

    private float WantedAngle()
    {
        return (isAutoRotate ? target.eulerAngles.y : 0) + shiftAngle;
    }

    private void Place(float deltaTime)
    {
        float baseY = target.position.y;
        if (m_isSlope)
        {
            if (baseY <= m_slopeY)
            {
                m_isSlope = false;
            }
            else
            {
                baseY = m_slopeY;
            }
        }
        float step = deltaTime * lerpDamping;
        m_curAngle = Mathf.LerpAngle(m_curAngle, WantedAngle(), shiftDamping * step);
        m_curHeight = Mathf.Lerp(m_curHeight, baseY + height, heightDamping * step);
        m_curDistance = Mathf.Lerp(m_curDistance, distance, distanceDamping * step);

        Vector3 position = target.position - Quaternion.Euler(0, m_curAngle, 0) * Vector3.forward * m_curDistance;
        position.y = m_curHeight;
        transform.position = position;
        transform.LookAt(target.position + Vector3.up * (lookHeight + targetLookHeight));
    }

    private void Shake()
    {
        if (m_shakeLeft <= 0 || animTrans == transform)
        {
            return;
        }
        m_shakeLeft -= Time.deltaTime;
        if (m_shakeLeft <= 0)
        {
            animTrans.localPosition = m_animOrigin;
            return;
        }
        float strength = shakeStrength * m_shakeLeft / shakeTime;
        animTrans.localPosition = m_animOrigin + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), 0);
    }
}
