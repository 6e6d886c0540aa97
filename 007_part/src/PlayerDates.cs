/*
 * MonoBehaviour that holds one serialized PlayerDate on a GameObject.
 */
using UnityEngine;

public class PlayerDates : MonoBehaviour {
    public PlayerDate playerDate;

    public PlayerDates()
    {

    }
}
