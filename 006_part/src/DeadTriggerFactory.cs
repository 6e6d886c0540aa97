/// <summary>
/// Reads every DeadTriggerData record as type 0 into a new instance, as the generic factory does.
/// </summary>
public class DeadTriggerFactory : DefaultDataSerializableFactory<DeadTriggerData>
{
}
