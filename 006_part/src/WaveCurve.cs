/*
 * A component holding inspector-set curves and numbers; it has no behaviour of its own.
 */
using UnityEngine;

public class WaveCurve : MonoBehaviour
{
	public AnimationCurve Curve1;

	public AnimationCurve Curve2;

	public AnimationCurve Curve3;

	public AnimationCurve Curve_H;

	public bool IfVc;

	public float speed_H = 1.5f;

	public float L = 1f;

	public float speed_W = 0.2f;

	public float W = 2f;

	public float Height = 1f;
}
