/*
 * Wraps a SpawnSplineInterpolator for a set of transforms. SetupSplineController stores the
 * transforms, Setup spreads them over Duration as timed control points and starts interpolation,
 * and the point and rotation queries then read the curve. Setup must run before any query or
 * drawing, because the interpolator is set only there.
 */
using UnityEngine;

public class SpawnSplineController
{
    public GameObject SplineRoot;
    public Transform[] mTransforms;
    private SpawnSplineInterpolator mSplineInterp;
 
    public float Duration = 10.0f;
    public SpawnOrientationMode OrientationMode = SpawnOrientationMode.NODE;
    public SpawnWrapMode WrapMode = SpawnWrapMode.ONCE;
    public bool AutoStart = true;
    public bool AutoClose = false;
    public bool HideOnExecute = true;

    [HideInInspector]
    public bool drawGizmos = true;


    public void Setup(bool _isRot,SpawnSplineInterpolator splineInterpolator)
    {
        mSplineInterp = splineInterpolator;
        SetupSplineInterpolator(mSplineInterp, mTransforms);
        // Interpolation starts with the controller's WrapMode, which is ONCE unless changed.
        mSplineInterp.StartInterpolation(_isRot,WrapMode);
        drawGizmos = true;
    }

    /// <summary>
    /// Setups the spline controller.
    /// </summary>
    /// <param name='tans'>
    /// Tans.
    /// </param>
    public void SetupSplineController(Transform[] tans)
    {
        mTransforms = tans;
    }

    public void Clear()
    {
        mTransforms = null;
    }

    public void OnDrawGizmos()
    {
        if (!drawGizmos || mTransforms == null || mTransforms.Length<2)
            return;

        for (int i = 0; i < mTransforms.Length; i++)
        {
            // Any missing or destroyed node stops the drawing.
            if (mTransforms[i] == null) { return; }
        }

        Vector3 prev = mTransforms[0].position;

        // Samples every 0.01 of time, so Duration 10 gives about 1000 yellow segments, starting at
        // the first node.
        float timer = 0.0f;
        while (timer < Duration)
        {
            timer += 0.01f;
            Vector3 q = mSplineInterp.GetHermiteAtTime(timer);
            float magnitude = (q - prev).magnitude * 2.0f;
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(prev, q);
            prev = q;
        }
    }

    void SetupSplineInterpolator(SpawnSplineInterpolator interp, Transform[] trans)
    {
        // The interpolator is reset before every node is added again.
        interp.Reset();
        
        // Nodes get evenly spaced times. Four nodes with Duration 10 give a spacing of 10/3, so
        // the times are 0, 3.33, 6.67 and 10. With AutoClose the spacing is 10/4 = 2.5, and the
        // closing span ends at 10.
        float spacePerControl = AutoClose ? Duration / (float)(trans.Length) : Duration / (float)(trans.Length - 1);
        for (int i = 0; i < trans.Length; i++)
        {
            // NODE keeps each node's own rotation. TANGENT turns each node toward the next one;
            // the last node faces the first when closing and otherwise keeps its own rotation.
            // Other orientation modes add no points.
            if (OrientationMode == SpawnOrientationMode.NODE)
            {
                interp.AddPoint(trans[i].position, trans[i].rotation, spacePerControl * i, new Vector2(0, 1));
            }
            else if (OrientationMode == SpawnOrientationMode.TANGENT)
            {
                Quaternion rot;
                if (i != trans.Length - 1)
                    rot = Quaternion.LookRotation(trans[i + 1].position - trans[i].position, trans[i].up);
                else if (AutoClose)
                    rot = Quaternion.LookRotation(trans[0].position - trans[i].position, trans[i].up);
                else
                    rot = trans[i].rotation;
                interp.AddPoint(trans[i].position, rot, spacePerControl * i, new Vector2(0, 1));
            }
        }

        // The closing time equals the full Duration.
        if (AutoClose)
            interp.SetAutoCloseMode(spacePerControl * (trans.Length));
    }

    /// <summary>
    /// Gets the point at time.
    /// </summary>
    /// <returns>
    /// The point at time.
    /// </returns>
    /// <param name='time'>
    /// Time.
    /// </param>
    public Vector3 getPointAtTime(float time)
    {
       return mSplineInterp.GetHermiteAtTime(time);
    }

    public Quaternion GetQuaternionAtTime(float time)
    {
       return mSplineInterp.GetQuaternionAtTime(time);
    }
}
