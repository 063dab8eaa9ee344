/*
 * Text case style choices, with None as the zero default.
 */
using UnityEngine;

public enum TextStyle
{
	None,
	Upper,
	Lower
}
