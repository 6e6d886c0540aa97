/*
 * Builds CurvePath objects from the local positions of the Pivots transforms, using Duration and
 * speedCurve, and in the editor draws the resulting curve as gizmo lines. CreatePath(targetPos)
 * scales every pivot per axis so the last pivot lands on targetPos. It also writes an adjusted
 * last pivot back into the scene.
 */
using UnityEngine;
using ZPStudio;

public class CurvePathGrap : MonoBehaviour
{
    /// <summary>
    /// 路径完成时间
    /// </summary>
    public float Duration = 1f;

    /// <summary>
    /// 路径点
    /// </summary>
    public Transform[] Pivots = new Transform[0];

    /// <summary>
    /// 动画曲线
    /// </summary>
    public AnimationCurve speedCurve = AnimationCurve.Linear(0, 0, 1, 1);

    public bool pathVisible = true;
    public Color pathColor = Color.cyan;

    #region debug
    /// <summary>
    /// 绘制出path 用于debug显示
    /// </summary>
    void OnDrawGizmos()
    {
        if (!pathVisible || Pivots == null || Pivots.Length < 2) return;

        foreach (var item in Pivots)
        {
            // Any null pivot stops drawing, because CreatePath reads the position of every pivot.
            if (item == null) return;
        }

        var path = CreatePath();

        //draw path    
        var startPos = Pivots[0].position;
        float startTime = 0;
        // Samples the path every 0.01 s until Duration, so a Duration of 1 gives about 100
        // segments; the last sample can pass Duration by up to one step.
        while (startTime < Duration)
        {
            startTime += 0.01f;
            var endPos = path.GetPositionAtTime(startTime);
            Gizmos.color = pathColor;
            Gizmos.DrawLine(startPos, endPos);
            startPos = endPos;
        }
    }

    #endregion


    /// <summary>
    /// 创建路径
    /// </summary>
    /// <returns></returns>
    CurvePath CreatePath()
    {
        Vector3[] worldPosPivots = new Vector3[Pivots.Length];
        for (int i = 0; i < Pivots.Length; i++)
        {
            // Pivots are taken in local space, matching the scaling in CreatePath(targetPos).
            worldPosPivots[i] = Pivots[i].localPosition;
        }
        return new CurvePath(Duration, worldPosPivots, speedCurve);
    }

    float AdjustEndPos(float val)
    {
        // Replaces components within Epsilon of zero with 0.1 so the per-axis division below never
        // divides by zero; for example, an end pivot of (5, 0, 2) becomes (5, 0.1, 2).
        return Mathf.Abs(val) < Mathf.Epsilon ? 0.1f : val;
    }

	/// <summary>
	/// 创建 指定目标点的路径
	/// </summary>
	/// <param name="targetPos"></param>
	/// <returns></returns>
	public CurvePath CreatePath(Vector3 targetPos)
	{
		// Needs at least three pivots; otherwise it logs an error and returns null.
		if (Pivots.Length > 2)
		{
			var endPivot = Pivots[Pivots.Length - 1].localPosition;
			endPivot = new Vector3( AdjustEndPos( endPivot.x),AdjustEndPos(endPivot.y), AdjustEndPos(endPivot.z));
			// The adjusted end pivot is stored on the transform, so later calls and gizmos see the
			// same values.
			Pivots[Pivots.Length - 1].localPosition = endPivot;
			// Example: end pivot (5, 0.1, 2) and target (10, 3, 4) give factors (2, 30, 2); the
			// last pivot then maps exactly to the target, and the other pivots stretch by the same
			// factors.
			Vector3 refactor = new Vector3(targetPos.x / endPivot.x, targetPos.y / endPivot.y, targetPos.z / endPivot.z);
			Vector3[] worldPosPivots = new Vector3[Pivots.Length];
			for (int i = 0; i < Pivots.Length; i++)
			{
				var pivotPos = Pivots[i].localPosition;
				worldPosPivots[i] = new Vector3(pivotPos.x * refactor.x, pivotPos.y * refactor.y, pivotPos.z * refactor.z);
			}
			return new CurvePath(Duration, worldPosPivots, speedCurve);
		}
        ZPStudio.Logger.Error("curve path pivots length error, len less than 2");
		return null;
	}
}
