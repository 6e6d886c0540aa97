/*
 * Serializable Unity references for one drop row's icon and count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LevelDropItemUI
{
    public GameObject rlContent;
    public Image spLogo;
    public Text labNums;
}
