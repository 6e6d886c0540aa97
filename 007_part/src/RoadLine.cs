/*
 * Holds the ordered path points of a scene. In the editor it draws an icon at each point and a
 * yellow line from each point to the one before it.
 */
using UnityEngine;




public class RoadLine  : MonoBehaviour
{
	[HideInInspector]
	public GameObject allPoints;
	public ScenePoints ScenesPoint;
	[HideInInspector]
	public Collider[] boxCollider;


    #region editor data
    private Mesh mesh;
    private Vector3[] vertices;
    private int id;
    //The meshdata
    [HideInInspector]
    public Color[] colors;
    [HideInInspector]
    public Vector2[] uv;
    [HideInInspector]
    public Vector3[] nor;
    #endregion
    private string nameID = "";


    void OnDrawGizmos()
    {
        if (ScenesPoint != null && ScenesPoint.Points != null)
        {
            for (int i = 0; i < ScenesPoint.Points.Length; i++)
                if (ScenesPoint.Points[i])
                {
                    Gizmos.DrawIcon(ScenesPoint.Points[i].position, "TargetPosition.png");
                    if (i > 0)
                    {
                        Gizmos.color = Color.yellow;
                        Gizmos.DrawLine(ScenesPoint.Points[i].position, ScenesPoint.Points[i - 1].position);
                    }
                }
        }
    }

    /// <summary>
    /// 保证子物体按一定的顺序排序
    /// </summary>
    private void GetChilds()
    {
        if (ScenesPoint == null)
            ScenesPoint = new ScenePoints();
        // The result includes allPoints itself at index 0, so the arrays are one shorter and the
        // loops start at 1.
        Transform[] pss = allPoints.GetComponentsInChildren<Transform>();

        string[] names = new string[pss.Length - 1];
        int[] ids = new int[pss.Length - 1];

        // Each point's slot is the number of points with a smaller numeric suffix. For example,
        // ScenePoint__3, __1 and __2 get 2, 0 and 1, so Points becomes 1, 2, 3.
        for (int i = 1; i < pss.Length; i++)
        {
            string s = pss[i].name;
            int num = 0;
            for (int j = 1; j < pss.Length; j++)
            {

                if (CompareString(s, pss[j].name) > 0)
                {
                    num++;
                }
            }
            ids[i - 1] = num;
            ZPStudio.Logger.Info("id:" + num);
        }

        Transform[] ts = new Transform[pss.Length - 1];

        for (int i = 1; i < pss.Length; i++)
            ts[ids[i - 1]] = pss[i];
        ScenesPoint.Points = ts;
    }

    /// <summary>
    /// Compares the numbers after the ScenePoint__ prefix. It returns 1 only when A's number is
    /// larger, and -1 otherwise, including when the two numbers are equal.
    /// </summary>
    private int CompareString(string strA, string strB)
    {
        if (int.Parse(strA.Substring("ScenePoint__".Length)) > int.Parse(strB.Substring("ScenePoint__".Length)))
            return 1;
        return -1;
    }
}
