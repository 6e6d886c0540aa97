/*
 * Serializable data record holding an integer id and a chances text field.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;[System.Serializable]public class BigWheelChanceConfig{public int id;
public string chances="";}
