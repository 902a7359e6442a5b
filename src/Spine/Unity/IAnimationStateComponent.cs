/*
 * Requires implementers to expose an AnimationState through a read-only property.
 */
using Spine;

namespace Spine.Unity {
	public interface IAnimationStateComponent {
		AnimationState AnimationState { get; }
	}
}
