using UnityEngine;

/// <summary>
/// Throws a runner from startPos onto target in an arc, at speedX along the ground and under
/// gravity.
/// </summary>
public class CharacterBounceEvent : GameEvent
{
    public const string Name = "CHARACTER_BOUNCE_EVT";

    public CharacterControl playerControl;
    public Vector3 startPos;
    public Vector3 target;
    public float speedX;
    public float gravity;
    public CameraParameterRecorder recorder;

    public CharacterBounceEvent(CharacterControl playerControl, Vector3 startPos, Vector3 target, float speedX, float gravity, CameraParameterRecorder recorder = null) : base(Name)
    {
        this.playerControl = playerControl;
        this.startPos = startPos;
        this.target = target;
        this.speedX = speedX;
        this.gravity = gravity;
        this.recorder = recorder;
    }
}
