using UnityEngine;

//表示一条滑动轨迹的里相关的所有信息,基本上滑动开始时,new一个出来,在滑动过程中持续的收集滑动终点和终止时间
// ,滑动完成时, 对滑动轨迹进行处理
public class Swipe
{
	/// <summary>
	/// Start is set when the swipe begins, and end and endTime keep updating until it finishes.
	/// </summary>
	public Vector3 start;       //滑动的起点
	public Vector3 end;			//滑动的终点
	public float startTime;		//滑动的起始时间
	public float endTime;		//滑动的结束时间
}
