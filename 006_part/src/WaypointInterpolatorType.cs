/// <summary>
/// Interpolator kinds, where WaypointInterpolatorLinear hands Linear to its base constructor.
/// </summary>
public enum WaypointInterpolatorType
{
    Linear
}
