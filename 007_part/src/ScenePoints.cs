using System;
using UnityEngine;

/// <summary>
/// A scene's marked points in order.
/// </summary>
[Serializable]
public class ScenePoints
{
    public Transform[] Points;
}
