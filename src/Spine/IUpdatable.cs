/*
 * Declares one parameterless Update method, which IConstraint extends.
 */
using UnityEngine;

namespace Spine {
	public interface IUpdatable {
		void Update();
	}
}
