/*
 * Reports the UI type, MapUI unless a subclass overrides GetUItype.
 */
using UnityEngine.UI;

public class BaseUIStack : UnityEngine.MonoBehaviour
{
    public virtual UIType GetUItype()
    {
        return UIType.MapUI;
    }
}
