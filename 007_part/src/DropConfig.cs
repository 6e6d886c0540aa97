/*
 * Serializable drop entry that pairs a FlyToHero kind and id with a rate, which defaults to 0.
 */
using UnityEngine;
using System;

[Serializable]
public class DropConfig {
    public FlyToHero.Kind kind;
    public int id;
    public int rate = 0;
}
