/*
 * Serializable pairing of a gun object with two level effects.
 */
using UnityEngine;
using System;

[Serializable]
public class UIGunEffect
{
    public GameObject Gun;
    public GameObject eff_level_1;
    public GameObject eff_level_2;
}
