using DG.Tweening;
using UnityEngine;

/// <summary>
/// The big-wheel screen; a star landing on it shakes it. It registers itself with
/// UIBigWheelManager on waking.
/// </summary>
public class UIBigWheelMainPanel : MonoBehaviour, UIBigWheelInf
{
    public const string Name = "UIBigWheelMainPanel";
    public static UIBigWheelMainPanel instance;

    public float m_shakeDuration = 0.3f;
    public Vector3 m_shakeStrength = new Vector3(15, 15);

    public static UIBigWheelMainPanel SharedBigWheelMain()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        if (UIBigWheelManager.instance != null)
        {
            UIBigWheelManager.instance.RegisterInf(this);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void ShakeScreen()
    {
        transform.DOShakePosition(m_shakeDuration, m_shakeStrength, 50, 90, false);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
