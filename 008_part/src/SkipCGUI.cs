/*
 * SkipCG calls overCg on LTUIInterface.instance.mInf.
 */
using UnityEngine;

public class SkipCGUI : MonoBehaviour
{
    public void SkipCG()
    {
        LTUIInterface.instance.mInf.overCg();
    }
}
