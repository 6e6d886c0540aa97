using UnityEngine;

/// <summary>
/// Plays a model's animator states for what its runner (or pet) does. Each play sets the
/// animator's "AniParam" to the variant asked for and plays the state of that name; the run speed
/// goes to "Speed" and the run variant to "RunType". A ride's animator, when the model has one,
/// follows the rider.
/// </summary>
public class AnimatorControl : MonoBehaviour
{
    public const string State_RunNormal = "Run_Ani_Normal";
    public const string State_Run = "Run";

    [HideInInspector]
    public Animator animator;
    [HideInInspector]
    public Animator rideAnimator;

    private int m_runType;

    public void Init(RuntimeAnimatorController controller)
    {
        Animator[] animators = GetComponentsInChildren<Animator>(true);
        if (animators.Length > 0)
        {
            animator = animators[0];
        }
        else
        {
            animator = gameObject.AddComponent<Animator>();
        }
        rideAnimator = animators.Length > 1 ? animators[1] : null;
        if (controller != null)
        {
            animator.runtimeAnimatorController = controller;
        }
    }

    /// <summary>
    /// A gun is not changed in the middle of a change, a take-off, a death or a revival.
    /// </summary>
    public bool IsCanChangeGun()
    {
        if (animator == null)
        {
            return false;
        }
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
        return !info.IsName("ChangeGun") && !info.IsName("Jump_Start") && !info.IsName("Dead") && !info.IsName("Resurrection");
    }

    public void onSpeedChange(int speed)
    {
        SetParam("Speed", speed);
    }

    public void changeRunAni(int type)
    {
        SetParam("RunType", type);
        Play(RunState(), type);
    }

    public void playRun(int runType)
    {
        m_runType = runType;
        Play(RunState(), runType);
    }

    public void playIdle(int id)
    {
        Play("idle", id);
    }

    public void playMissionSuccess(int id)
    {
        Play("Mission_Success", id);
    }

    public void playMissionFailed(int id)
    {
        Play("Mission_Failed", id);
    }

    public void playScoff()
    {
        Play("Scoff", 0);
    }

    public void playBalance(bool isBalance)
    {
        if (isBalance)
        {
            Play("Balance", 0);
        }
        else
        {
            Play(RunState(), m_runType);
        }
    }

    public void playHighJump()
    {
        Play("HighJump", 0);
    }

    public void playFallToGround()
    {
        Play("Fall_To_Ground", 0);
    }

    public void playRiseToAir()
    {
        Play("fly", 0);
    }

    public void playJump()
    {
        Play("Jump_Start", 0);
    }

    public void playRoll()
    {
        Play("Roll", 0);
    }

    public void playTurnLeft(int param)
    {
        Play("Turn_Left", param);
    }

    public void playTurnRight(int param)
    {
        Play("Turn_Right", param);
    }

    public void playHurt()
    {
        Play("GroundHurt", 0);
    }

    public void playDead(int id)
    {
        Play("Dead", id);
    }

    public void playResurrection(int healthy)
    {
        Play("Resurrection", healthy);
    }

    public void playThrowObj()
    {
        Play("Throw_Obj", 0);
    }

    public void playHitedByProp(int id)
    {
        Play("Prop_Hited", id);
    }

    public void playBuffOver()
    {
        Play("Prop_Buff_Over", 0);
    }

    public void playOpenTresure()
    {
        Play("OpenTresure", 0);
    }

    /// <summary>
    /// Falling plays the fall; landing goes back to the run.
    /// </summary>
    public void playFall(bool isFall)
    {
        if (isFall)
        {
            Play("Fall", 0);
        }
        else
        {
            Play(RunState(), m_runType);
        }
    }

    public void playSkill()
    {
        Play("Skill", 0);
    }

    /// <summary>
    /// A negative hand fires with the left, otherwise the right.
    /// </summary>
    public void playGunShoot(int hand)
    {
        Play(hand < 0 ? "Attack_Left" : "Attack_Right", hand);
    }

    public void playChangeGun()
    {
        Play("ChangeGun", 0);
    }

    private string RunState()
    {
        return m_runType == 1 ? State_Run : State_RunNormal;
    }

    private void Play(string state, int param)
    {
        SetParam("AniParam", param);
        if (animator != null)
        {
            animator.Play(state);
        }
        if (rideAnimator != null)
        {
            rideAnimator.Play(state);
        }
    }

    private void SetParam(string name, int value)
    {
        if (animator != null)
        {
            animator.SetInteger(name, value);
        }
        if (rideAnimator != null)
        {
            rideAnimator.SetInteger(name, value);
        }
    }
}
