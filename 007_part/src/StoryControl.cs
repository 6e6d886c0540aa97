using UnityEngine;

/// <summary>
/// A story trigger box in an obstacle group; the box is the BoxCollider beside it.
/// </summary>
public class StoryControl : MonoBehaviour
{
    public int storyID = 0;
}
