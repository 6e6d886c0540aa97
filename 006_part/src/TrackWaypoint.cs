/*
 * A serializable control point of the track: position and rotation, plus cross-section shape (half
 * width and two segment offsets) and colours. The rotation supplies the local frame, with tangent
 * as local right and normal as local up. The edge points, segment points and GetTrackPosition are
 * all expressed in that frame. Serialize handles the eight tagged fields by name; the distance,
 * camera, interpolation and model fields are left out.
 */
using UnityEngine;


public struct TrackWaypoint : IDataSerializable
{
    [DataSerializable] public Vector3 position;
    [DataSerializable] public Quaternion rotation;

    [DataSerializable(editorName = "道路半宽", defaultValueFloat = 17)]
    public float halfWidth;

    [DataSerializable(editorName = "洞穴高度(边墙类型为洞穴时)", defaultValueFloat = 17)]
    public float height;

    /// <summary>
    /// x is measured along the tangent and y along the normal from position.
    /// </summary>
    [DataSerializable(defaultValueV1 = -5f, defaultValueV2 = -2f, editorName = "左路段偏移")]
    public Vector2 leftSegment;

    [DataSerializable(defaultValueV1 = 5f, defaultValueV2 = -2f, editorName = "右路段偏移")]
    public Vector2 rightSegment;

    [DataSerializable(editorName = "道路颜色")] public Color32 trackColor;
    [DataSerializable(editorName = "边墙颜色")] public Color32 sidewallColor;

    /// <summary>
    /// Not passed to Serialize; NormalizeTrackDistance sets the two distance fields.
    /// </summary>
    public bool dontTrackCamera;
    public float trackDistanceNormalized;
    public float trackDistanceAbsolute;
    public int interpolatedStartAt;

    private Vector3 modelPosition;
    private Quaternion modelRotation;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("position", ref position);
        dataSerializer.Serialize("rotation", ref rotation);
        dataSerializer.Serialize("halfWidth", ref halfWidth);
        dataSerializer.Serialize("height", ref height);
        dataSerializer.Serialize("leftSegment", ref leftSegment);
        dataSerializer.Serialize("rightSegment", ref rightSegment);
        dataSerializer.Serialize("trackColor", ref trackColor);
        dataSerializer.Serialize("sidewallColor", ref sidewallColor);
    }

    public Vector3 normal
    {
        get { return rotation * Vector3.up; }
    }

    public Vector3 forward
    {
        get { return rotation * Vector3.forward; }
    }

    public Vector3 tangent
    {
        get { return rotation * Vector3.right; }
    }

    public Vector3 positionLeft
    {
        get { return position - tangent * halfWidth; }
    }

    public Vector3 positionRight
    {
        get { return position + tangent * halfWidth; }
    }

    public Vector3 positionSegmentLeft
    {
        get { return position + normal * leftSegment.y + tangent * leftSegment.x; }
    }

    public Vector3 positionSegmentRight
    {
        get { return position + normal * rightSegment.y + tangent * rightSegment.x; }
    }

    /// <summary>
    /// 中心点垂直地面的坐标，默认为Height0
    /// </summary>
    public Vector3 positionMiddle
    {
        get { return GetTrackPosition(0); }
    }

    /// <summary>
    /// Applies a rigid transform: position is rotated about the origin and then moved, and the
    /// rotation is pre-multiplied so the local frame turns with it.
    /// </summary>
    public void Transform(Vector3 tPosition, Quaternion tRotation)
    {
        position = tRotation * position + tPosition;
        rotation = tRotation * rotation;
    }

    // tangentDistance 左负右正
    public Vector3 GetTrackPosition(float tangentDistance)
    {
        // Treats the cross-section as a polyline in (tangent, normal) coordinates through
        // (-halfWidth, 0), leftSegment, rightSegment and (halfWidth, 0). It returns the point at
        // the given tangent offset, and the outer pieces continue past the edges. Dividing by
        // halfWidth leaves the comparisons unchanged when halfWidth is positive.
        float x = tangentDistance / halfWidth;
        float xLeft = leftSegment.x / halfWidth;
        float xRight = rightSegment.x / halfWidth;

        // With halfWidth 17 and segments (-5, -2) and (5, -2), offset 11 is right of 5: d = (12,
        // 2) and r = 0.5, giving position + 11 tangent - 1 normal. Offset 0 gives position - 2
        // normal.
        if (x > xRight)
        {
            Vector2 d = new Vector2(halfWidth, 0) - rightSegment;
            float r = (tangentDistance - rightSegment.x) / d.x;
            d *= r;
            return positionSegmentRight + d.x * tangent + d.y * normal;
        }
        else if (x < xLeft)
        {
            Vector2 d = new Vector2(-halfWidth, 0) - leftSegment;
            float r = (tangentDistance - leftSegment.x) / d.x;
            d *= r;
            return positionSegmentLeft + d.x * tangent + d.y * normal;
        }
        else
        {
            Vector2 d = rightSegment - leftSegment;
            float r = (tangentDistance - leftSegment.x) / d.x;
            d *= r;
            return positionSegmentLeft + d.x * tangent + d.y * normal;
        }
    }

    /// <summary>
    /// Compares shape and colour fields exactly, colours channel by channel including alpha;
    /// position, rotation and the unserialized fields are ignored.
    /// </summary>
    public bool EqualsIgnoringPositionAndRotation(TrackWaypoint waypoint)
    {
        return
            halfWidth == waypoint.halfWidth &&
            height == waypoint.height &&
            leftSegment == waypoint.leftSegment &&
            rightSegment == waypoint.rightSegment &&
            trackColor.r == waypoint.trackColor.r &&
            trackColor.g == waypoint.trackColor.g &&
            trackColor.b == waypoint.trackColor.b &&
            trackColor.a == waypoint.trackColor.a &&
            sidewallColor.r == waypoint.sidewallColor.r &&
            sidewallColor.g == waypoint.sidewallColor.g &&
            sidewallColor.b == waypoint.sidewallColor.b &&
            sidewallColor.a == waypoint.sidewallColor.a;
    }

    public Vector3 ModelPosition
    {
        get { return modelPosition; }
        set { modelPosition = value; }
    }

    public Quaternion ModelRotation
    {
        get { return modelRotation; }
        set { modelRotation = value; }
    }
}
