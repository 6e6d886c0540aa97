/*
 * Runs the end-of-level sequence through three checkpoints: start, middle and end. Each frame,
 * Update measures the signed distance to the active checkpoint along the player's forward. When
 * that distance reaches zero or less, the player is pulled back by the overshoot onto the
 * checkpoint, that stage's action runs, and the next stage is armed. The start stage enables and
 * places the win camera, sets the player's speed and completes the level. The middle stage plays
 * the camera animation. The end stage stops the player and plays the happy animation.
 */
using ZPStudio;
using UnityEngine;

public class GameOver : MonoBehaviour
{
    static int State_None = 0;
    static int State_Start = 1;
    static int State_Middle = 2;
    static int State_End = 3;

    public Transform start;
    public Transform middle;
    public Transform end;
    public float speed;

    int curState;
    public static GameOver Instance;
    void OnSpawned()
    {
        // Only the first spawned instance becomes Instance and arms the sequence; others stay in
        // State_None and do nothing in Update.
        if (Instance == null)
            Instance = this;
        if (Instance == this)
            curState = State_Start;
    }
    // Update is called once per frame
    public void Update()
    {
        if (curState == State_Start)
        {
            if (GetTriggerPointOffset(start) <= 0)
            {
                // The offset is zero or negative here, so this moves the player back onto the
                // checkpoint. With the player at z 10 facing +z and the checkpoint at z 9.6, the
                // offset is −0.4 and the player returns to z 9.6.
                PlayerControl.Instance.trans.position += PlayerControl.Instance.trans.forward * GetTriggerPointOffset(start);
                GroundManager.instance.winCamera.gameObject.SetActive(true);
                GroundManager.instance.winCamera.transform.position = InitPosition();
                GroundManager.instance.winCamera.transform.rotation = PlayerControl.Instance.trans.rotation;
                GroundManager.instance.winCamera.PauseAnimation();
                PlayerControl.Instance.speed = speed;
                PlayerControl.Instance.currentSpeed = speed;
                curState = State_Middle;

                LevelModelManager.Instance.Completed();
                PlayerControl.Instance.character.trackId = 0;
            }
        }
        else if (curState == State_Middle)
        {
            if (GetTriggerPointOffset(middle) <= 0)
            {
                PlayerControl.Instance.trans.position += PlayerControl.Instance.trans.forward * GetTriggerPointOffset(middle);
                //运镜转动相机
                GroundManager.instance.winCamera.PlayAnimation();
                curState = State_End;
            }
        }
        else if (curState == State_End)
        {
            if (GetTriggerPointOffset(end) <= 0)
            {
                PlayerControl.Instance.trans.position += PlayerControl.Instance.trans.forward * GetTriggerPointOffset(end);
                PlayerControl.Instance.speed = 0;
                PlayerControl.Instance.currentSpeed = 0;
                GroundManager.instance.winCamera.PlayHappy();
                // State_None stops all further checks in Update.
                curState = State_None;
            }
        }
    }
    Vector3 InitPosition()
    {
        if (GroundManager.instance.curGround.IsSpline())
        {
            // On spline ground, the camera starts at the spline position.
            return PlayerControl.Instance.splineRun.splinePosition;
        }
        else
        {
            Vector3 trackNormal = PlayerControl.Instance.running.groundMoveDirection;
            Vector3 playerPosition = PlayerControl.Instance.trans.position;
            Vector3 trackStartPos = PlayerControl.Instance.running.groundTrackInfo.start;
            // Projects the player onto the line through the track start along the move direction,
            // which drops the sideways lane offset when the direction has unit length. For
            // example, start (0,0,0), direction (0,0,1) and player (1.5,0,8) give (0,0,8).
            return trackStartPos + trackNormal * Vector3.Dot(playerPosition - trackStartPos, trackNormal);
        }
    }
    float GetTriggerPointOffset(Transform tr)
    {
        // Positive while the checkpoint is still ahead of the player, and zero or negative once it
        // is reached or passed.
        return Vector3.Dot(PlayerControl.Instance.trans.forward, tr.position - PlayerControl.Instance.trans.position);
    }
}
