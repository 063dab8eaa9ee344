/*
 * Altar kinds; Growth aliases Life, sharing value zero with it.
 */
using UnityEngine;

public enum AltarType
{
	Life, Growth = Life,
	Fire,
	Water,
	Wind
}
