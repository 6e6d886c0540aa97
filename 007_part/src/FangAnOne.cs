using UnityEngine;

/// <summary>
/// Serializable so Unity stores these values and shows them in the Inspector.
/// </summary>
[System.Serializable]
public class FangAnOne
{
	/// <summary>
	/// x点
	/// </summary>
	public float pointScopeStart;

	/// <summary>
	/// y点
	/// </summary>
	public float pointScopeEnd;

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
