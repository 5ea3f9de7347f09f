using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// A ray fired from this object's position plus offset, pointing the way raycastType says
	/// (FOOT down, HEAD up, SIDE_LEFT left, SIDE_RIGHT right).
	/// </summary>
	public class BasicRaycast : MonoBehaviour
	{
		public MyRaycastType raycastType = MyRaycastType.FOOT;

		/// <summary>
		/// Start of the ray relative to this object.
		/// </summary>
		public Vector2 offset;

		/// <summary>
		/// Extra length added to the ray.
		/// </summary>
		public float lookAhead;

		public int layerMask;

		public float length = 1f;

		public virtual int LayerMask {
			get {
				return layerMask;
			}
			set {
				layerMask = value;
			}
		}

		public virtual float Length {
			get {
				return length;
			}
			set {
				length = value;
			}
		}

		public float LookAhead {
			get {
				return lookAhead;
			}
		}

		/// <summary>
		/// A disabled ray hits nothing.
		/// </summary>
		public bool Disabled {
			get {
				return !enabled;
			}
		}

		public Transform Transform {
			get {
				return transform;
			}
		}

		public Vector3 WorldPosition {
			get {
				return transform.position + new Vector3(offset.x, offset.y, 0f);
			}
		}

		public Vector3 GetDirection()
		{
			if (raycastType.Contains(MyRaycastType.FOOT)) {
				return new Vector3(0f, -1f, 0f);
			}
			if (raycastType.Contains(MyRaycastType.HEAD)) {
				return new Vector3(0f, 1f, 0f);
			}
			if (raycastType.Contains(MyRaycastType.SIDE_LEFT)) {
				return new Vector3(-1f, 0f, 0f);
			}
			if (raycastType.Contains(MyRaycastType.SIDE_RIGHT)) {
				return new Vector3(1f, 0f, 0f);
			}
			return Vector3.zero;
		}

		public virtual RaycastHit2D GetRaycastHit()
		{
			if (Disabled) {
				return new RaycastHit2D();
			}
			return Physics2D.Raycast(WorldPosition, Transform.rotation * GetDirection(), Length + LookAhead, LayerMask);
		}
	}
}
