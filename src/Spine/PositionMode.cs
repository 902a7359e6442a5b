/*
 * Spine position modes (Fixed, Percent) and spacing modes (Length, Fixed, Percent).
 */
using UnityEngine;

namespace Spine {
	public enum PositionMode {
		Fixed, Percent
	}

	public enum SpacingMode {
		Length, Fixed, Percent
	}
}
