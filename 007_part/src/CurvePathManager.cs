/*
 * Scene-wide access point, set in Awake, that turns an index into curves into that CurvePathGrap's
 * path scaled to a target.
 */
using UnityEngine;
using ZPStudio;

/// <summary>
/// 曲线路径
/// </summary>
public class CurvePathManager : MonoBehaviour
{
	public static CurvePathManager Instance;

	public CurvePathGrap[] curves;

	private void Awake()
	{
		Instance = this;
	}

	public CurvePath CreatePath(int curveId, Vector3 deltaPos)
	{
		// A missing array or an out-of-range id returns null instead of throwing.
		if (curves == null || curveId < 0 || curveId >= curves.Length) return null;

		return curves[curveId].CreatePath(deltaPos);
	}

}
