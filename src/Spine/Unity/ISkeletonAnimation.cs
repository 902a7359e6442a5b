using Spine;

namespace Spine.Unity {
	/// <summary>
	/// Handlers receive the updating component, so one handler can serve several skeletons.
	/// </summary>
	public delegate void UpdateBonesDelegate (ISkeletonAnimation animated);

	/// <summary>A Unity Component that animates a Skeleton with an AnimationState.</summary>
	public interface ISkeletonAnimation {
		/// <summary>
		/// In the Spine runtime, UpdateLocal fires before world transforms are computed,
		/// UpdateWorld after them, and UpdateComplete once both are done.
		/// </summary>
		event UpdateBonesDelegate UpdateLocal;
		event UpdateBonesDelegate UpdateWorld;
		event UpdateBonesDelegate UpdateComplete;

		/// <summary>This function is called after the ISkeletonAnimation executes its animations and applies them 
		/// to its Skeleton. This allows you to alter bones after Spine has applied the pose but before the Skeleton is 
		/// rendered. This can be used to apply ragdoll physics onto skeletons or otherwise alter standard playback (such
		/// as transform locking the skeleton to the game object's transform). You can call Skeleton.UpdateWorldTransform
		/// to calculate skeleton.Bones transform values after you've altered them.</summary>
		void LateUpdate();

		Skeleton Skeleton { get; }
	}
}
