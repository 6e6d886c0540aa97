/*
 * Serializable pair of Text fields for an alert's first line.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class AlertPanel_FirstLine
{
    public Text NeedStarNum;
    public Text RewardItemName;
}
