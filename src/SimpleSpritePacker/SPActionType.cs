/*
 * Serializable sprite action kinds: adding or removing a sprite.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SimpleSpritePacker
{
	[Serializable]
	public enum SPActionType
	{
		Sprite_Add,
		Sprite_Remove
	}
}
