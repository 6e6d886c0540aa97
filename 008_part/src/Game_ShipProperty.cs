/*
 * Builds a ship's effective stats from its config. The hit probability bonus comes from
 * AdditionManager. The maximum weight is the sum of two addition entries looked up for the ship's
 * current level.
 */
using UnityEngine;

public class Game_ShipProperty
{
    public float weight;//最大重量负荷
    public float hitProbality;//命中概率加成值
    public void init(ShipConfig sc)
    {
        hitProbality = AdditionManager.instance.CalcHitPropbality();
        // The item level minus one is the index. Property 0 gives the open-level addition and
        // property 1 gives the weight addition.
        AdditionItem openLevelAdditionItem = AdditionManager.instance.GetAddition(sc.getPropertyInfoByLevel(sc.Iitem.Level - 1, 0));
        AdditionItem weightAdditionItem = AdditionManager.instance.GetAddition(sc.getPropertyInfoByLevel(sc.Iitem.Level - 1, 1));
        // For example, a weight addition of 30 and an open-level addition of 10 give a weight of
        // 40.
        weight = weightAdditionItem.weightValue + openLevelAdditionItem.weightValue;
    }
}
