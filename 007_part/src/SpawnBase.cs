using UnityEngine;

/// <summary>
/// Per-spawn settings read by other spawn code; type is set from code, not the Inspector.
/// </summary>
public class SpawnBase : MonoBehaviour
{
    //The spawn type
    [HideInInspector]
    public SpawnType type;

    //The spawn respawn duration
    public float duration = 0;

    //The spawn manager manage spawn object id
    public int spawnID = 1;

    //The spawn show rate
    public float showRate = 1;
}
