/// <summary>
/// The factory of a level file's root record: every segment file holds one SegmentSequence.
/// </summary>
public class SegmentFactory : DefaultDataSerializableFactory<SegmentSequence>
{
}
