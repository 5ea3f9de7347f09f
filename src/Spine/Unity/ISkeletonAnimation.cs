using Spine;

namespace Spine.Unity {
	/// <summary>Interface for Unity components that animate a Spine skeleton. Provides access to the underlying skeleton.</summary>
	public interface ISkeletonAnimation {
		/// <summary>
		/// Three bone-update hooks, and each handler receives an ISkeletonAnimation argument.
		/// </summary>
		event UpdateBonesDelegate UpdateLocal;
		event UpdateBonesDelegate UpdateWorld;
		event UpdateBonesDelegate UpdateComplete;

		void LateUpdate ();
		Skeleton Skeleton { get; }
	}
}
