/*
 * Places an enemy spawner on a track and spawns a pooled enemy from it. In the editor,
 * Update_EditorMode rebuilds the track waypoints in world space, snaps the spawner (entry point)
 * and its first child (drop point) to the configured lengths, lane and offsets, and records both
 * track points and their signed distance. In play mode, Init turns the entry point into track
 * info. Spawners without an EnemyContainer create themselves once the player is near; grouped ones
 * wait for the container. Bosses appear through a UI tip that ends in BossCallBack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZPStudio;

[ExecuteInEditMode]
public class EnemyControl : BaseEnemyControl {
    public enum EnemyType {
        小怪,
        Boss,
    }
    public enum TrackType {
        /// <summary>
        /// The values act as lane multipliers of roadWidth: -1, 0 and 1.
        /// </summary>
        Left = -1,
        Middle,
        Right
    }
    //朝向主角
    [UniName("朝向主角", false)]
    public bool lookPlayer = true;

    public EnemyType enemyType;

    public int[] curveIds;

    /// <summary>
    /// 激活距离
    /// </summary>
    [UniName("激活距离", false)]
    public float distance;
    
    public enum EnemyDirType {
        与主角同向,
        与主角反向
    }

    /// <summary>
    /// 刷新怪物离开路线的速度
    /// </summary>
    [UniName("路外速度", false)]
    public float enterSpeed;
    /// <summary>
    /// 恢复正确方向朝向后的跑动速度
    /// </summary>
    [UniName("路内速度", false)]
    public float runSpeed;

    /// <summary>
    /// 轨迹类型
    /// </summary>
    public TrackType trackType;
    /// <summary>
    /// 掉落轨迹
    /// </summary>

    public float height;


    /// <summary>
    /// 目标点长度
    /// </summary>
    [UniName("目标点长度")]
    public float trackLength;
    /// <summary>
    /// 目标点偏移
    /// </summary>
    [UniName("目标点偏移")]
    public float shiftTarget;

    /// <summary>
    /// 下落点长度
    /// </summary>
    [UniName("下落点长度")]
    public float track2Length;
    /// <summary>
    /// 下落点偏移
    /// </summary>
    [UniName("下落点偏移")]
    public float shiftOffset;

    /// <summary>
    /// Signed along-track distance from the entry point to the drop point, set by UpdateDistance in
    /// the editor.
    /// </summary>
    [UniName("两点距离", false, enable = false)]
    public float distaceOffset;
    [UniName("轨迹", false)]
    public EnemyDirType dirType = EnemyDirType.与主角反向;

    [UniName("僵持时间")]
    public float keepDuration;
    [UniName("僵持距离")]
    public float keepDistance;
    [UniName("僵持速度")]
    public float keepSpeed;

    public BossAttackRandomData[] bossAttackRandom;
    public BossAttackRandomData[] bossAngryRandom;

    public Enemy.NPCPassType npcPassType;

    public BossRewardData[] bossReward;

    public TrackIndexAndOffset trackPointIn = new TrackIndexAndOffset();
    public TrackIndexAndOffset trackPointOut = new TrackIndexAndOffset();

    /// <summary>
    /// One curve per curveIds entry, null where the ID is -1; built in Init.
    /// </summary>
    BezierData[] curCurve;

    /// <summary>
    /// wayPointDistances[i] is the length from waypoint i-1 to waypoint i, and entry 0 is 0;
    /// totalDistance is their sum.
    /// </summary>
    float[] wayPointDistances;
    float totalDistance;

    /// <summary>
    /// 当前所在赛道
    /// </summary>
    Ground ground;
    EnemyTrackInfo enemyTrackIn;

    EnemyContainer enemyContainer;
    EnemyTrackInfo playerTrackIn;

    void Awake() {
        ground = transform.GetComponentInParent<Ground>();
        // When the parent has an EnemyContainer, Update leaves creation of this spawner to the
        // container.
        enemyContainer = transform.parent.GetComponent<EnemyContainer>();
    }

    public void OnDrawGizmosSelected() {
        if (Trans.childCount > 0) {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(Trans.GetChild(0).position, 0.5f);
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(Trans.position, 0.5f);
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(Trans.position, Trans.GetChild(0).position);
        }
    }

    void Update() {
        if (Application.isPlaying) {
            if (null != enemyContainer)
                return;

            // Spawns only if not yet created, if it is not a boss already used for this scene and
            // map (or there is no boss manager), and if the track distance to the player is within
            // distance or no track info exists yet.
            bool isEnemyEnough = 
                !IsCreated && 
                (enemyType != EnemyType.Boss ||
                    !BossDataManager.Instance || 
                    !BossDataManager.Instance.CheckBossUsed(ground.SceneID, ground.SceneMapId)) &&
                    (enemyTrackIn == null || enemyTrackIn - PlayerControl.Instance.CurrentTrackInfo <= distance);
            if (!isEnemyEnough)
                return;

            // Flagged before the boss check, so a spawner reached while a boss is present is used
            // up without spawning.
            IsCreated = true;

            if (null != BossDataManager.Instance && BossDataManager.Instance.IsBossAppear)
                return;
            EnemyManager.Instance.SetEscapeState();
            CreateEnemy(enemyContainer, this);
        }
        else {
            Update_EditorMode();
        }
    }

    void Update_EditorMode() {
        var segmentGeneratorInEditorMode = transform.GetComponentInParent<SegmentGeneratorEditorBehavior>();
        if (segmentGeneratorInEditorMode != null) {
            // The ground number is the text after the first '_' in the generator's name; for
            // example, "Ground_3" gives 3 and reads roadWidth[2].
            int groundNumber = int.Parse(segmentGeneratorInEditorMode.name.Split("_"[0])[1]);
            float roadWidth = GroundManager.Instance.roadWidth[groundNumber - 1];

            var segmentSequenceInEditorMode = segmentGeneratorInEditorMode.segmentGenerator as SegmentSequence;
            if (segmentSequenceInEditorMode != null) {
                var trackChunks = segmentSequenceInEditorMode.chunks;
                List<TrackWaypoint> waypointList = new List<TrackWaypoint> ();

                //第一遍循环，目的是：拿到所有的[转换后坐标]
                for (int i = 0; i < trackChunks.Length; ++i) {
                    trackChunks[i].Init(TrackMaterialFactory.Instance.GetMaterial(trackChunks[i].trackType).WAYPOINT_INTERPOLATION_RESOLUTION);
                    var wayPoints = trackChunks[i].interpolatedWaypoints;
                    //将插值好的坐标转换为[局部坐标2]
                    for (int j = 0; j < wayPoints.Length; j++) {
                        // Converts each point from chunk-local space into the generator's space
                        // and then into world space, so distances match the scene.
                        wayPoints[j].ModelPosition = trackChunks[i].rotation * wayPoints[j].position + trackChunks[i].position;
                        wayPoints[j].ModelPosition = segmentGeneratorInEditorMode.transform.rotation * wayPoints[j].ModelPosition + segmentGeneratorInEditorMode.transform.position;
                    }
                    waypointList.AddRange(wayPoints);
                }
                var waypointArray = waypointList.ToArray();

                this.wayPointDistances = new float[waypointArray.Length];
                this.wayPointDistances[0] = 0;
                this.totalDistance = 0;

                //第二遍循环，目的是：找出每个转换后坐标的距离
                for (int i = 1; i < this.wayPointDistances.Length; i++) {
                    wayPointDistances[i] = Vector3.Distance(waypointArray[i - 1].ModelPosition, waypointArray[i].ModelPosition);
                    totalDistance += wayPointDistances[i];
                }

                Transform targetTransform;
                // The first child marks the drop point; one is created at the spawner's position
                // if missing.
                if (Trans.childCount == 0) {
                    targetTransform = (new GameObject("Child")).transform;
                    targetTransform.parent = Trans;
                    targetTransform.localPosition = Vector3.zero;
                    targetTransform.localScale = Vector3.one;
                } else {
                    targetTransform = Trans.GetChild(0);
                }
                // The entry point moves the spawner itself at ground level; the drop point moves
                // the child and is raised by height.
                UpdateTrackIndexAndOffset(trackPointIn, waypointArray, Trans, roadWidth, ref trackLength, shiftTarget, 0);
                UpdateTrackIndexAndOffset(trackPointOut, waypointArray, targetTransform, roadWidth, ref track2Length, shiftOffset, height);
                
                UpdateDistance();

                enemyContainer = transform.parent.GetComponent<EnemyContainer>();
                // containerId is 0 when no container is present.
                containerId = enemyContainer != null ? enemyContainer.containerID : 0;

            }
        }
    }

    public override void CreateEnemy(EnemyContainer container, EnemyControl firstEnemy) {
        if (enemyType == EnemyType.Boss) {
            if (playerTrackIn == null)
                playerTrackIn = new EnemyTrackInfo();
            // Snapshots the player's track position so BossCallBack can measure how far the player
            // moved while the tip was shown.
            playerTrackIn.Clone(PlayerControl.Instance.CurrentTrackInfo);
            if(GameRunUI.instance)
            	GameRunUI.instance.ShowBossTurnUpTip(BossCallBack);
            else
            	BossCallBack();
        } else {
            GameObject obj = LTPoolManager.Instance.Spawn("Enemy", enemyId, true);
            Transform t = Trans.GetChild(0);
            obj.transform.position = t.position;
            obj.transform.rotation = t.rotation;
            obj.transform.localScale = t.localScale;
            obj.SetActive(true);
            Enemy enemy = obj.GetComponent<Enemy>();
            if (enemy != null) {
                float distance = Vector3.Distance(Trans.position, t.position);
                // The int overload of Random.Range excludes its maximum, so the index stays inside
                // curCurve.
                enemy.Init(curCurve[UnityEngine.Random.Range(0, curveIds.Length)], this.enterSpeed,
                    this.runSpeed, (int)this.trackType, this.dirType, this.shiftTarget, distance, this.shiftOffset, this.height,
                    this.distaceOffset, this.level, this.HP, lookPlayer);
                enemy.SetEnemyControlPos(trackPointIn, trackPointOut, this.ground, this.ground);
                enemy.npcPassType = this.npcPassType;
                if (null == container) {
                    enemy.IsInGroup = false;
                    enemy.SetStillState(this.keepDistance, this.keepSpeed, this.keepDuration);
                    EnemyManager.Instance.AddEnemy(enemy);
                } else {
                    enemy.IsInGroup = true;
                    // Adds this enemy's track gap from the group's reference enemy, so members
                    // keep their relative spacing while standing off.
                    enemy.SetStillState(container.keepDistance + (enemy.enemyTrackIn - firstEnemy.enemyTrackIn), container.keepSpeed, container.keepDuration);
                    EnemyManager.Instance.AddEnemy(enemy);
                }

            }
            TresureBoxEnemy tboxEnemy = obj.GetComponent<TresureBoxEnemy>();
            if (tboxEnemy != null) {
                float distance = Vector3.Distance(Trans.position, t.position);
                tboxEnemy.Init(curCurve[UnityEngine.Random.Range(0, curveIds.Length)], this.enterSpeed,
                    this.runSpeed, (int)this.trackType, this.dirType, this.shiftTarget, distance, this.shiftOffset, this.height,
                    this.distaceOffset, this.level, this.HP, lookPlayer, lifeTime);
                tboxEnemy.SetEnemyControlPos(trackPointIn, trackPointOut, this.ground);
                if (null == container) {
                    tboxEnemy.IsInGroup = false;
                    tboxEnemy.SetStillState(this.keepDistance, this.keepSpeed, this.keepDuration);
                    EnemyManager.Instance.AddEnemy(tboxEnemy);
                } else {
                    tboxEnemy.IsInGroup = true;
                    tboxEnemy.SetStillState(container.keepDistance + (tboxEnemy.enemyTrackIn - firstEnemy.enemyTrackIn), container.keepSpeed, container.keepDuration);
                    EnemyManager.Instance.AddEnemy(tboxEnemy);
                }
            }
        }
    }

    void BossCallBack() {
        GameObject obj = LTPoolManager.Instance.Spawn("Enemy", enemyId, true);
        Transform t = Trans.GetChild(0);
        obj.transform.position = t.position;
        obj.transform.rotation = t.rotation;
        obj.transform.localScale = t.localScale;
        obj.SetActive(true);
        CarrotBoss bossEnemy = obj.GetComponent<CarrotBoss>();
        if (bossEnemy != null && BossDataManager.Instance) {
            GroundManager.instance.openBossAppear = false;
            // Marks this scene and map as used, which the boss check in Update reads to stop the
            // boss appearing again.
            BossDataManager.Instance.AddBossUsed(new int[] { ground.SceneID, ground.SceneMapId });
            // Probabilities act as cumulative thresholds over 0–99: with [30, 100], a roll of 45
            // picks the second entry. If no entry exceeds the roll, the data stays null.
            int random = UnityEngine.Random.Range(0, 100);
            BossAttackData[] tmpAttackData = null;
            BossAttackData[] tmpAngryData = null;
            for (int i = 0; i < bossAttackRandom.Length; i++) {
                if (random < bossAttackRandom[i].probability) {
                    tmpAttackData = BossDataManager.Instance.attackDataList[bossAttackRandom[i].id].attackData;
                    break;
                }
            }
            random = UnityEngine.Random.Range(0, 100);
            for (int i = 0; i < bossAngryRandom.Length; i++) {
                if (random < bossAngryRandom[i].probability) {
                    tmpAngryData = BossDataManager.Instance.angryDataList[bossAngryRandom[i].id].attackData;
                    break;
                }
            }
            BossDataManager.Instance.IsBossAppear = true;
            // The player's progress since CreateEnemy; the boss is moved forward by that amount
            // along its track so it is not left behind during the tip.
            float distance = PlayerControl.Instance.CurrentTrackInfo - playerTrackIn;
            bossEnemy.transform.position += TrackInfoUtils.MoveForward(enemyTrackIn, distance);
            // Faces along the track, reversed when dirType is the opposite-to-player setting.
            bossEnemy.transform.forward = TrackInfoUtils.GetDirectionLerp(enemyTrackIn) * (dirType == EnemyDirType.与主角反向 ? -1 : 1);

            bossEnemy.Init(curCurve, tmpAttackData, tmpAngryData, (int)this.trackType, this.HP, this.bossReward);
            TrackIndexAndOffset indexAndOffset = new TrackIndexAndOffset();
            // Takes its track point from enemyTrackIn, which Init built from trackPointIn.
            indexAndOffset.curIndex = enemyTrackIn.trackPoint.curIndex;
            indexAndOffset.deltaDistance = enemyTrackIn.trackPoint.deltaDistance;
            bossEnemy.SetEnemyControlPos(indexAndOffset, enemyTrackIn.curGround);
            EnemyManager.Instance.AddEnemy(bossEnemy);
        }
		
        CatBoss catBoss = obj.GetComponent<CatBoss> ();
		if (catBoss != null && BossDataManager.Instance) {
			GroundManager.instance.openBossAppear = false;
			int random = UnityEngine.Random.Range (0, 100);
            BossCallInterval[] tmpData = null;
            for (int i = 0; i < bossAttackRandom.Length; i++){
                if (random < bossAttackRandom[i].probability){
                    // Uses the same cumulative roll to pick call intervals from commonAttackList.
                    tmpData = BossDataManager.Instance.commonAttackList[bossAttackRandom[i].id].ids;
                    break;
                }
            }
            catBoss.Init(tmpData, (int)this.trackType, this.HP);
			catBoss.SetEnemyControlPos (trackPointIn, ground);
		}
    }

    void UpdateTrackIndexAndOffset(TrackIndexAndOffset trackPoint, TrackWaypoint[] wayPoints, Transform trans, float roadWidth,
        ref float trackLength, float shift, float height) {
        Vector3 frontDir;
        // Clamps trackLength to [0, totalDistance] and writes it back through ref, so the
        // inspector shows the clamped value; either end snaps to the first or last segment.
        if (trackLength <= 0) {
            trackLength = 0;
            frontDir = (wayPoints[1].ModelPosition - wayPoints[0].ModelPosition).normalized;
            trackPoint.curIndex = 0;
            trackPoint.deltaDistance = 0;
        } else if (trackLength >= this.totalDistance) {
            trackLength = totalDistance;
            frontDir = (wayPoints[wayPoints.Length - 1].ModelPosition - wayPoints[wayPoints.Length - 2].ModelPosition).normalized;
            trackPoint.curIndex = wayPoints.Length - 2;
            trackPoint.deltaDistance = wayPointDistances[trackPoint.curIndex + 1];
        } else {
            float backDistance = 0;
            // Accumulates segment lengths until it passes trackLength; for example, distances [0,
            // 5, 5, 5] and trackLength 7 end with curIndex 1 and deltaDistance 5 − (10 − 7) = 2.
            for (int i = 1; i < wayPointDistances.Length; i++) {
                backDistance += wayPointDistances[i];
                trackPoint.curIndex = i - 1;
                if (trackLength <= backDistance) {
                    trackPoint.deltaDistance = wayPointDistances[i] - (backDistance - trackLength);
                    break;
                }
            }
            frontDir = (wayPoints[trackPoint.curIndex + 1].ModelPosition - wayPoints[trackPoint.curIndex].ModelPosition).normalized;
        }

        Vector3 backDir;
        // Uses the next segment's direction, or this one on the last segment, so the facing can
        // blend across a bend.
        if (trackPoint.curIndex < wayPoints.Length - 2) {
            backDir = (wayPoints[trackPoint.curIndex + 2].ModelPosition - wayPoints[trackPoint.curIndex + 1].ModelPosition).normalized;
        } else backDir = frontDir;

        // Blends between the two directions by how far along the segment the point lies, then
        // flattens it to the horizontal plane.
        Vector3 realDir = Vector3.Lerp(frontDir, backDir, trackPoint.deltaDistance / wayPointDistances[trackPoint.curIndex + 1]);
        realDir.y = 0;
        // Point on the segment, shifted sideways by the lane (roadWidth × trackType) plus shift
        // along the blended right vector, and raised by height.
        trans.position = wayPoints[trackPoint.curIndex].ModelPosition + frontDir * trackPoint.deltaDistance
            + Quaternion.LookRotation(realDir) * Vector3.right * (roadWidth * (int)this.trackType + shift) + Vector3.up * height;

        // dirType 0 faces along the track; the other value faces against it.
        trans.forward = (int)dirType == 0 ? realDir : -realDir;
    }

    void UpdateDistance() {
        // Signed track distance from the in point to the out point. For distances [0, 5, 5, 5], in
        // (0, 2) and out (2, 1) give 5 − 2 + 5 + 1 = 9.
        if (trackPointIn.curIndex == trackPointOut.curIndex) {
            distaceOffset = trackPointOut.deltaDistance - trackPointIn.deltaDistance;
            return;
        }
        if (trackPointIn.curIndex < trackPointOut.curIndex) {
            distaceOffset = wayPointDistances[trackPointIn.curIndex + 1] - trackPointIn.deltaDistance;
            for (int i = trackPointIn.curIndex + 1; i < trackPointOut.curIndex; i++) {
                distaceOffset += wayPointDistances[i + 1];
            }
            distaceOffset += trackPointOut.deltaDistance;
        } else {
            // When the out point lies behind the in point, the same sum is built with negative
            // signs.
            distaceOffset = trackPointOut.deltaDistance - wayPointDistances[trackPointOut.curIndex + 1];
            for (int i = trackPointOut.curIndex + 1; i < trackPointIn.curIndex; i++) {
                distaceOffset -= wayPointDistances[i + 1];
            }
            distaceOffset -= trackPointIn.deltaDistance;
        }
    }
    public override void Init() {
        base.Init();
        if (curveIds.Length > 0) {
            curCurve = new BezierData[curveIds.Length];
            for (int i = 0; i < curCurve.Length; i++) {
                // A curve ID of -1 leaves that slot null.
                if (curveIds[i] == -1) {
                    curCurve[i] = null;
                } else {
                    curCurve[i] = BezierCurveManager.Instance.bezier[curveIds[i]].Clone();
                }
            }
        } else
            curCurve = null;

        enemyTrackIn = new EnemyTrackInfo();
        enemyTrackIn.trackPoint.curIndex = this.trackPointIn.curIndex;
        enemyTrackIn.trackPoint.deltaDistance = this.trackPointIn.deltaDistance;
        enemyTrackIn.curGround = this.ground;
        // Uses the ground's first track node list as the route for this track info.
        enemyTrackIn.curGroundNodes = this.ground.trackNodes[0].nodes;
        TrackInfoUtils.UpdateInformation(enemyTrackIn);
    }
}
