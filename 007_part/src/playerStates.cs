using UnityEngine;

/// <summary>
/// The component menu attribute has no effect on an enum.
/// </summary>
[AddComponentMenu("UrbanReignSystem/Animation/Animations")]
public enum playerStates
{
    Player_01, // 普通状态
    Player_02, // 受伤状态
    Player_03
}
