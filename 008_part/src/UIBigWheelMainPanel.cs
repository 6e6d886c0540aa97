using DG.Tweening;
using UnityEngine;

/// <summary>
/// The big-wheel screen as a star landing on it reads it: it shakes.
/// </summary>
public class UIBigWheelMainPanel : MonoBehaviour
{
    public static UIBigWheelMainPanel instance;

    public static UIBigWheelMainPanel SharedBigWheelMain()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public void ShakeScreen()
    {
        transform.DOShakePosition(0.3f, new Vector3(15, 15), 50, 90, false);
    }
}
