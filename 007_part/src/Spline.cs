/*
 * Measures a road path made of straight pieces between node Transforms, by distance from the first
 * node. GetPosition and GetDirection share FindPiece, which walks the pieces to the one holding a
 * distance. GetNearestDistance turns a world point back into a distance. Node positions are read
 * afresh on every call, so moving a node changes all results at once.
 */
using UnityEngine;

/// <summary>
/// A road's curve through its track nodes, measured by distance from the first node.
/// </summary>
public class Spline : MonoBehaviour
{
    public enum SplineCurveType
    {
        /// <summary>
        /// Straight pieces from node to node.
        /// </summary>
        Pecewise,
    }

    public Transform[] nodes;
    public SplineCurveType splineCurveType = SplineCurveType.Pecewise;

    public float Length
    {
        get
        {
            float length = 0;
            // With null nodes or fewer than two, the loop never runs and Length is 0. Each call
            // walks every piece.
            for (int i = 0; nodes != null && i < nodes.Length - 1; i++)
            {
                length += Vector3.Distance(nodes[i].position, nodes[i + 1].position);
            }
            return length;
        }
    }

    /// <summary>
    /// The point that far along the curve, held at the ends.
    /// </summary>
    public Vector3 GetPosition(float distance)
    {
        int piece;
        float t;
        if (!FindPiece(distance, out piece, out t))
        {
            return nodes != null && nodes.Length > 0 ? nodes[0].position : transform.position;
        }
        return Vector3.Lerp(nodes[piece].position, nodes[piece + 1].position, t);
    }

    public Vector3 GetDirection(float distance)
    {
        int piece;
        float t;
        if (!FindPiece(distance, out piece, out t))
        {
            return transform.forward;
        }
        return (nodes[piece + 1].position - nodes[piece].position).normalized;
    }

    /// <summary>
    /// How far along the curve its point nearest to position lies.
    /// </summary>
    public float GetNearestDistance(Vector3 position)
    {
        float best = 0;
        float bestGap = float.MaxValue;
        float walked = 0;
        for (int i = 0; nodes != null && i < nodes.Length - 1; i++)
        {
            Vector3 a = nodes[i].position;
            Vector3 b = nodes[i + 1].position;
            float length = Vector3.Distance(a, b);
            float t = Mathf.Clamp01(DortanorMathUtil.PointToLine(a, b, position));
            float gap = Vector3.Distance(position, Vector3.Lerp(a, b, t));
            // Strict less-than keeps the earlier piece on a tie, such as a point equally near both
            // pieces at a corner.
            if (gap < bestGap)
            {
                bestGap = gap;
                best = walked + t * length;
            }
            walked += length;
        }
        return best;
    }

    private bool FindPiece(float distance, out int piece, out float t)
    {
        piece = 0;
        t = 0;
        if (nodes == null || nodes.Length < 2)
        {
            return false;
        }
        float walked = 0;
        for (int i = 0; i < nodes.Length - 1; i++)
        {
            float length = Vector3.Distance(nodes[i].position, nodes[i + 1].position);
            // With nodes at (0,0,0), (10,0,0) and (10,0,5), distance 12 passes the first piece
            // (length 10) and stops in the second with t = 0.4, giving (10,0,2). The last piece
            // also catches distances past the end, which the clamp holds at its end node. A
            // negative distance gives t = 0 on the first piece.
            if (distance <= walked + length || i == nodes.Length - 2)
            {
                piece = i;
                // A piece of zero length counts as fully walked.
                t = length > 0 ? Mathf.Clamp01((distance - walked) / length) : 1;
                return true;
            }
            walked += length;
        }
        return true;
    }
}
