/*
 * Serializable inspector data grouping a gun, its point transform and effect objects.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerGunConfig
{
    public GameObject Gun;
    public Transform Point;
    public GameObject effect;
    public GameObject eff_level_1;
    public GameObject eff_level_2;
}
