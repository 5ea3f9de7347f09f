using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// A raycast with a fixed minimum length that is bound to a mob.
	/// </summary>
	public class NoAllocationSmartcast : NoAllocationRaycast, IRaycastColliderWithIMob{
		protected const float minFeetLength = 0.33f;
		protected IMob character;

		public IMob Mob{
			get{ return character; }
			set{ character = value; }
		}

		/// <summary>
		/// Always reads as minFeetLength. A set value goes to length but is not returned here.
		/// </summary>
		public override float Length {
			get{ return minFeetLength; }
			set{ length = value; }
		}

		/// <summary>
		/// Performs a raycast.
		/// </summary>
		/// <returns>The raycast.</returns>
		public override RaycastHit2D GetRaycastHit()
		{
			// No physics query runs while disabled.
			if (Disabled) {
				return EmptyRaycastHit;
			}
						
			Vector3 worldPos = WorldPosition;
			// Rotated by the transform so the ray turns with the object.
			Vector3 direction = Transform.rotation * GetDirection();

			// Cast distance is 0.33 plus LookAhead.
			float distance = Length + LookAhead;
			return Physics2D.Raycast(worldPos, direction, distance, LayerMask);
		}
	}
}
