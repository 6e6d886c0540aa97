/*
 * Gathers the contents of one build group: an array of builds (blocks or obstacle containers), an
 * array of dead-zone triggers and an array of box colliders. Serialize passes each array by ref
 * with the default factory for its element type. The attributes instead mark all three arrays not
 * visible and name a separate factory type for each.
 */
using System;

[Serializable]
public class BuildGroupData : IDataSerializable
{
    [DataSerializable(visible = false, factory = typeof(BuildInfoFactory))]
    public BuildInfoData[] buildList;                   //积木列表（可以是积木，也可以是障碍物的容器）

    [DataSerializable(visible = false, factory = typeof(DeadTriggerFactory))]
    public DeadTriggerData[] deadZone;                  //死亡触发盒

    [DataSerializable(visible = false, factory = typeof(BoxColliderFactory))]
    public BoxColliderData[] boxCollider;                  //盒子碰撞体   

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize<BuildInfoData>("buildList", ref buildList, DefaultDataSerializableFactory<BuildInfoData>.Instance);
        dataSerializer.Serialize<DeadTriggerData>("deadZone", ref deadZone, DefaultDataSerializableFactory<DeadTriggerData>.Instance);
        dataSerializer.Serialize<BoxColliderData>("boxCollider", ref boxCollider, DefaultDataSerializableFactory<BoxColliderData>.Instance);
    }
}
