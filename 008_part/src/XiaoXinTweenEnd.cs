/*
 * Alternates a DOTween animation between pause and run phases, starting paused. Update counts
 * timeCurr down each frame; at zero it flips isPause, reloads the timer with the next phase's
 * length, and restarts or pauses anim.
 */
using DG.Tweening;
using UnityEngine;

public class XiaoXinTweenEnd : MonoBehaviour
{
    [HowinInspectorLabel("控制的动画")]
    public DOTweenAnimation anim;
    [HowinInspectorLabel("是否暂停状态")]
    public bool isPause = false;
    [HowinInspectorLabel("动画暂停时长")]
    public float timePauseTotal = 2f;
    [HowinInspectorLabel("动画运行时长")]
    public float timeRunToatl = 2f;
    [HowinInspectorLabel("当前倒计时")]
    public float timeCurr;

    private void Awake()
    {
        this.isPause = true;
        this.timeCurr = this.timePauseTotal;
    }

    private void Update()
    {
        this.timeCurr -= Time.deltaTime;
        if (this.timeCurr <= 0f)
        {
            if (this.isPause)
            {
                this.timeCurr = this.timeRunToatl;
                this.isPause = false;
                // Restarts from the beginning each run phase, with false skipping the tween's
                // start delay.
                this.anim.DORestart(false);
            }
            else
            {
                this.timeCurr = this.timePauseTotal;
                this.isPause = true;
                this.anim.DOPause();
            }
        }
    }
}
