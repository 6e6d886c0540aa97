/*
 * Eases Unity's global Time.timeScale toward a target set by TweenTo, stepping it in Update; Reset
 * returns it to 1.
 */
using UnityEngine;

//游戏时间缩放管理
public class TimeScaleManager : MonoBehaviour {
    public TimeScaleManager instance;
    private float targetScale = 0;
    private float tweenTime = 0;
    private bool isStart = false;


    void Awake() {
        instance = this;
    }

    //缓动到指定时间
    public void TweenTo(float _targetScale, float _time) {
        targetScale = _targetScale;
        tweenTime = _time;
        isStart = true;
    }

    public void Reset(bool isTween = true) {
        if (isTween) {
            TweenTo(1, 1);
        } else {
            isStart = false;
            Time.timeScale = 1;
        }
    }

    void Update() {
        if (isStart) {
            // Each frame moves a fixed fraction of the remaining gap, not scaled by deltaTime:
            // scale 1, target 0.5, fraction 0.5 gives 0.75, then 0.625.
            Time.timeScale = Mathf.Lerp(Time.timeScale, targetScale, tweenTime);
            //达到后取消缓动
            if (Time.timeScale == targetScale)
                isStart = false;
        }
    }
}
