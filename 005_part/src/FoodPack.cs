/*
 * Pairs one pet food definition with a quantity of it.
 */
using Data;
using UnityEngine;

public class FoodPack
{
    public PetFood mFood;
    public int mCount;
}
