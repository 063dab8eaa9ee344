/*
 * Cave quest choices, with None as the zero default value.
 */
using UnityEngine;

public enum CaveQuests
{
	None,
	HotQuest,
	ColdQuest
}
