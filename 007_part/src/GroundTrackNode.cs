using System;
using UnityEngine;

/// <summary>
/// One track line of a ground: its nodes in running order.
/// </summary>
[Serializable]
public class GroundTrackNode
{
    public Transform[] nodes;
}
