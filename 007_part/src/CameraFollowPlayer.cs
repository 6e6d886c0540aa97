using UnityEngine;

/// <summary>
/// Keeps its camera at FollowDelta from the player, in the player's frame, looking at the player.
/// </summary>
public class CameraFollowPlayer : MonoBehaviour
{
    public Vector3 FollowDelta = new Vector3(0, 5, -10);

    void LateUpdate()
    {
        PlayerControl player = PlayerControl.Instance;
        if (player == null || player.trans == null)
        {
            return;
        }
        transform.position = player.trans.position + player.trans.rotation * FollowDelta;
        transform.LookAt(player.trans.position);
    }
}
