// Replacement for the CN Controls joystick asset's input manager: there is no on-screen joystick here,
// so an axis is what the engine's Input reads.
using UnityEngine;

namespace CnControls
{
	public static class CnInputManager
	{
		public static float GetAxis(string axisName)
		{
			return Input.GetAxis(axisName);
		}
	}
}
