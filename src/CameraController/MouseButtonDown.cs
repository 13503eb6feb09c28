/*
 * Lists three mouse buttons, left, right and middle, as enum values.
 */
using UnityEngine;

namespace CameraController
{
	enum MouseButtonDown
	{
		MBD_LEFT,
		MBD_RIGHT,
		MBD_MIDDLE
	}
}
