/*
 * Holds an array of Bezier curves behind Instance, which searches for
 * "Managers/BezierCurveManager" if Awake has not yet run. SetBezierUtil returns false for a bad
 * id, and otherwise calls TransformBezierUtil(util) on a clone of that curve.
 */
using UnityEngine;



public class BezierCurveManager : MonoBehaviour
{
    private static BezierCurveManager instance;
    public static BezierCurveManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("Managers/BezierCurveManager").GetComponent<BezierCurveManager>();
            }
            return instance;
        }
    }

    public BezierUtil[] bezier;

    void Awake()
    {
        instance = this;
    }

    public bool SetBezierUtil(int curveId, ref BezierUtil util)
    {
        if (bezier == null || curveId < 0 || curveId >= bezier.Length)
            return false;

        bezier[curveId].Clone().TransformBezierUtil(util);
        return true;
    }


}
