/*
 * Moves this GameObject along a Bezier curve built from a list of control points, then destroys it
 * when the motion ends. Each frame, Update adds the frame time, turns elapsed time over m_duration
 * into a progress value, and places the object at the curve point for that value. Once progress
 * reaches 1, onFinish destroys the object. Update does nothing until points are supplied through
 * initWithVec3 or initWithList.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bezier : MonoBehaviour {
	public List<Vector3> m_curvePoint;
	public float m_duration = 0.0f;
	private float m_time = 0.0f;

	public void initWithVec3(Vector3 v1, Vector3 v2, Vector3 v3)
	{
		// Starts the object on the first control point, so the first frame does not jump.
		transform.localPosition = v1;
		m_curvePoint = new List<Vector3>();
		m_curvePoint.Add(v1);
		m_curvePoint.Add(v2);
		m_curvePoint.Add(v3);
	}

	public void initWithList(List<Vector3> lt)
	{
		m_curvePoint = lt;
	}

	private Vector3 getCurrentPoint(float f)
	{
		// num1 is n! for curve degree n. Each term's weight is the binomial coefficient
		// n!/(j!(n-j)!). For example, with 3 points, n=2 and the middle point's weight is 2(1-f)f.
		float num1 = calculate(m_curvePoint.Count - 1);
		Vector3 v3 = Vector3.zero;
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < m_curvePoint.Count; j++)
			{
				v3[i] += num1 / (calculate(j) * calculate(m_curvePoint.Count - 1 - j)) * m_curvePoint[j][i] * Mathf.Pow(1 - f, m_curvePoint.Count - 1 - j) * Mathf.Pow(f, j);
			}
		}
		return v3;
	}

	/// <summary>
	/// Returns the recursive factorial, with 0! = 1.
	/// </summary>
	private int calculate(int n)
	{
		if (n < 0)
		{
		}
		if (n == 0)
			return 1;
		return n * calculate(n - 1);
	}

	private float getProgress()
	{
		return m_time / m_duration;
	}

	// Update is called once per frame
	public void Update () {
		if (m_curvePoint == null || m_curvePoint.Count <= 0)
			return;

		m_time += Time.deltaTime;
		transform.localPosition = getCurrentPoint(getProgress());
		// The position is set before this check, so the frame that ends the motion still moves the
		// object.
		if (getProgress() >= 1)
		{
			onFinish();
		}
	}

	private void onFinish()
	{
		GameObject.Destroy(gameObject);
	}
}
