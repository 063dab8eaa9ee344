using UnityEngine;

/// <summary>
/// Values are numbered from zero in declaration order.
/// </summary>
public enum AltarType
{
	Life,
	Fire,
	Water,
	Wind
}
