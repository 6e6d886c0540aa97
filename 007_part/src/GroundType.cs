/*
 * Ground kinds Normal through Tutorial, with implicit values 0 to 4.
 */
using UnityEngine;

public enum GroundType
{
    Normal,
    IsLoading,
    Rainbow,
	Boss,	   
	Tutorial,		// 教程关卡类型
}
