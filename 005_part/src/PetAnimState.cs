/// <summary>
/// Values follow declaration order from UIIdle = 0, so new states belong at the end to keep
/// existing values.
/// </summary>
public enum PetAnimState {

    /// <summary>
    /// UI界面Idle动画
    /// </summary>
    UIIdle = 0,

    /// <summary>
    /// UI界面Idle动画1
    /// </summary>
    UIIdle1,

    /// <summary>
    /// UI界面Idle动画2
    /// </summary>
    UIIdle2,


    /// <summary>
    /// UI界面Idle动画1
    /// </summary>
    Idle1,

    /// <summary>
    /// UI界面Idle动画2
    /// </summary>
    Idle2,

    /// <summary>
    /// UI界面BeTap动画1
    /// </summary>
    BeTap1,

    /// <summary>
    /// UI界面BeTap动画2
    /// </summary>
    BeTap2,

    /// <summary>
    /// UI界面Feed动画
    /// </summary>
    Feed1,

    /// <summary>
    /// UI界面Feed动画
    /// </summary>
    Feed2,

    /// <summary>
    /// 过渡动画到出生
    /// </summary>
    Born,

    /// <summary>
    /// Boat states pair with AnimatorState.Boat.
    /// </summary>
    OnBoat,

    OutBoat,

    /// <summary>
    /// 升级动画
    /// </summary>
    LevelUp,

    /// <summary>
    /// 饥饿动画
    /// </summary>
    Hungry,

    /// <summary>
    /// Jump, Down and Die carry no description; their use is not shown here.
    /// </summary>
    Jump,

    Down,

    Die

}
