using UnityEngine;
namespace ZendaRa {
	/// <summary>
	/// 为了方便使用，为transform添加扩展方法
	/// </summary>
	public static class TransformExtension {
		/// <summary>
		/// 删除所有子物体
		/// </summary>
		/// <param name="trans">Trans.</param>
		public static void DestroyChildren(this Transform trans) {
			foreach (Transform trs in trans) {
				// Destroy is deferred to the end of the frame, so children still count until then.
				Object.Destroy(trs.gameObject);
			}
		}
		
		/// <summary>
		/// 给transform添加子物体
		/// 注意：为了完成这个方法，给Transform添加了扩展，需要明确指定使用XJGame.TransformExtension后才能使用这个方法，否则不会显示出来
		/// </summary>
		/// <param name="trans">Trans.</param>
		/// <param name="prefab">Prefab.</param>
		/// <param name="name">如果需要改变名字的话.</param>
		public static Transform AddChildFromPrefab(this Transform trans, Transform prefab, string name = null) {
			Transform newTran = Object.Instantiate (prefab);
			// Passing false keeps the prefab's local layout under the new parent.
			newTran.SetParent (trans, false);
			// A null name keeps the default clone name.
			if (name != null) {
				newTran.gameObject.name = name;
			}
			
			return newTran;
		}
	}
}
