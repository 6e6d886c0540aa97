/*
 * Moves a child transform along a Hermite spline built from an ordered list of node transforms,
 * and rebuilds those nodes from serialized field info. Init or Reset loads the interpolator on
 * Self with one key per node, spaced evenly over Duration. Update then samples position and
 * rotation at updateTime and advances it by deltaTime times speed. For the keyframe activation
 * type, Update first waits keyframeAttribute.time seconds, then plays a keyframe clip followed by
 * a queued run clip. DrawGizmos and KeyFrameAnimLogic build their own interpolation on a given
 * transform, for editor preview and for the keyframe position.
 */
using UnityEngine;

[System.Serializable]
public class SplineObstacleAttribute
{
    public Transform Self;
    public Transform Child;
    /// <summary>
    /// Interpolator on Self, looked up in Init or Reset; getPointAtTime and GetQuaternionAtTime
    /// need it to be set.
    /// </summary>
    private SplineObstacleInterpolator mSplineInterp;
    /// <summary>
    /// Spline nodes in path order. With fewer than two nodes no spline is built, and Update leaves
    /// Child where it is.
    /// </summary>
    public Transform[] mTransforms = null;
    [HideInInspector]
    public bool HideOnExecute = true;
    [HideInInspector]
    public bool drawGizmos = true;
    public float speed = 1.0f;
    public float Duration = 10.0f;
    public ObstacleWrapMode WrapMode = ObstacleWrapMode.ONCE;
    public bool isLoop = false;
    public bool AutoClose = true;
    public ActiveType activeType = ActiveType.距离激活;
    public float ActiveDistance = 50.0f;
    public KeyframeAnimAttribute keyframeAttribute;
    public bool openDistanceMode;
    public Transform triggerTarget;
    /// <summary>
    /// Seconds since Reset, counted toward the keyframe trigger. It is separate from updateTime,
    /// which is already scaled by speed.
    /// </summary>
    private float time;
    private bool keyframeAnimPlayed;
    private ObstacleComponent targetObs;

    public void Init(Transform tr, Transform child)
    {
        Self = tr;
        Child = child;
        // Only the first Init builds the spline; later calls keep the existing interpolator and
        // its keys. mTransforms must be non-null here.
        if (mSplineInterp == null)
        {
            mSplineInterp = Utils.GetComponentOK<SplineObstacleInterpolator>(Self.gameObject);
            if (mTransforms.Length > 1)
            {
                SetupSplineInterpolator(mSplineInterp, mTransforms);
                mSplineInterp.StartInterpolation(true, WrapMode);
            }
        }
        drawGizmos = true;
        updateTime = 0.0f;
        targetObs = tr.GetComponent<ObstacleComponent>();
    }

    public void Reset()
    {
        if (Self != null)
        {
            updateTime = 0;
            if (mSplineInterp == null)
                mSplineInterp = Self.GetComponent(typeof(SplineObstacleInterpolator)) as SplineObstacleInterpolator;
            if (mTransforms.Length > 1)
            {
                SetupSplineInterpolator(mSplineInterp, mTransforms);
                mSplineInterp.StartInterpolation(true, WrapMode);
            }
        }
        time = 0.0f;
        keyframeAnimPlayed = false;
    }

    public float updateTime = 0.0f;
    public void Update()
    {
        //关键帧
        if (activeType == ActiveType.关键帧激活 && keyframeAttribute.keyframeAnimType == KeyframeAnimType.行走循环加关键帧动画)
        {
            if (!keyframeAnimPlayed)
            {
                time += Time.deltaTime;
                // Example: with keyframeAttribute.time 2 and frames of 0.02 s, the clip starts
                // after about 100 frames and only once, until Reset clears the flag.
                if (time >= keyframeAttribute.time)
                {
                    targetObs.anim.Play(keyframeAttribute.keyframeAnimName);
                    targetObs.anim.PlayQueued(keyframeAttribute.runAnimName);
                    keyframeAnimPlayed = true;
                }
            }
            // While the keyframe clip plays, the return skips both the move and the updateTime
            // advance, so the child pauses on the path and resumes from the same point.
            if (!string.IsNullOrEmpty(keyframeAttribute.keyframeAnimName)
                && targetObs.anim.IsPlaying(keyframeAttribute.keyframeAnimName))
                return;
        }

        if (mTransforms != null && mTransforms.Length > 1)
        {
            Child.position = getPointAtTime(updateTime);
            Child.rotation = GetQuaternionAtTime(updateTime);
        }

        // updateTime is in spline time units: speed 2 for 5 seconds reaches 10, which equals a
        // Duration of 10.
        updateTime += Time.deltaTime * speed;
        // Subtracting keeps the overshoot, so 10.3 with Duration 10 becomes 0.3. Without isLoop
        // the value keeps growing past Duration, and what is sampled there is left to the
        // interpolator.
        if (isLoop && updateTime >= Duration)
            updateTime -= Duration;

    }

    public void DrawGizmos(Transform tr)
    {
        // Drawing happens only outside play mode, and only when there are at least two nodes.
        if (!drawGizmos || mTransforms == null || mTransforms.Length < 2 || Application.isPlaying)
            return;

        int index = 0;
        // A null node ends drawing early, so a half-filled node list draws nothing instead of
        // failing.
        while (index < mTransforms.Length)
        {
            if (mTransforms[index] == null)
            {
                return;
            }
            index++;
        }
        SplineObstacleInterpolator interp = tr.GetComponent(typeof(SplineObstacleInterpolator)) as SplineObstacleInterpolator;
        if (null == interp)
            return;
        SetupSplineInterpolator(interp, mTransforms);
        interp.StartInterpolation(false, WrapMode);
        Vector3 startPoint = mTransforms[0].position;
        float i = 0f;
        // Samples every 0.01 time units, so Duration 10 gives about 1000 line segments. The first
        // segment starts at node 0's position, not at the curve sample for time 0.
        while (i < Duration)
        {
            i += 0.01f;
            Vector3 endPoint = interp.GetHermiteAtTime(i);
            UnityEngine.Gizmos.color = Color.green;
            UnityEngine.Gizmos.DrawLine(startPoint, endPoint);
            startPoint = endPoint;
        }
    }

    private void SetupSplineInterpolator(SplineObstacleInterpolator interp, Transform[] trans)
    {
        interp.Reset();
        // Example with Duration 10 and 4 nodes: AutoClose gives 2.5 per segment, with keys at 0,
        // 2.5, 5 and 7.5 and the close at 10. Without AutoClose each segment is 10/3, so the last
        // key lands at 10.
        float splineTime = AutoClose ? Duration / trans.Length : Duration / (trans.Length - 1);
        int i;
        Quaternion rot = Quaternion.identity;
        for (i = 0; i < trans.Length; i++)
        {
            // Each node faces the next one, using its own up vector. The last node faces node 0
            // when AutoClose is set; otherwise it keeps the previous node's rotation, because rot
            // carries over between passes.
            if (i != trans.Length - 1) rot = Quaternion.LookRotation(trans[i + 1].position - trans[i].position, trans[i].up);
            else if (AutoClose) rot = Quaternion.LookRotation(trans[0].position - trans[i].position, trans[i].up);

            interp.AddPoint(trans[i].position, rot, splineTime * i, new Vector2(0.0f, 1.0f));
        }
        // After the loop, i equals the node count, so the closing time is splineTime times the
        // count, which is Duration.
        if (AutoClose)
            interp.SetAutoCloseMode(splineTime * i);
    }

    public Vector3 getPointAtTime(float time)
    {
        return mSplineInterp.GetHermiteAtTime(time);
    }

    public Quaternion GetQuaternionAtTime(float time)
    {
        return mSplineInterp.GetQuaternionAtTime(time);
    }

    public void Deserialize(ObstacleComponentFieldInfo obsInfo, Transform trans)
    {
        isLoop = obsInfo.isLoop;
        AutoClose = obsInfo.AutoClose;
        speed = obsInfo.moveSpeed;
        ActiveDistance = obsInfo.activeDistance;
        openDistanceMode = obsInfo.openDistanceMode;
        keyframeAttribute = obsInfo.keyframeAttribute;
        // DestroyImmediate removes the old pivots at once, which also works outside play mode, so
        // stale children do not build up.
        if (mTransforms != null)
        {
            for (int index = 0; index < mTransforms.Length; index++)
            {
                GameObject.DestroyImmediate(mTransforms[index].gameObject);
            }
        }
        // A null splineNodePos yields an empty array and therefore no path. splineNodeRot must
        // have at least as many entries as splineNodePos.
        mTransforms = new Transform[obsInfo.splineNodePos != null ? obsInfo.splineNodePos.Length : 0];

        for (int index = 0; index < mTransforms.Length; index++)
        {
            GameObject pivot = new GameObject();

            mTransforms[index] = pivot.transform;
            mTransforms[index].parent = trans;
            mTransforms[index].localPosition = obsInfo.splineNodePos[index];
            mTransforms[index].localRotation = obsInfo.splineNodeRot[index];
            // The D2 format pads to two digits, so index 0 becomes "pivot01".
            mTransforms[index].name = "pivot" + string.Format("{0:D2}", index + 1);
        }
        activeType = obsInfo.activeType;
        // An existing trigger box is reused, and each component is added only when missing, so
        // repeated calls do not stack colliders or ActiveTrigger components.
        if (activeType == ActiveType.触发器激活)
        {
            if (triggerTarget == null)
            {
                triggerTarget = new GameObject("Trigger_Box").transform;
            }

            triggerTarget.parent = trans;
            triggerTarget.localPosition = obsInfo.triggerTargetInfo.localPosition;
            triggerTarget.localRotation = obsInfo.triggerTargetInfo.localRotation;
            triggerTarget.localScale = obsInfo.triggerTargetInfo.localScale;

            BoxCollider triggerCollider = triggerTarget.GetComponent<BoxCollider>();
            if (triggerCollider == null)
                triggerCollider = triggerTarget.gameObject.AddComponent<BoxCollider>();
            triggerCollider.center = obsInfo.triggerTargetInfo.center;
            triggerCollider.size = obsInfo.triggerTargetInfo.size;
            triggerCollider.isTrigger = true;
            triggerCollider.gameObject.layer = LayerMask.NameToLayer("Obstacle");

            if (triggerCollider.GetComponent<ActiveTrigger>() == null)
                triggerCollider.gameObject.AddComponent<ActiveTrigger>();
        }
    }

    /// <summary>
    /// Container variant: it sets no keyframe or trigger data, and splineNodePos must be non-null.
    /// </summary>
    public void Deserialize(ObstacleContainerFieldInfo obsInfo, Transform trans)
    {
        isLoop = obsInfo.isLoop;
        AutoClose = obsInfo.AutoClose;
        speed = obsInfo.moveSpeed;
        ActiveDistance = obsInfo.activeDistance;
        openDistanceMode = obsInfo.openDistanceMode;
        if (mTransforms != null)
        {
            for (int index = 0; index < mTransforms.Length; index++)
            {
                GameObject.DestroyImmediate(mTransforms[index].gameObject);
            }
        }
        // Adds the interpolator component, so later GetComponent lookups in Reset and
        // KeyFrameAnimLogic find it.
        if (!trans.GetComponent<SplineObstacleInterpolator>())
        {
            trans.gameObject.AddComponent<SplineObstacleInterpolator>();
        }
        mTransforms = new Transform[obsInfo.splineNodePos.Length];

        for (int index = 0; index < mTransforms.Length; index++)
        {
            GameObject pivot = new GameObject();

            mTransforms[index] = pivot.transform;
            mTransforms[index].parent = trans;
            mTransforms[index].localPosition = obsInfo.splineNodePos[index];
            mTransforms[index].localRotation = obsInfo.splineNodeRot[index];
            mTransforms[index].name = "pivot" + string.Format("{0:D2}", index + 1);
        }
        activeType = obsInfo.activeType;
    }

    public void KeyFrameAnimLogic(Transform trans, Animation anim)
    {
        SplineObstacleInterpolator interp = trans.GetComponent(typeof(SplineObstacleInterpolator)) as SplineObstacleInterpolator;
        SetupSplineInterpolator(interp, mTransforms);
        interp.StartInterpolation(false, WrapMode);

        // Duration in seconds of travel: Duration 10 at speed 2 gives 5. Speed 0 gives 0, which
        // clamps the keyframe time to 0.
        float allTime = speed != 0 ? Duration / speed : 0;
        // These clamps write back into keyframeAttribute, keeping its time within 0 to allTime.
        if (keyframeAttribute.time < 0) keyframeAttribute.time = 0;
        else if (keyframeAttribute.time > allTime) keyframeAttribute.time = allTime;
        if (keyframeAttribute.playerSpeed < 0) keyframeAttribute.playerSpeed = 0;

        float time;
        float responseTime = 0;

        if (keyframeAttribute.keyframeAnimType == KeyframeAnimType.行走循环加关键帧动画)
        {
            if (!string.IsNullOrEmpty(keyframeAttribute.keyframeAnimName))
            {
                // Subtracts the part of the clip that plays before its keyframe. Example: a 1.2 s
                // clip with keyframe 15 of 30 gives 0.6, so a respondTime of 1 becomes 0.4.
                // Negative results are raised to 0 below.
                responseTime = PlayerControl.Instance.respondTime - anim[keyframeAttribute.keyframeAnimName].length * keyframeAttribute.keyframe / keyframeAttribute.totalFrame;
            }
            else
            {
                responseTime = PlayerControl.Instance.respondTime;
            }
            if (responseTime < 0) responseTime = 0;
        }
        else responseTime = PlayerControl.Instance.respondTime;


        // The sum is capped at allTime, so the sampled point never lies past the end of travel.
        if (keyframeAttribute.time + responseTime > allTime)
        {
            time = allTime;
        }
        else time = keyframeAttribute.time + responseTime;

        // time is in seconds, so it is multiplied by speed to get the spline parameter, matching
        // how Update advances updateTime.
        keyframeAttribute.position = interp.GetHermiteAtTime(time * speed);
        // Converts the world point into trans's local frame by removing its position and rotation;
        // scale is not removed.
        keyframeAttribute.position = Quaternion.Inverse(trans.rotation) * (keyframeAttribute.position - trans.position);

        keyframeAttribute.KeyFrameAnimLogic(trans, anim);
    }
}
