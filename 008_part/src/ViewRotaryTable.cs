/*
 * Serializable groups of UI references: Wheel holds three Images, and WheelDeng holds one
 * GameObject and one Image.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Wheel
{
    public Image starsprite;
    public Image signsprite;
    public Image numsprite;
}

[Serializable]
public class WheelDeng
{
    public GameObject BigWheelDengObj;
    public Image dengSprite;
}
