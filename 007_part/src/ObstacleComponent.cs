/*
 * Drives one obstacle through each spawn. Deserialize copies saved field info onto the transform,
 * the colliders and the step lists. Init clears the per-spawn state and captures or restores the
 * step targets. Each frame, Update then runs the activation checks, the distance-triggered clip
 * and particles, the move and the step chain. Deserialize picks one of two movement paths once: a
 * spline when at least two node positions are saved, otherwise a two-point MoveObstacleAttribute
 * on the root. Serialized does the reverse and reads back the live transforms, colliders, step
 * targets and spline nodes. Deserialize must run before Init, because Init reads fieldInfo and
 * m_useSpline.
 */
using UnityEngine;

/// <summary>
/// A pooled obstacle on the road. ObstacleGroup places it through Deserialize and Init and takes it
/// back once it is behind the player or flags isRecycle. It waits until it is activated (by the
/// player's distance, its trigger box or the runner reaching its keyframe point), then plays its
/// active clip, runs its move (two points or a spline) and its chain of animation steps. Touching
/// the player raises CharacterGetObstacleEvent; the receiver then knocks it away (OnHitFly) or
/// breaks it (OnDestroy). A springboard (its bounce target set) instead bounces the runner from its
/// bounce start to its bounce target (CharacterBounceEvent).
/// </summary>
public class ObstacleComponent : MonoBehaviour
{
    public int obstacleID;
    public Animation anim;
    public ObstacleComponentFieldInfo fieldInfo = new ObstacleComponentFieldInfo();
    public ObstacleMultiAnimData multiAnimDef = new ObstacleMultiAnimData();
    public ObstacleMultiAnimTriggerData multiAnimTriggerData = new ObstacleMultiAnimTriggerData();
    public ObstacleMultiAnimData[] multiAnimList = new ObstacleMultiAnimData[0];
    public SplineObstacleAttribute splineAttribute = new SplineObstacleAttribute();

    /// <summary>
    /// Set by UpdateFly or OnDestroy; the owner reads it to take the obstacle back.
    /// </summary>
    [HideInInspector]
    public bool isRecycle;
    [HideInInspector]
    public bool isPause;

    /// <summary>
    /// The child named "model", else the first child, else an empty "model" child created for a
    /// spline. When it is null, ObstacleTrans falls back to the root.
    /// </summary>
    private Transform m_moveTrans;
    /// <summary>
    /// The model's local pose, taken once in Awake, so each Init can put the model back after a
    /// spline or step moved it.
    /// </summary>
    private Vector3 m_modelPos;
    private Quaternion m_modelRot = Quaternion.identity;
    private bool m_isActive;
    /// <summary>
    /// Once set, Update freezes and no further hit or activation is possible until the next Init.
    /// </summary>
    private bool m_isHit;
    private bool m_isFlying;
    private bool m_useSpline;
    private bool m_animTriggered;
    private bool m_particleTriggered;
    /// <summary>
    /// True only after Init found a parent Ground and set the keyframe target; without it, keyframe
    /// activation never fires.
    /// </summary>
    private bool m_keyframeReady;

    private MoveObstacleAttribute m_move = new MoveObstacleAttribute();

    /// <summary>
    /// Seconds left before the active clip plays; -1 means no delay is pending.
    /// </summary>
    private float m_delayPlay;
    private float m_randomAnimTime;

    /// <summary>
    /// -1 means no chain is running; 0 to Length-1 means waiting on that step; Length means every
    /// step has fired and the activeTime hold is running.
    /// </summary>
    private int m_multiIndex;
    private float m_multiTime;
    private float m_multiActiveTime;
    /// <summary>
    /// Seconds of move and turn still owed to each step's target, indexed like multiAnimList.
    /// </summary>
    private float[] m_moveLeft = new float[0];
    private float[] m_rotLeft = new float[0];
    /// <summary>
    /// The step targets' local poses, captured on the first Init and written back on later ones.
    /// </summary>
    private Vector3[] m_targetPos;
    private Quaternion[] m_targetRot;

    private Vector3 m_flyVelocity;
    private float m_flyTime;

    public Transform ObstacleTrans
    {
        get { return m_moveTrans != null ? m_moveTrans : transform; }
    }

    /// <summary>
    /// Runs before any Deserialize or Init. The model's local pose is captured here only once.
    /// </summary>
    void Awake()
    {
        if (anim == null)
        {
            anim = GetComponentInChildren<Animation>();
        }
        Transform model = transform.Find("model");
        if (model == null && transform.childCount > 0)
        {
            model = transform.GetChild(0);
        }
        m_moveTrans = model;
        if (model != null)
        {
            m_modelPos = model.localPosition;
            m_modelRot = model.localRotation;
        }
    }

    public void Deserialize(ObstacleComponentFieldInfo info, bool isPlaying = false)
    {
        fieldInfo = info;
        obstacleID = info.obstacleID;
        transform.localPosition = info.localPosition;
        transform.localRotation = info.localRotation;
        transform.localScale = info.localScale;

        // The saved sizes are applied only when they are nonzero, so data saved without a sphere
        // or box keeps the prefab's collider. Both colliders use the same colliderCenter.
        SphereCollider sphere = GetComponent<SphereCollider>();
        if (sphere != null && info.colliderRadius > 0)
        {
            sphere.center = info.colliderCenter;
            sphere.radius = info.colliderRadius;
        }
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null && info.colliderSize != Vector3.zero)
        {
            box.center = info.colliderCenter;
            box.size = info.colliderSize;
        }

        multiAnimDef.SetData(info.multiAnimDef);
        multiAnimTriggerData.SetData(info.multiAnimTriggerData);
        // The list is rebuilt only when the counts differ, and entries are kept by index along
        // with their animTarget. For example, 2 local and 3 saved entries give 3, where the first
        // two are kept and the third is new.
        if (multiAnimList.Length != info.multiAnimList.Length)
        {
            ObstacleMultiAnimData[] list = new ObstacleMultiAnimData[info.multiAnimList.Length];
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = i < multiAnimList.Length && multiAnimList[i] != null ? multiAnimList[i] : new ObstacleMultiAnimData();
            }
            multiAnimList = list;
        }
        for (int i = 0; i < multiAnimList.Length; i++)
        {
            multiAnimList[i].SetData(info.multiAnimList[i]);
        }

        // A spline needs at least two nodes. One node or none falls back to the two-point move.
        m_useSpline = info.splineNodePos != null && info.splineNodePos.Length > 1;
        // splineAttribute also receives the data when the obstacle uses 触发器激活 and has trigger info
        // saved, even without a spline.
        if (m_useSpline || (info.activeType == ActiveType.触发器激活 && info.triggerTargetInfo != null))
        {
            // When a spline is used and Awake found no child, an empty child at identity local
            // pose becomes m_moveTrans.
            if (m_useSpline && m_moveTrans == null)
            {
                m_moveTrans = new GameObject("model").transform;
                m_moveTrans.parent = transform;
                m_moveTrans.localPosition = Vector3.zero;
                m_moveTrans.localRotation = Quaternion.identity;
                m_moveTrans.localScale = Vector3.one;
            }
            splineAttribute.Deserialize(info, transform);
        }
    }

    /// <summary>
    /// Round-trips fieldInfo through ObstacleComponentFieldInfoData into a new info object, then
    /// overwrites its fields with the live scene state.
    /// </summary>
    public ObstacleComponentFieldInfo Serialized()
    {
        ObstacleComponentFieldInfoData data = new ObstacleComponentFieldInfoData();
        ObstacleGroupTransition.TransObstacleComponentFiledInfoData(data, fieldInfo);
        ObstacleComponentFieldInfo info = new ObstacleComponentFieldInfo();
        ObstacleGroupTransition.TransObstacleComponentFiledInfo(info, data);

        info.isSpawned = false;
        info.isHide = false;
        info.obstacleID = obstacleID;
        // containerId 0 means there is no parent, or the parent is not an ObstacleContainer.
        ObstacleContainer container = transform.parent != null ? transform.parent.GetComponent<ObstacleContainer>() : null;
        info.containerId = container == null ? 0 : container.containerId;
        info.localPosition = transform.localPosition;
        info.localRotation = transform.localRotation;
        info.localScale = transform.localScale;

        SphereCollider sphere = GetComponent<SphereCollider>();
        if (sphere != null)
        {
            info.colliderCenter = sphere.center;
            info.colliderRadius = sphere.radius;
        }
        // With both colliders present, the box center overwrites the sphere's, since they share
        // colliderCenter.
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null)
        {
            info.colliderCenter = box.center;
            info.colliderSize = box.size;
        }

        info.multiAnimDef.SetData(multiAnimDef);
        info.multiAnimTriggerData.SetData(multiAnimTriggerData);
        info.multiAnimList = new ObstacleMultiAnimData[multiAnimList.Length];
        for (int i = 0; i < multiAnimList.Length; i++)
        {
            info.multiAnimList[i] = new ObstacleMultiAnimData();
            info.multiAnimList[i].SetData(multiAnimList[i]);
            // Each step target's current local position is saved as animTargetPos.
            if (multiAnimList[i].animTarget != null)
            {
                info.multiAnimList[i].animTargetPos = multiAnimList[i].animTarget.transform.localPosition;
            }
        }

        // Nodes are saved only when there are at least two, matching the test in Deserialize. The
        // spline's speed, loop and AutoClose then overwrite the two-point move fields, because
        // info shares them.
        Transform[] nodes = splineAttribute.mTransforms;
        if (nodes != null && nodes.Length > 1)
        {
            info.splineNodePos = new Vector3[nodes.Length];
            info.splineNodeRot = new Quaternion[nodes.Length];
            for (int i = 0; i < nodes.Length; i++)
            {
                info.splineNodePos[i] = nodes[i].localPosition;
                info.splineNodeRot[i] = nodes[i].localRotation;
            }
            info.moveSpeed = splineAttribute.speed;
            info.isLoop = splineAttribute.isLoop;
            info.AutoClose = splineAttribute.AutoClose;
        }
        if (splineAttribute.triggerTarget != null)
        {
            BoxCollider trigger = splineAttribute.triggerTarget.GetComponent<BoxCollider>();
            info.triggerTargetInfo = new TriggerTargetInfo();
            info.triggerTargetInfo.localPosition = splineAttribute.triggerTarget.localPosition;
            info.triggerTargetInfo.localRotation = splineAttribute.triggerTarget.localRotation;
            info.triggerTargetInfo.localScale = splineAttribute.triggerTarget.localScale;
            if (trigger != null)
            {
                info.triggerTargetInfo.center = trigger.center;
                info.triggerTargetInfo.size = trigger.size;
            }
        }
        return info;
    }

    /// <summary>
    /// Starts a spawn: clears the marks of the last one, shows the idle state and waits for
    /// activation.
    /// </summary>
    public void Init()
    {
        // Every per-spawn flag is cleared here because a pooled object keeps its fields between
        // spawns.
        isRecycle = false;
        isPause = false;
        m_isActive = false;
        m_isHit = false;
        m_isFlying = false;
        m_animTriggered = false;
        m_particleTriggered = false;
        m_keyframeReady = false;
        // No step chain runs until Activate sets this index to 0.
        m_multiIndex = -1;
        m_moveLeft = new float[0];
        m_rotLeft = new float[0];
        m_delayPlay = -1;

        SetCollidersEnabled(true);
        // With isRender off, every renderer under the obstacle is disabled, including those on
        // inactive children.
        if (!fieldInfo.isRender)
        {
            SetRenderersEnabled(transform, false);
        }

        if (m_moveTrans != null)
        {
            m_moveTrans.localPosition = m_modelPos;
            m_moveTrans.localRotation = m_modelRot;
        }
        // For the two-point move, the start and end offsets are turned into parent-space points
        // around the saved local position, and m_move is started again on the root.
        if (!m_useSpline)
        {
            m_move.moveStart = MovePoint(fieldInfo.moveStart);
            m_move.moveEnd = MovePoint(fieldInfo.moveEnd);
            m_move.moveSpeed = fieldInfo.moveSpeed;
            m_move.rotationSmooth = fieldInfo.rotationSmooth;
            m_move.isLoop = fieldInfo.isLoop;
            m_move.Init(transform);
        }

        // Poses are captured when the array is missing or its length no longer matches the list,
        // which happens on the first spawn or after Deserialize resized it. Otherwise the captured
        // poses are restored, so steps that moved targets in the last spawn start from the same
        // place.
        bool capture = m_targetPos == null || m_targetPos.Length != multiAnimList.Length;
        if (capture)
        {
            m_targetPos = new Vector3[multiAnimList.Length];
            m_targetRot = new Quaternion[multiAnimList.Length];
        }
        for (int i = 0; i < multiAnimList.Length; i++)
        {
            GameObject target = multiAnimList[i].animTarget;
            if (target == null) continue;
            if (capture)
            {
                m_targetPos[i] = target.transform.localPosition;
                m_targetRot[i] = target.transform.localRotation;
            }
            else
            {
                target.transform.localPosition = m_targetPos[i];
                target.transform.localRotation = m_targetRot[i];
            }
            // Each target shows or hides according to its defShow until its step fires.
            target.SetActive(multiAnimList[i].defShow);
        }

        if (m_useSpline)
        {
            splineAttribute.Init(transform, m_moveTrans);
        }

        // Keyframe activation needs both a parent Ground and an Animation; InitTargetPos runs
        // again on every spawn.
        if (fieldInfo.activeType == ActiveType.关键帧激活 && fieldInfo.keyframeAttribute != null && anim != null)
        {
            Ground ground = GetComponentInParent<Ground>();
            if (ground != null)
            {
                fieldInfo.keyframeAttribute.InitTargetPos(ground, anim);
                m_keyframeReady = true;
            }
        }

        PlayIdle();
    }

    /// <summary>
    /// Types not listed here play no idle clip.
    /// </summary>
    private void PlayIdle()
    {
        if (anim == null) return;
        switch (fieldInfo.animType)
        {
            case ObstacleAnimType.待机循环:
            case ObstacleAnimType.待机循环加距离触发:
            case ObstacleAnimType.待机循环加碰撞触发:
            case ObstacleAnimType.循环抵达目标点触发:
            case ObstacleAnimType.待机循环一次:
                PlayClip(fieldInfo.animClip);
                break;
            case ObstacleAnimType.随机动画:
            case ObstacleAnimType.距离触发加随机动画:
                PlayRandomIdle();
                break;
        }
    }

    private void PlayRandomIdle()
    {
        // The next switch time is drawn before the names are checked, so the timer resets even
        // when nothing can play.
        m_randomAnimTime = Random.Range(fieldInfo.minRandomTime, fieldInfo.maxRandomTime);
        if (anim == null || fieldInfo.idleAnimNames == null || fieldInfo.idleAnimNames.Length == 0) return;
        // Random.Range with ints excludes the upper bound, so every index from 0 to Length-1 can
        // be picked.
        string name = fieldInfo.idleAnimNames[Random.Range(0, fieldInfo.idleAnimNames.Length)];
        if (!string.IsNullOrEmpty(name) && anim[name] != null)
        {
            anim.Play(name);
        }
    }

    /// <summary>
    /// Applies the clip's speed and wrap mode to its AnimationState before playing it. A missing
    /// clip or state is skipped without error.
    /// </summary>
    private void PlayClip(ObstacleAnimClip clip)
    {
        if (anim == null || clip == null || string.IsNullOrEmpty(clip.name)) return;
        AnimationState state = anim[clip.name];
        if (state == null) return;
        state.speed = clip.speed;
        state.wrapMode = clip.wrapMode;
        anim.Play(clip.name);
    }

    /// <summary>
    /// Called by the ActiveTrigger box of an obstacle activated by trigger.
    /// </summary>
    public void ActiveTriggerResult()
    {
        Activate();
    }

    private void Activate()
    {
        // Runs at most once per spawn and never after a hit.
        if (m_isActive || m_isHit) return;
        m_isActive = true;
        // Update plays the active clip on the frame this count drops below 0; a delayPlayTime of 0
        // plays it on the next frame. A negative value skips the delayed play.
        m_delayPlay = fieldInfo.delayPlayTime;
        if (m_useSpline)
        {
            splineAttribute.Reset();
        }
        // Starts the chain at step 0 with fresh arrays of leftover time.
        if (multiAnimList.Length > 0)
        {
            m_multiIndex = 0;
            m_multiTime = 0;
            m_multiActiveTime = 0;
            m_moveLeft = new float[multiAnimList.Length];
            m_rotLeft = new float[multiAnimList.Length];
        }
        // The keyframe clip plays on activation only for non-spline obstacles whose Animation has
        // that clip.
        if (fieldInfo.activeType == ActiveType.关键帧激活 && fieldInfo.keyframeAttribute != null && !m_useSpline && anim != null
            && !string.IsNullOrEmpty(fieldInfo.keyframeAttribute.keyframeAnimName) && anim[fieldInfo.keyframeAttribute.keyframeAnimName] != null)
        {
            anim.Play(fieldInfo.keyframeAttribute.keyframeAnimName);
        }
    }

    void Update()
    {
        // A flying obstacle only runs its flight; pause and a hit freeze everything else.
        if (m_isFlying)
        {
            UpdateFly();
            return;
        }
        if (isPause || m_isHit) return;

        // Without a player, the distance is float.MaxValue, so no distance check passes. Distances
        // are compared squared: activeDistance 20 triggers when sqrDistance drops below 400.
        Transform player = PlayerControl.Instance != null ? PlayerControl.Instance.trans : null;
        float sqrDistance = player == null ? float.MaxValue : (transform.position - player.position).sqrMagnitude;

        if (!m_isActive)
        {
            // 距离激活 activates by distance. 关键帧激活 activates when keyframeAttribute.Update returns
            // true, and that call is made only when a player exists and Init prepared the target.
            if (fieldInfo.activeType == ActiveType.距离激活 && sqrDistance < fieldInfo.activeDistance * fieldInfo.activeDistance)
            {
                Activate();
            }
            else if (fieldInfo.activeType == ActiveType.关键帧激活 && m_keyframeReady && player != null
                && fieldInfo.keyframeAttribute.Update())
            {
                Activate();
            }
        }

        // This check runs whether or not the obstacle is active, at most once per spawn.
        if (!m_animTriggered && fieldInfo.activeAnimDis > 0 && sqrDistance < fieldInfo.activeAnimDis * fieldInfo.activeAnimDis)
        {
            m_animTriggered = true;
            PlayClip(fieldInfo.activeAnimClip);
        }

        // Every particle system under the obstacle is switched on and played once per spawn,
        // including inactive ones.
        if (!m_particleTriggered && fieldInfo.particleType == ParticleType.距离触发 && sqrDistance < fieldInfo.activeParticleDis * fieldInfo.activeParticleDis)
        {
            m_particleTriggered = true;
            ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].gameObject.SetActive(true);
                particles[i].Play();
            }
        }

        // The random idle keeps switching clips even after activation.
        if (fieldInfo.animType == ObstacleAnimType.随机动画 || fieldInfo.animType == ObstacleAnimType.距离触发加随机动画)
        {
            m_randomAnimTime -= Time.deltaTime;
            if (m_randomAnimTime <= 0)
            {
                PlayRandomIdle();
            }
        }

        if (!m_isActive) return;

        if (m_delayPlay >= 0)
        {
            m_delayPlay -= Time.deltaTime;
            if (m_delayPlay < 0)
            {
                PlayClip(fieldInfo.activeAnimClip);
            }
        }

        // Only one movement path runs, and Deserialize chose it.
        if (m_useSpline)
        {
            splineAttribute.Update();
        }
        else
        {
            m_move.Update();
        }

        UpdateMultiAnim();
    }

    /// <summary>
    /// The point offset from the obstacle's place, in its parent's space: the offset is in world
    /// axes, or with 相对局部位置移动 in the obstacle's own.
    /// </summary>
    private Vector3 MovePoint(Vector3 offset)
    {
        // Example: localPosition (0,0,10), localRotation 90° about Y and offset (2,0,0) give the
        // point (0,0,8).
        if (fieldInfo.spaceType == MoveSpaceType.相对局部位置移动)
        {
            return fieldInfo.localPosition + fieldInfo.localRotation * offset;
        }
        // Here the offset is a world direction moved into parent space; InverseTransformDirection
        // ignores scale, so only the parent's rotation changes it.
        return fieldInfo.localPosition + (transform.parent != null ? transform.parent.InverseTransformDirection(offset) : offset);
    }

    /// <summary>
    /// Runs multiAnimList one step after another: each step waits its nextTime, then shows or hides
    /// its target, plays its clip and moves and turns it by moveVec and rotVec over moveTime and
    /// rotTime. After the last step the obstacle stays active for multiAnimTriggerData.activeTime,
    /// then the targets go back to their default show state.
    /// </summary>
    private void UpdateMultiAnim()
    {
        if (m_multiIndex < 0) return;
        // During the hold, moves still running keep stepping, including on the frame the chain
        // resets to -1.
        if (m_multiIndex >= multiAnimList.Length)
        {
            m_multiActiveTime += Time.deltaTime;
            if (m_multiActiveTime >= multiAnimTriggerData.activeTime)
            {
                for (int i = 0; i < multiAnimList.Length; i++)
                {
                    if (multiAnimList[i].animTarget != null)
                    {
                        multiAnimList[i].animTarget.SetActive(multiAnimList[i].defShow);
                    }
                }
                m_multiIndex = -1;
            }
            StepMultiMoves();
            return;
        }
        m_multiTime += Time.deltaTime;
        ObstacleMultiAnimData step = multiAnimList[m_multiIndex];
        // nextTime counts from the previous step firing, or from activation for step 0, because
        // m_multiTime resets each time. At most one step fires per frame, so nextTime values of 0,
        // 0.5 and 1 fire at about 0 s, 0.5 s and 1.5 s.
        if (m_multiTime >= step.nextTime)
        {
            m_multiTime = 0;
            // Setting the leftover time starts that step's move and turn; a step with isMove or
            // isRot off gets 0.
            m_moveLeft[m_multiIndex] = step.isMove ? step.moveTime : 0;
            m_rotLeft[m_multiIndex] = step.isRot ? step.rotTime : 0;
            if (step.animTarget != null)
            {
                step.animTarget.SetActive(step.activeShow);
                // The target's Animation is looked up once and cached on the step data. Without
                // one, the obstacle's own anim plays the clip.
                if (step.anim == null)
                {
                    step.anim = step.animTarget.GetComponentInChildren<Animation>();
                }
            }
            Animation stepAnim = step.anim != null ? step.anim : anim;
            if (stepAnim != null && !string.IsNullOrEmpty(step.animName) && stepAnim[step.animName] != null)
            {
                stepAnim[step.animName].speed = step.speed;
                stepAnim[step.animName].wrapMode = step.wrapMode;
                stepAnim.Play(step.animName);
            }
            m_multiIndex++;
        }
        StepMultiMoves();
    }

    /// <summary>
    /// Each frame moves every target by the share of moveVec and rotVec that the frame covers,
    /// capped by the time left, so the totals match the vectors. Example: moveVec (0,2,0), moveTime
    /// 0.5 and frames of 0.2 s move 0.8, then 0.8, then 0.4 with 0.1 s left.
    /// </summary>
    private void StepMultiMoves()
    {
        // The bound on m_moveLeft keeps this loop empty before Activate has sized the arrays.
        for (int i = 0; i < m_moveLeft.Length && i < multiAnimList.Length; i++)
        {
            ObstacleMultiAnimData step = multiAnimList[i];
            if (step.animTarget == null) continue;
            Transform target = step.animTarget.transform;
            if (m_moveLeft[i] > 0)
            {
                float rate = Mathf.Min(Time.deltaTime, m_moveLeft[i]);
                target.localPosition += step.moveVec * (rate / step.moveTime);
                m_moveLeft[i] -= rate;
            }
            if (m_rotLeft[i] > 0)
            {
                float rate = Mathf.Min(Time.deltaTime, m_rotLeft[i]);
                // The rotation slice is applied in the target's local frame by right-multiplying.
                target.localRotation = target.localRotation * Quaternion.Euler(step.rotVec * (rate / step.rotTime));
                m_rotLeft[i] -= rate;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Only colliders tagged Player count, and every entry after a hit is ignored.
        if (m_isHit || !other.CompareTag("Player")) return;
        CharacterControl player = PlayerControl.Instance;
        if (fieldInfo.animType == ObstacleAnimType.待机循环加碰撞触发)
        {
            PlayClip(fieldInfo.activeAnimClip);
        }
        // Unequal bounce points mark a springboard. Its local points are converted to world space,
        // and it raises no obstacle event.
        if (fieldInfo.bounceTarget != fieldInfo.bounceStart)
        {
            GameEventDispatcher.dispatcherEvent(this, new CharacterBounceEvent(player, transform.TransformPoint(fieldInfo.bounceStart),
                transform.TransformPoint(fieldInfo.bounceTarget), fieldInfo.startSpeed, fieldInfo.gravity));
            return;
        }
        GameEventDispatcher.dispatcherEvent(this, new CharacterGetObstacleEvent(this, player, 0));
    }

    /// <summary>
    /// Knocked away by an invincible runner: it flies up and forward, then goes back to the pool.
    /// An OnCollideCamera child instead flies it at the camera.
    /// </summary>
    public void OnHitFly()
    {
        // The colliders go off at once, and m_isHit also blocks OnTriggerEnter and Activate from
        // here on.
        if (m_isHit) return;
        m_isHit = true;
        SetCollidersEnabled(false);
        // When an OnCollideCamera child exists, it handles the motion and the flight below is not
        // started.
        OnCollideCamera collide = GetComponentInChildren<OnCollideCamera>();
        if (collide != null)
        {
            collide.StartCollide();
            return;
        }
        Vector3 forward = PlayerControl.Instance != null ? PlayerControl.Instance.trans.forward : transform.forward;
        // Example: flySpeed 10, upSpeed 5 and gravity 10 make it rise for 0.5 s, 1.25 units up,
        // while moving 10 units a second along the player's forward.
        m_flyVelocity = forward * fieldInfo.flySpeed + Vector3.up * fieldInfo.upSpeed;
        m_flyTime = 0;
        m_isFlying = true;
    }

    /// <summary>
    /// Each frame adds gravity to the velocity, moves the obstacle by that velocity and tumbles it
    /// 720° a second about its local X axis.
    /// </summary>
    private void UpdateFly()
    {
        m_flyTime += Time.deltaTime;
        m_flyVelocity += Vector3.down * fieldInfo.gravity * Time.deltaTime;
        transform.position += m_flyVelocity * Time.deltaTime;
        transform.Rotate(Vector3.right * 720f * Time.deltaTime, Space.Self);
        // After 2 seconds of flight, isRecycle is set for the owner to collect the obstacle.
        if (m_flyTime >= 2f)
        {
            m_isFlying = false;
            isRecycle = true;
        }
    }

    /// <summary>
    /// Broken by the runner: it stops colliding and goes back to the pool.
    /// </summary>
    public void OnDestroy()
    {
        // Unity also calls a MonoBehaviour method with this name when the GameObject is destroyed,
        // so this runs then as well.
        m_isHit = true;
        m_isFlying = false;
        isRecycle = true;
        SetCollidersEnabled(false);
    }

    /// <summary>
    /// Only colliders on this GameObject are switched; colliders on children are left as they are.
    /// </summary>
    private void SetCollidersEnabled(bool enabled)
    {
        Collider[] colliders = GetComponents<Collider>();
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = enabled;
        }
    }

    private static void SetRenderersEnabled(Transform tr, bool enabled)
    {
        Renderer[] renders = tr.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].enabled = enabled;
        }
    }

    /// <summary>
    /// Draws the keyframe gizmo only for 关键帧激活 obstacles that have a parent; the spline gizmo is
    /// drawn in every case.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        if (fieldInfo.activeType == ActiveType.关键帧激活 && fieldInfo.keyframeAttribute != null && transform.parent != null)
        {
            fieldInfo.keyframeAttribute.DrawGizmosSelected(this);
        }
        splineAttribute.DrawGizmos(transform);
    }
}
