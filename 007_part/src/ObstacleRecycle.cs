using UnityEngine;

/// <summary>
/// On an obstacle, replaces ObstacleGroup.HideDistance: the obstacle goes back to its pool once it
/// is this far behind the player.
/// </summary>
public class ObstacleRecycle : MonoBehaviour
{
    public float distance = 80f;
}
