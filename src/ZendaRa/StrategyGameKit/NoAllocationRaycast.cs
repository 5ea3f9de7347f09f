using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// This is an implementation of BasicRaycast that does not do any additional garbage collection and provides 
	/// helpful properties for cleaner and easier raycast integration.
	/// </summary>
	public class NoAllocationRaycast : BasicRaycast
	{
		/// <summary>
		/// This value is set in order to provide an empty raycast to be used when the raycast is disabled. This
		/// stops the raycast from doing any additional garbage collection when empty.
		/// </summary>
		public static RaycastHit2D EmptyRaycastHit = new RaycastHit2D ();

		/// <summary>
		/// The layer mask for the raycasts.
		/// </summary>
		public override int LayerMask {
			// Reads and writes the base layerMask field directly.
			get {
				return layerMask;
			}
			set {
				layerMask = value;
			}
		}
	}
	
}
