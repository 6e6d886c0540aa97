/// <summary>
/// One obstacle layout of a segment: its obstacles and their containers, props, buffs, pickups,
/// camera, multi-function and story triggers, enemy containers and enemies.
/// </summary>
public class ObstacleGroupData : IDataSerializable
{
    /// <summary>
    /// The only field with the plain DataSerializable attribute; every array below passes visible =
    /// false.
    /// </summary>
    [DataSerializable]
    public bool canUseDriver;

    /// <summary>
    /// The arrays have no initializer, so each stays null until Serialize or other code assigns it.
    /// </summary>
    [DataSerializable(visible = false)]
    public ObstacleComponentFieldInfoData[] obstacleInfoList;

    [DataSerializable(visible = false)]
    public ObstacleContainerFieldInfoData[] obstacleContainerList;

    [DataSerializable(visible = false)]
    public PropSpawnInfoData[] propSpawnInfos;

    [DataSerializable(visible = false)]
    public BuffPropInfoData[] buffPropInfos;

    [DataSerializable(visible = false)]
    public PickupSpawnGroupData[] pickupGroups;

    [DataSerializable(visible = false)]
    public CameraParameterRecorderData[] cameraParameterRecord;

    [DataSerializable(visible = false)]
    public MultiFuncTriggerData[] multiTriggerData;

    [DataSerializable(visible = false)]
    public EnemyControlData[] enemys;

    [DataSerializable(visible = false)]
    public AirEnemyControlData[] airEnemys;

    [DataSerializable(visible = false)]
    public WalkerData[] walkerDataArray;

    [DataSerializable(visible = false)]
    public BossControlData[] bossControlDataArray;

    [DataSerializable(visible = false)]
    public StoryControlData[] storyControl;

    [DataSerializable(visible = false)]
    public TutorialShowData[] tutorialShow;

    [DataSerializable(visible = false)]
    public EnemyContainerData[] enemyContainer;

    /// <summary>
    /// Passes every field to the serializer once, in declaration order, under a key equal to the
    /// field's own name. Each array call also hands over the DefaultDataSerializableFactory of its
    /// element type.
    /// </summary>
    public void Serialize(DataSerializer dataSerializer)
    {
        // The keys are plain strings. Renaming a field does not change its key unless this string
        // is edited too. A new field needs its own call here, or it is never passed to the
        // serializer.
        dataSerializer.Serialize("canUseDriver", ref canUseDriver);
        // Because the array goes by ref, the serializer can assign a whole new array to the field
        // rather than only filling the existing one.
        dataSerializer.Serialize<ObstacleComponentFieldInfoData>("obstacleInfoList", ref obstacleInfoList, DefaultDataSerializableFactory<ObstacleComponentFieldInfoData>.Instance);
        dataSerializer.Serialize<ObstacleContainerFieldInfoData>("obstacleContainerList", ref obstacleContainerList, DefaultDataSerializableFactory<ObstacleContainerFieldInfoData>.Instance);
        dataSerializer.Serialize<PropSpawnInfoData>("propSpawnInfos", ref propSpawnInfos, DefaultDataSerializableFactory<PropSpawnInfoData>.Instance);
        dataSerializer.Serialize<BuffPropInfoData>("buffPropInfos", ref buffPropInfos, DefaultDataSerializableFactory<BuffPropInfoData>.Instance);
        dataSerializer.Serialize<PickupSpawnGroupData>("pickupGroups", ref pickupGroups, DefaultDataSerializableFactory<PickupSpawnGroupData>.Instance);
        dataSerializer.Serialize<CameraParameterRecorderData>("cameraParameterRecord", ref cameraParameterRecord, DefaultDataSerializableFactory<CameraParameterRecorderData>.Instance);
        dataSerializer.Serialize<MultiFuncTriggerData>("multiTriggerData", ref multiTriggerData, DefaultDataSerializableFactory<MultiFuncTriggerData>.Instance);
        // The keys keep the fields' spellings, such as enemys and airEnemys. Changing a string
        // changes the key that field's data is passed under.
        dataSerializer.Serialize<EnemyControlData>("enemys", ref enemys, DefaultDataSerializableFactory<EnemyControlData>.Instance);
        dataSerializer.Serialize<AirEnemyControlData>("airEnemys", ref airEnemys, DefaultDataSerializableFactory<AirEnemyControlData>.Instance);
        dataSerializer.Serialize<WalkerData>("walkerDataArray", ref walkerDataArray, DefaultDataSerializableFactory<WalkerData>.Instance);
        dataSerializer.Serialize<BossControlData>("bossControlDataArray", ref bossControlDataArray, DefaultDataSerializableFactory<BossControlData>.Instance);
        dataSerializer.Serialize<StoryControlData>("storyControl", ref storyControl, DefaultDataSerializableFactory<StoryControlData>.Instance);
        dataSerializer.Serialize<TutorialShowData>("tutorialShow", ref tutorialShow, DefaultDataSerializableFactory<TutorialShowData>.Instance);
        dataSerializer.Serialize<EnemyContainerData>("enemyContainer", ref enemyContainer, DefaultDataSerializableFactory<EnemyContainerData>.Instance);
    }
}
