/*
 * Exposes a skeleton data asset and a skeleton through read-only getters.
 */
using Spine;

namespace Spine.Unity {
	public interface ISkeletonComponent {
		SkeletonDataAsset SkeletonDataAsset { get; }
		Skeleton Skeleton { get; }
	}
}
