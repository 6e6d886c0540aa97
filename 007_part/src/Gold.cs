/*
 * A pooled coin pickup that the player collects by touch or by a magnet pull. Each frame, Update
 * runs either NormalMove, which follows a target and checks whether the magnet should start, or
 * MagnetMove, which pulls the coin toward the magnet target. Both collection paths add one coin
 * through LTUIInterface, play the coin sound, add 5 to RunScore and return the object to
 * SpawnManager's pool. OnEnable resets the pickup flags for reuse. Init must still be called to
 * turn the collider and component back on, because collection disables both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gold : MonoBehaviour {
	/// <summary>
	/// 钱的位置信息
	/// </summary>
	Transform Self;
	public Vector3 startUpPos;
    Vector3 TempPos;
    public float Speed = 200;
    float SpeedTemp;
    public AnimationCurve WaterClip;
    private PlayerFlags playerFlags;
     
	Transform playerTransform;
	float h;
	Transform target;
	Vector3 GoldTempPos;
	bool HasHit;
    public ParticleSystem pSystem;
    bool startMagnet; //开始磁铁
	bool canBeMagnet;
    Keyframe[] ks;
    bool damping = false;
 
    void Awake()
	{
		Self = transform;
        
	}
    public void Init()
    {
        // Remembers the spawn-time local position; a touch pickup later copies it into startUpPos.
        TempPos = Self.localPosition;
        GetComponent<Collider>().enabled = true;
        enabled = true;
    }
	// Use this for initialization
	void Start () {
        playerFlags = GameControl.instance.playerFlags;
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (startMagnet) {
            MagnetMove();
        } else {
            NormalMove();
        }
	}
    void NormalMove()
    {
        if (target)
        {
            // Follows a point 3 units ahead of the target, easing only x and z, so the height is
            // left to the damping branch.
            GoldTempPos = target.position + target.forward * 3;
            Self.position = new Vector3(Mathf.Lerp(Self.position.x, GoldTempPos.x, Time.deltaTime * 10), Self.position.y, Mathf.Lerp(Self.position.z, GoldTempPos.z, Time.deltaTime * 10));
            if(damping)
                Self.localPosition = new Vector3(Self.localPosition.x, h + startUpPos.y, Self.localPosition.z);
        }
        
        // When the player's magnet flag is on, a coin that has not been collected starts homing
        // once it is within 15 units of the magnet target. Its collider is turned off so a touch
        // cannot count it a second time.
        if (playerFlags.isMagnet && canBeMagnet)
        {
            if (playerTransform == null)
                playerTransform = ObstacleManager.instance.magnetTarget;
            if (Vector3.Distance(transform.position, playerTransform.position) < 15)
            {
                startMagnet = true;
                canBeMagnet = false;
                GetComponent<Collider>().enabled = false;
            }
        }
    }
    void MagnetMove()
    {
        // Lerp factor is deltaTime times 16.5, so the coin closes a fixed share of the remaining
        // gap each frame instead of moving at constant speed.
        transform.position = Vector3.Lerp(transform.position, playerTransform.position, Time.deltaTime * 30 * 0.55f);
        // Squared distance under 4 means within 2 units, which counts as collected.
        if ((playerTransform.position - transform.position).sqrMagnitude < 4)
        {
            startUpPos = Self.localPosition;
            startMagnet = false;
            canBeMagnet = false;
            HasHit = true;
            target = playerTransform;
            if(LTUIInterface.instance != null)
                LTUIInterface.instance.AddPlayerSingleRoundCurrency(ItemID.COIN, 1);
            if (MusicManager.instance != null)
                MusicManager.instance.PlayCoin();
            DynamicData.RunScore += 5;
            DestroySelf();
        }
    }
    [ContextMenu("GetCurve")]
    void GetCurve()
    {
        // Editor helper that rebuilds WaterClip. Keys at times 0, 0.25, 0.5, 0.75 and 1 get values
        // of about 0, 0.5, 0, -0.5 and 0. Removing key 2 leaves the four keys at 0, 0.25, 0.75 and
        // 1.
        ks = new Keyframe[5];
        for (int i = 0; i < ks.Length; i++)
        {
            ks[i] = new Keyframe(i * 0.25f, Mathf.Sin(Mathf.PI / 2 * i) * 0.5f);
        }
        WaterClip = new AnimationCurve(ks);

        WaterClip.preWrapMode = WrapMode.ClampForever;
        WaterClip.postWrapMode = WrapMode.ClampForever;
        WaterClip.RemoveKey(2);
    }
	void OnTriggerEnter(Collider player)
	{
		// Any trigger contact collects the coin once; HasHit stops repeat counting until OnEnable
		// clears it.
		if (!HasHit)
		{
			GetComponent<Collider>().enabled = false;
			startUpPos = TempPos;
			startMagnet = false;
			canBeMagnet = false;
			HasHit = true;
			target = player.GetComponent<Collider>().transform;
            if (LTUIInterface.instance != null)
                LTUIInterface.instance.AddPlayerSingleRoundCurrency(ItemID.COIN, 1);
            if (MusicManager.instance != null)
                MusicManager.instance.PlayCoin();
            DynamicData.RunScore += 5;
            DestroySelf();
		}
	}

	/// <summary>
	/// 摧毁自己，这边是进SpawnSystem对象池
	/// </summary>
	void DestroySelf(){
        enabled = false;
        SpawnManager.Instance.PutbackSpawnObject(gameObject);
    }
	IEnumerator HideSelf(float t)
	{
		yield return new WaitForSeconds(t);
		enabled = false;
	    SpawnManager.Instance.PutbackSpawnObject(gameObject);
	}

    //检测是否能被吸引      
    void OnEnable() {
        canBeMagnet = true;
        startMagnet = false;
        HasHit = false;
        h = 0.7f;
        target = null;
    }

}
