/// <summary>
/// The level editor's scene object of a road segment: it holds the segment its track is built
/// from. Its name ends in the segment's number after an underscore.
/// </summary>
public class SegmentGeneratorEditorBehavior : DataSerializableBehavior
{
    public Segment segmentGenerator;

    public override IDataSerializable GetDataSerializable()
    {
        return segmentGenerator;
    }
}
