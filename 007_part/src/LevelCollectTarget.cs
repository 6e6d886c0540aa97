using UnityEngine;

/// <summary>
/// 收集物对象
/// </summary>
public class LevelCollectTarget {

    /// <summary>
    /// 目标数量
    /// </summary>
    public int count;

    /// <summary>
    /// 目标类型
    /// </summary>
    public LevelTarget target;

	/// <summary>
	/// Fields are set by the caller after construction.
	/// </summary>
	public LevelCollectTarget() {
	}
}
