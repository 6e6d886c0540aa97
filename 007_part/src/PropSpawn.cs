/*
 * Pooled pickup placed in a level. When a character touches it, GetProp dispatches one
 * CharacterGetPropEvent and returns the object to SpawnManager. Serialize and DeSerialize copy the
 * transform, collider radius, timing and visibility to and from PropSpawnInfo.
 */
using UnityEngine;

/// <summary>
/// 道具生产者
/// </summary>
public class PropSpawn : SpawnBase
{
	/// <summary>
	/// 道具的类型
	/// </summary>
	public PropSpawnType propType;

	/// <summary>
	/// Stops a second pickup from the same activation. Only DeSerialize clears it.
	/// </summary>
	bool isTriggered;

    /// <summary>
    /// 非Debug模式下，有些道具是隐藏的，只看到碰撞区
    /// </summary>
    public bool isShow = true;

	void Start()
	{
		if(!isShow)
		{
			hideAllChildRender(transform);
		}
	}

    /// <summary>
    /// A pet item deactivates itself on enable whenever the stored current pet value is 0 or more.
    /// </summary>
    public void OnEnable()
    {
        if (propType == PropSpawnType.PetItem)
        {
            if (GameDataManager.getVali(G_DataType.CUR_PET, false) >= 0)
            {
                gameObject.SetActive(false);
            }
        }
    }

	/// <summary>
	/// Disables mesh and skinned mesh renderers on this transform and on all its descendants,
	/// recursively. Colliders stay active, so the prop can still be picked up.
	/// </summary>
	void hideAllChildRender(Transform tr)
	{
		if(tr.GetComponent<MeshRenderer>() != null)
			tr.GetComponent<MeshRenderer>().enabled = false;
		if(tr.GetComponent<SkinnedMeshRenderer>() != null)
			tr.GetComponent<SkinnedMeshRenderer>().enabled = false;
		for(int i = 0;i < tr.childCount;i++)
		{
			hideAllChildRender(tr.GetChild(i));
		}
	}
	
    /// <summary>
    /// 人物和道具生产器碰撞时触发的事件
    /// </summary>
    /// <param name="playerControl"></param>
    public void GetProp(CharacterControl playerControl)
    {
        if (!isTriggered)
        {
            // The pistol prop can only be collected by the player, not by other characters.
            if (propType == PropSpawnType.手枪 && !(playerControl is PlayerControl)) return;
            ZPStudio.Logger.Warning("GetProp:" + gameObject);
            isTriggered = true;
            GameEventDispatcher.dispatcherEvent(this, new CharacterGetPropEvent(playerControl, propType, duration));
            SpawnManager.Instance.PutbackSpawnObject(gameObject);
        }
    }

	public PropSpawnInfo Serialize()
	{
		return new PropSpawnInfo{
			localPosition = transform.localPosition,
			localRotation = transform.localRotation,
			localScale = transform.localScale,
			spawnID = spawnID,
			colliderRadius = GetComponent<SphereCollider>().radius,
			duration = duration,
			showRate = showRate,
            isShow = isShow,
		};
	}

	public void DeSerialize(PropSpawnInfo propSpawnInfo)
	{
		Transform t = transform;
		t.localPosition = propSpawnInfo.localPosition;
		t.localRotation = propSpawnInfo.localRotation;
		t.localScale = propSpawnInfo.localScale;
		GetComponent<SphereCollider>().radius = propSpawnInfo.colliderRadius;
		duration = propSpawnInfo.duration;
		showRate = propSpawnInfo.showRate;
        isShow = propSpawnInfo.isShow;
		spawnID = propSpawnInfo.spawnID;
		// Re-arms the pickup so a reused pooled object can trigger again.
		isTriggered = false;
	}
}
