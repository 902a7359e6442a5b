using UnityEngine;

namespace Spine {
	public interface IConstraint: IUpdatable {
		/// <summary>
		/// In the Spine runtime, constraints with a lower Order update earlier.
		/// </summary>
		int Order { get; }
	}
}
