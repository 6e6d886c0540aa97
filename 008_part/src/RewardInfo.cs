/*
 * Serializable UI references for one reward entry: its object, name, count label and effects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


[Serializable]
public class RewardInfo
{
    public GameObject RewardItem;
    public Text RewardName;
    public Text NumLabel;
    public GameObject Effects;
}
