/*
 * Unity component holding one public integer, activeDis, with no behavior of its own.
 */
using UnityEngine;

public class AbsorbCoins : MonoBehaviour
{
    public int activeDis;
}
