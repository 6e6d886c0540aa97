/*
 * Parallel vertex, colour and UV lists for one river row, plus per-span vertex counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VerticesAttribute
{
    public List<Vector3> vertices = new List<Vector3>();
    public List<Color32> colors = new List<Color32>();
    public List<Vector2> uvs = new List<Vector2>();
    public int[] counts = new int[3];

    /// <summary>
    /// Reverses the given list in place and returns that same list.
    /// </summary>
    public List<T> Reverse<T>(List<T> list)
    {
        list.Reverse();
        return list;
    }
}
