/*
 * Draws an editor marker in the object's local space: a magenta 3×1×1 bar, with a small green cube
 * one unit ahead along local z.
 */
using UnityEngine;

public class ArrowEditorBehavior : MonoBehaviour
{
	void OnDrawGizmos()
	{
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = Color.magenta;
        Gizmos.DrawCube(Vector3.zero, new Vector3(3F, 1F, 1F));
        Gizmos.color = Color.green;
        Gizmos.DrawCube(new Vector3(0F, 0F, 1F), new Vector3(0.5F, 0.5F, 1F));
    }

    void OnDrawGizmosSelected()
    {
        OnDrawGizmos();
    }
}
