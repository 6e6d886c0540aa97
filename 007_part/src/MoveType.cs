/*
 * Serializable Line/Curve choice; WalkerControl draws a curve preview only for Curve.
 */
using System;

[Serializable]
public enum MoveType
{
	Line,
	Curve,
}
