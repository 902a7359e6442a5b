using Spine;

namespace Spine.Unity {
	/// <summary>
	/// Lets callers reach a skeleton without depending on the concrete component type.
	/// </summary>
	public interface ISkeletonComponent {
		/// <summary>This Component's SkeletonDataAsset reference.</summary>
		SkeletonDataAsset SkeletonDataAsset { get; }

		/// <summary>This Component's skeleton instance.</summary>
		Skeleton Skeleton { get; }
	}
}
