/*
 * Drives a pet's Animator through two integer parameters, "AnimaState" and "RandomAnim". Each Play
 * method sets petAnimatorState and randomAnim, then pushes both through ChangeAnimaState. Tap,
 * feed, boat and level-up also dispatch a PetUIAnimChangeEvent carrying animState. Born,
 * OtherAnimaOver and IdleOver only update the Animator. Init must run first, or ChangeAnimaState
 * does nothing.
 */
using UnityEngine;

public class PetAnimsCtrl : MonoBehaviour
{
    private const string m_StateName = "AnimaState";
    private const string m_SerialName = "RandomAnim";
    public PetAnimState animState;
    public Animator petAnimator;
    public AnimatorState petAnimatorState;
    public int randomAnim = 0;
    public bool HasDie = false;
    public float Idle_01Time = 2f;

    /// <summary>
    /// 初始化宠物动画组建
    /// </summary>
    public void Init()
    {
        // Throws if the object has no child.
        petAnimator = transform.GetChild(0).GetComponent<Animator>();
    }

    /// <summary>
    /// 事件分发
    /// </summary>
    public void DispatchEvent()
    {
        GameEventDispatcher.dispatcherEvent(gameObject, new PetUIAnimChangeEvent(animState));
    }

    /// <summary>
    /// 播放点击动画/状态切换
    /// </summary>
    public void PlayTap()
    {
        // The int Random.Range excludes its upper bound, so this yields enum value 5 or 6.
        animState = (PetAnimState)Random.Range(0, 2) + 5;
        petAnimatorState = AnimatorState.Tap;
        randomAnim = Random.Range(0, 2);
        ChangeAnimaState();
        DispatchEvent();
    }

    /// <summary>
    /// 动画状态修改
    /// </summary>
    public void ChangeAnimaState()
    {
        if (petAnimator != null)
        {
            petAnimator.SetInteger(m_StateName, (int)petAnimatorState);
            petAnimator.SetInteger(m_SerialName, randomAnim);
        }
    }


    /// <summary>
    /// 播放喂食动画/状态切换
    /// </summary>
    public void PlayFeed()
    {
        // A feed request while already in Feed is ignored until another state is set.
        if (petAnimatorState == AnimatorState.Feed)
            return;

        // Yields enum value 7 or 8.
        animState = (PetAnimState)Random.Range(0, 2) + 7;
        petAnimatorState = AnimatorState.Feed;
        randomAnim = Random.Range(0, 2);
        ChangeAnimaState();
        DispatchEvent();
    }

    /// <summary>
    /// 播放上船动画
    /// </summary>
    public void PlayOnBoat()
    {
        animState = PetAnimState.OnBoat;
        petAnimatorState = AnimatorState.Boat;
        randomAnim = 0;
        ChangeAnimaState();
        DispatchEvent();
    }

    /// <summary>
    /// 播放出船动画
    /// </summary>
    public void PlayOutBoat()
    {
        animState = PetAnimState.OutBoat;
        // On and out share the Boat state; randomAnim 0 or 1 selects which clip plays.
        petAnimatorState = AnimatorState.Boat;
        randomAnim = 1;
        ChangeAnimaState();
        DispatchEvent();
    }

    /// <summary>
    /// 播放升级动画
    /// </summary>
    public void PlayLevelUp()
    {
        animState = PetAnimState.LevelUp;
        petAnimatorState = AnimatorState.Upgrade;
        randomAnim = 0;
        ChangeAnimaState();
        DispatchEvent();
    }

    /// <summary>
    /// 播放出生动画
    /// </summary>
    public void PlayBorn()
    {
        petAnimatorState = AnimatorState.Born;
        randomAnim = 0;
        ChangeAnimaState();
    }

    /// <summary>
    /// 其他动画播放结束，恢复空闲状态
    /// </summary>
    public void OtherAnimaOver()
    {
        petAnimatorState = AnimatorState.Idle;
        randomAnim = 0;
        ChangeAnimaState();
    }

    /// <summary>
    /// Idle动画播放结束，有概率播放其他动画
    /// </summary>
    public void IdleOver()
    {
        petAnimatorState = AnimatorState.Idle;
        // Yields 1, 2 or 3, so the Animator can switch to one of three variants.
        randomAnim = Random.Range(1, 4);
        ChangeAnimaState();
    }
}
