/*
 * Plain serializable holder for an attack's delay, count and step values.
 */
using UnityEngine;

[System.Serializable]
public class AttackConfig
{
    public float attackDelay;
    public int attackCount;
    public float attackStep;
}
