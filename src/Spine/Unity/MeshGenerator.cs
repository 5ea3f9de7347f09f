/*
 * Declares a struct that carries vertex, UV and color arrays with a vertex count, plus two
 * callback delegate types.
 */
using UnityEngine;

namespace Spine.Unity {
	public struct MeshGeneratorBuffers {
		public int vertexCount;

		public Vector3[] vertexBuffer;
		public Vector2[] uvBuffer;
		public Color32[] colorBuffer;

		public MeshGenerator meshGenerator;
	}

	public delegate void MeshGeneratorDelegate (MeshGeneratorBuffers buffers);
	public delegate void UpdateBonesDelegate (ISkeletonAnimation animated);
}
