using UnityEngine;

/// <summary>
/// Serializable so Unity stores these values and shows them in the Inspector.
/// </summary>
[System.Serializable]
public class FangAnTwo
{
	/// <summary>
	/// 曲线上控制点1的范围
	/// </summary>
	public float point1Scope;

	/// <summary>
	/// 曲线上控制点2的范围
	/// </summary>
	public float point2Scope;

	/// <summary>
	/// 左右范围
	/// </summary>
	public float xRange;

	/// <summary>
	/// 上下范围
	/// </summary>
	public float yRange;

	/// <summary>
	/// 到下个点的范围
	/// </summary>
	public float zRange;
}
