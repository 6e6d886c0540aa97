/// <summary>
/// Trigger outcomes valued 0 to 13; 无 is last, so the default is 角色受伤.
/// </summary>
public enum TriggerResult
{
   	角色受伤,
    生成物体,
    点击击飞,
    碰撞击飞,
    加速,
    弹跳,
    收集,
    生成收集物组,
    不销毁加角色受伤,
    复活销毁加角色受伤,
    中毒,
    道路弯曲,
    减速,
    无,
}
