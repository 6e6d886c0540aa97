using UnityEngine;

/// <summary>
/// Data of enemy controller.
/// </summary>
public class EnemyControlData : IDataSerializable
{
    /// <summary>
    /// Controller position.
    /// </summary>
    [DataSerializable]
    public Vector3 localPosition;

    /// <summary>
    /// Controller rotation.
    /// </summary>
    [DataSerializable]
    public Quaternion localRotation;

    /// <summary>
    /// Child position.
    /// </summary>
    [DataSerializable]
    public Vector3 childLocalPos;

    /// <summary>
    /// Child rotation.
    /// </summary>
    [DataSerializable]
    public Quaternion childLocalRot;

    /// <summary>
    /// Child scale.
    /// </summary>
    [DataSerializable]
    public Vector3 childLocalScale;

    /// <summary>
    /// The container ID of the enemy controller.
    /// </summary>
    [DataSerializable]
    public int containerID;

    /// <summary>
    /// Type of the enemy.
    /// </summary>
    [DataSerializable]
    public int enemyType;

    /// <summary>
    /// The ID of the enemy.
    /// </summary>
    [DataSerializable]
    public int enemyId;

    /// <summary>
    /// How long this enemy will active after entering scene.
    /// </summary>
    [DataSerializable]
    public float lifeTime;

    /// <summary>
    /// The use road curve ID list.
    /// </summary>
    [DataSerializable]
    public int[] curveIds;

    /// <summary>
    /// Level of this enemy.
    /// </summary>
    [DataSerializable]
    public int level;

    /// <summary>
    /// The HP of this enemy.
    /// </summary>
    [DataSerializable]
    public int HP;

    /// <summary>
    /// Distance counted by road distance, not actual distance.
    /// </summary>
    [DataSerializable]
    public float distance;

    /// <summary>
    /// Speed after enter.
    /// </summary>
    [DataSerializable]
    public float enterSpeed;

    /// <summary>
    /// Speed after stop entering scene.
    /// </summary>
    [DataSerializable]
    public float runSpeed;

    /// <summary>
    /// The track type.If has only one track.this value always be 1.
    /// Used for calculation track related direction vector along with player relative.
    /// </summary>
    [DataSerializable]
    public int trackType;

    /// <summary>
    /// Controller height.
    /// </summary>
    [DataSerializable]
    public float height;

    /// <summary>
    /// shiftTarget.
    /// </summary>
    [DataSerializable]
    public float shiftTarget;

    /// <summary>
    /// Track length.
    /// </summary>
    [DataSerializable]
    public float trackLength;

    /// <summary>
    /// Current index.
    /// </summary>
    [DataSerializable]
    public int curIndex;

    /// <summary>
    /// Delta distance.
    /// </summary>
    [DataSerializable]
    public float deltaDistance;

    /// <summary>
    /// Track 2 length.
    /// </summary>
    [DataSerializable]
    public float track2Length;

    /// <summary>
    /// Track 2 index.
    /// </summary>
    [DataSerializable]
    public int track2Index;

    /// <summary>
    /// Track 2 delta distance.
    /// </summary>
    [DataSerializable]
    public float track2DeltaDistance;

    /// <summary>
    /// Shift offset.
    /// </summary>
    [DataSerializable]
    public float shiftOffset;

    /// <summary>
    /// Distace offset.
    /// </summary>
    [DataSerializable]
    public float distaceOffset;

    /// <summary>
    /// Direction type.
    /// </summary>
    [DataSerializable]
    public int dirType;

    /// <summary>
    /// Random attack range.
    /// </summary>
    [DataSerializable]
    public BossAttackRandomData[] bossAttackRandom;
    
    /// <summary>
    /// Uses the same element type and factory as bossAttackRandom, but is stored under its own key.
    /// </summary>
    [DataSerializable]
    public BossAttackRandomData[] bossAngryRandom;

    /// <summary>
    /// NPC通过之后的行为
    /// </summary>
    [DataSerializable]
    public int npcPassType = 0;

    /// <summary>
    /// Starts as true on a new instance, while npcPassType above starts as 0.
    /// </summary>
    [DataSerializable]
    public bool lookPlayer = true;
    
    /// <summary>
    /// 给玩家当前台面上的奖励数据
    /// </summary>
    [DataSerializable]
    public BossRewardData[] bossReward;

    /// <summary>
    /// Attack behaviour keep duration.
    /// </summary>
    [DataSerializable]
    public float keepDuration;

    /// <summary>
    /// Attack behaviour keep distance.
    /// </summary>
    [DataSerializable]
    public float keepDistance;

    /// <summary>
    /// Attack behaviour keep speed.
    /// </summary>
    [DataSerializable]
    public float keepSpeed;
    
    /// <summary>
    /// Serialize or deserialize the data of this data serializer instance.
    /// </summary>
    /// <param name="dataSerializer">
    /// The data serializer.
    /// </param>
    public void Serialize(DataSerializer dataSerializer)
    {
        // The same two-way rule applies here as in EnemyContainerData. There is one keyed call per
        // field, so every new field needs its own line, with a key that no other field uses.
        dataSerializer.Serialize ("localPosition", ref localPosition);
        dataSerializer.Serialize ("localRotation", ref localRotation);
        dataSerializer.Serialize ("childLocalPos", ref childLocalPos);
        dataSerializer.Serialize ("childLocalRot", ref childLocalRot);
        dataSerializer.Serialize ("childLocalScale", ref childLocalScale);
        dataSerializer.Serialize ("containerID", ref containerID);
        dataSerializer.Serialize ("enemyType", ref enemyType);
        dataSerializer.Serialize ("enemyId", ref enemyId);
        dataSerializer.Serialize ("lifeTime", ref lifeTime);
        dataSerializer.Serialize ("curveIds", ref curveIds);
        dataSerializer.Serialize ("level", ref level);
        dataSerializer.Serialize ("HP", ref HP);
        dataSerializer.Serialize ("distance", ref distance);
        dataSerializer.Serialize ("enterSpeed", ref enterSpeed);
        dataSerializer.Serialize ("runSpeed", ref runSpeed);
        // Per the trackType doc, a value of 1 means there is only one track. The track2* values
        // below describe a second track.
        dataSerializer.Serialize ("trackType", ref trackType);
        dataSerializer.Serialize ("height", ref height);
        dataSerializer.Serialize ("shiftTarget", ref shiftTarget);
        dataSerializer.Serialize ("trackLength", ref trackLength);
        dataSerializer.Serialize ("curIndex", ref curIndex);
        dataSerializer.Serialize ("deltaDistance", ref deltaDistance);
        // These three mirror trackLength, curIndex and deltaDistance, but for the second track.
        dataSerializer.Serialize ("track2Length", ref track2Length);
        dataSerializer.Serialize ("track2Index", ref track2Index);
        dataSerializer.Serialize ("track2DeltaDistance", ref track2DeltaDistance);
        dataSerializer.Serialize ("shiftOffset", ref shiftOffset);
        // This key keeps the field's spelling "distaceOffset". Changing the string alone would
        // store the value under a different name.
        dataSerializer.Serialize ("distaceOffset", ref distaceOffset);
        dataSerializer.Serialize ("dirType", ref dirType);
        // Arrays of nested records pass their element type and that type's
        // DefaultDataSerializableFactory instance. bossReward below follows the same pattern with
        // BossRewardData.
        dataSerializer.Serialize<BossAttackRandomData> ("bossAttackRandom", ref bossAttackRandom, DefaultDataSerializableFactory<BossAttackRandomData>.Instance);
        dataSerializer.Serialize<BossAttackRandomData> ("bossAngryRandom", ref bossAngryRandom, DefaultDataSerializableFactory<BossAttackRandomData>.Instance);
        dataSerializer.Serialize ("npcPassType", ref npcPassType);
        // This call is made before lookPlayer, although the fields are declared the other way
        // round.
        dataSerializer.Serialize<BossRewardData>("bossReward", ref bossReward, DefaultDataSerializableFactory<BossRewardData>.Instance);
        dataSerializer.Serialize ("lookPlayer", ref lookPlayer);
        // These are the same three keep* keys as on EnemyContainerData, serialized last here.
        dataSerializer.Serialize ("keepDuration", ref keepDuration);
        dataSerializer.Serialize ("keepDistance", ref keepDistance);
        dataSerializer.Serialize ("keepSpeed", ref keepSpeed);
    }
}
