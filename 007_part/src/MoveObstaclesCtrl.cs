/*
 * Moves a decorative obstacle along the path points of its nearest ancestor RoadLine while the
 * player's boat is within ActiveDistance. Once the boat comes inside ActiveDumplinJumpDistance, it
 * plays a jump animation and doubles its speed. A trigger hit sends it flying backward in an arc,
 * adds score, and may spawn a water splash. One second into the flight, OnEnable runs again to
 * reset its position, pose and target. Movement stops while Unity reports the object invisible.
 */
using UnityEngine;

public class MoveObstaclesCtrl : MonoBehaviour {

    public float speed = 5f;
    public float flySpeed = 40f;
    public bool direct = true;
    /// <summary>
    /// Compared as squares against sqrDistance, so 50 becomes 2500.
    /// </summary>
    public float ActiveDistance = 50f;
	public float ActiveDumplinJumpDistance = 30f;
    public GameObject waterSplash;


    private Transform[] scenePoints;
    private Transform target;
    private int targetId;
    private float shift = 0;
    public Transform child;
    private Transform Self;
    private Vector3 orignalPos;
    private Animation ani;
    private Transform boat;
    private float dis;
    /// <summary>
    /// Multiplies speed: OnEnable sets it to 1 and the jump sets it to 2.
    /// </summary>
    private float speedAcc = 2f;
    private float flyTime;
    private GameObject splash;
    private bool Enabled = true;
    public float sqrDistance;
    private bool fly = false;
	private bool jump = false;

	public float upSpeed = 0.4f;
	public float gravity = 1f;
    void Awake()
    {
        if (GameControl.instance != null)
            boat = PlayerControl.Instance.trans;
        child = transform.GetChild(0);
		// Captured once so that each OnEnable, including the one that ends a flight, can put the
		// child back.
		orignalPos = child.localPosition;
    }
    void OnEnable()
    {
        Self = transform;
        // Moves the object back to its parent's origin.
        transform.localPosition = Vector3.zero;
        fly = false;
        flyTime = 0;
		jump = false;
        speedAcc = 1;
        child.localPosition = orignalPos;
        scenePoints = GetScenePointsInParent();
        // When no RoadLine is found, this returns before target and ani are set.
        if (scenePoints == null)
            return;
        splash = null;
        targetId = GetNearestPoint(scenePoints);
        target = scenePoints[targetId];
        ani = child.GetComponent<Animation>();
        // Playing "fly" at time 0, sampling it and stopping resets the child's pose to the start
        // of that clip before idle plays.
        if (ani["fly"] != null)
        {
            ani["fly"].time = 0f;
            ani.Play("fly");
            ani.Sample();
            ani.Stop();
        }
		ani.Play ("idle");
    }

    private Transform[] GetScenePointsInParent()
    {
        int i = 0;
        Transform parent = transform.parent;
        if (parent == null)
            return null;
        // The search climbs at most ten ancestors.
        while (i < 10)
        {
            if (parent.GetComponent<RoadLine>() != null)
                return parent.GetComponent<RoadLine>().ScenesPoint.Points;
            parent = parent.parent;
            i++;
        }
        return null;
    }

    /// <summary>
    /// 得到当前顺向的最近点
    /// </summary>
    /// <param name="points"></param>
    /// <returns></returns>
    private int GetNearestPoint(Transform[] points)
    {
        // A large starting minimum, so the first point ahead that lies closer than it is taken.
        float min = 2.8633117E+08f;
        float temp=0;
        Transform temState=null;
        int index = 0;
        for (int i = 0; i < points.Length; i++)
        {
            temp = Vector3.Distance(transform.position, points[i].position);
            if (min > temp)
            {
                // Only points in front (positive dot with forward) are considered; if none are,
                // index stays 0.
                if (Vector3.Dot(points[i].position-transform.position, transform.forward) > 0)
                {
                    min = temp;
                    temState = points[i];
                    index = i;
                }
            }
        }
        return index;
    }
    void LateUpdate()
    {
        if (!Enabled || boat == null)
            return;
        sqrDistance = (boat.position - Self.position).sqrMagnitude;
        if (sqrDistance > ActiveDistance * ActiveDistance)
            return;
		// Latched: once set, jump stays true until OnEnable clears it.
		if (sqrDistance < ActiveDumplinJumpDistance * ActiveDumplinJumpDistance && !jump)
		{
			jump = true;
		}
        Vector3 dir = target.position - transform.position;

        if (fly)
        {
            ani.Play("fly");
			flyTime += Time.deltaTime;
			// Local motion is back plus up minus falling. With upSpeed 0.4 and gravity 1, at
			// flyTime 0.5 the vertical part is 0.4 - 0.5 = -0.1, so it is already descending; the
			// whole vector is scaled by flySpeed per second.
			Self.Translate((Self.InverseTransformDirection(-transform.forward).normalized + Vector3.up * upSpeed + Vector3.down * flyTime * gravity) * Time.deltaTime * flySpeed);
            // At most one splash per flight: it appears once the child drops below the target's
            // height after 0.2 s.
            if (child.position.y - target.position.y < 0 && flyTime > 0.2f && splash == null && waterSplash!=null)
            {
                 splash = GameObject.Instantiate(waterSplash, child.position, Quaternion.identity);
            }
            if (flyTime > 1)
                OnEnable();
        }
        else
        {
            dis = dir.magnitude;

            // Within 1 unit the target advances. With direct true it moves toward lower indices,
            // otherwise toward higher ones, and it stays put at either end.
            if (dis < 1)
            {
                if (targetId > 0 && direct)
                {
                    targetId--;
                    target = scenePoints[targetId];
                }
                else if (targetId < scenePoints.Length - 1 && !direct)
                {
                    targetId++;
                    target = scenePoints[targetId];
                }
            }
            else if (speed > 0)
                Self.rotation = Quaternion.LookRotation(dir.normalized); //Self.Translate 会受当前位置对下一个点方向信息的影响
            if (jump)
            {
                if (ani["jump"] != null)
                {
                    speedAcc = 2f;
                    ani.Play("jump");
                }

            }
            // The world direction is converted to local space because Translate defaults to Self
            // space. With speed 5 this moves 5 units per second, or 10 once jumping.
            Self.Translate(Self.InverseTransformDirection(dir.normalized) * Time.deltaTime * speed * speedAcc);
        }
    }
    void OnTriggerEnter(Collider hit)
    {
        // Checks this object's own layer, not that of the collider it hit.
        if (gameObject.layer != LayerMask.NameToLayer("Obstacle"))
        {
            fly = true;

            // Every trigger entry that passes the check adds 50.
            DynamicData.RunScore += 50;

            if (MusicManager.instance != null)
                MusicManager.instance.PlayDuck();
   
        }
        
    }

    void OnBecameVisible()
    {
        // Unity calls these when this object's renderer starts or stops being seen by any camera;
        // LateUpdate moves nothing while Enabled is false.
        Enabled = true;
    }

    void OnBecameInvisible()
    {
        Enabled = false;
    }
}
