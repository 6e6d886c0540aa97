/*
 * Draws a red reference grid in the Scene view at the object's position whenever showGizmos is
 * set.
 */
using UnityEngine;

public class SquareGridding : MonoBehaviour {

    public int row;
    public int column;
    public float size;
    public bool showGizmos;

    void OnDrawGizmos()
    {
        if (showGizmos)
        {
            Gizmos.color = Color.red;

            float total_colum = column * size;
            float total_row = row * size;

            // Draws row + 1 lines parallel to z, centred on x and running from the object to
            // column * size along z. With row 2, column 3 and size 1, they sit at x = -1, 0 and 1.
            for (int i=0;i<row+1;i++)
            {
                Vector3 start = new Vector3((-total_row / 2) + (size * i), 0, 0) + transform.position;
                Vector3 end  = new Vector3((-total_row / 2) + (size * i), 0, total_colum) + transform.position;
                Gizmos.DrawLine(start, end);
            }

            // Draws column + 1 lines parallel to x, one at each cell step along z, spanning the
            // same centred width.
            for (int i = 0; i < column + 1; i++)
            {
                Vector3 start = new Vector3(-total_row / 2, 0, (size * i)) + transform.position;
                Vector3 end = new Vector3(total_row / 2, 0, (size * i)) + transform.position;
                Gizmos.DrawLine(start, end);
            }
        }


    }

}
