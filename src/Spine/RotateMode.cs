/*
 * Spine rotate modes: Tangent is 0, Chain 1 and ChainScale 2.
 */
using Spine;
using UnityEngine;

namespace Spine {
	public enum RotateMode {
		Tangent, Chain, ChainScale
	}
}
