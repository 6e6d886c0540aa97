using UnityEngine;

/// <summary>
/// A laid road piece: its track nodes in running order, its neighbours on the track, where it
/// starts and ends, its lane width and the speed it is run at.
/// </summary>
public class Ground : MonoBehaviour
{
    /// <summary>
    /// The nodes runners follow; a straight piece has just its two ends.
    /// </summary>
    public Transform[] trackNode;
    /// <summary>
    /// Every node of the piece, for what moves along it at finer steps.
    /// </summary>
    public GroundTrackNode[] trackNodes;

    [HideInInspector]
    public Ground preGround;
    [HideInInspector]
    public Ground nextGround;

    public Transform start;
    /// <summary>
    /// The last track node, unless set.
    /// </summary>
    public Transform EndPoint;

    public bool isSpline;
    public float roadWidth = 10f;
    public float moveSpeed = 20f;

    [HideInInspector]
    public int SceneID;
    [HideInInspector]
    public int SceneMapId;
    /// <summary>
    /// Set on the last piece of a level.
    /// </summary>
    [HideInInspector]
    public bool isEndGround;

    void Start()
    {
        InitNodes();
    }

    /// <summary>
    /// Fills what a hand-made piece leaves out from what it has: the track from the full node
    /// list and the end point from the track.
    /// </summary>
    public void InitNodes()
    {
        if ((trackNode == null || trackNode.Length == 0) && trackNodes != null && trackNodes.Length > 0)
        {
            trackNode = trackNodes[0].nodes;
        }
        if ((trackNodes == null || trackNodes.Length == 0) && trackNode != null)
        {
            trackNodes = new GroundTrackNode[1];
            trackNodes[0] = new GroundTrackNode();
            trackNodes[0].nodes = trackNode;
        }
        if (EndPoint == null && trackNode != null && trackNode.Length > 0)
        {
            EndPoint = trackNode[trackNode.Length - 1];
        }
    }

    public bool IsSpline()
    {
        return isSpline;
    }

    public bool IsEndGroud()
    {
        return isEndGround;
    }
}
