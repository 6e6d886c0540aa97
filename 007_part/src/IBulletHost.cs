/*
 * Contract with one method that returns a laser birth position as Vector3.
 */
using UnityEngine;

public interface IBulletHost
{
	Vector3 GetLaserBornPos();
}
