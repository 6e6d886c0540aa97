/// <summary>
/// Animator event names with implicit values 0 (Turn_Left) to 26 (ChangeGun). Inserting or
/// reordering members changes the integer of every later member.
/// </summary>
public enum AnimatorEventType
{  
   	Turn_Left,
    Turn_Right,
    Jump,
    HighJump,
    Roll,
    Hurt,
    Dead,
    Resurrection,
    SpeedChange,
    Rise_To_Air,
    Fall_To_Ground,
    Use_Skill,
    Pet_Idle,
    Role_Idle,
    Need_Pet,
    Mission_Success,
    Mission_Failed,
    Throw_Obj,
    Prop_Hited,
    Prop_Buff_Over,
    OpenTresure,
    Run,
    Fall,
    Skill,
    Touch,
    Shoot,
    ChangeGun,
}
