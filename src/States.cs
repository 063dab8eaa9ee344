/*
 * Top-level game states; MainMenu is zero, the enum default.
 */
using UnityEngine;

public enum States
{
	MainMenu,
	Menu,
	Settings,
	Game,
	SecretEnd,
	DemoEnd,
	Map
}
