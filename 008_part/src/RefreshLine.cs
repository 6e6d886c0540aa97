/*
 * Serializable pair of a line's GameObject and the Text showing its refresh count.
 */
using UnityEngine.UI;
using UnityEngine;
using System;


[Serializable]
public class RefreshLine
{
    public GameObject RefreshLineObj;
    public Text refreshNum;
}
