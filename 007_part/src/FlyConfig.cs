/*
 * Inspector values for a climb in height and time, then the time spent aloft.
 */
using UnityEngine;

public class FlyConfig : MonoBehaviour
{
    public float heightOffset = 10;      //上升的高度
    public float heightTime = 1;         //上升的时间
    public float airTime = 2;            //巡天时间
}
