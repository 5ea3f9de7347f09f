using System.Collections.Generic;

namespace ZendaRa {
	
	/// <summary>
	/// 为Dictionary<TKey, TValue>添加扩展方法
	/// 切记需要给自定义类添加using命名空间的语法，否则扩展方法添加失败
	/// </summary>
	public static class DictionaryExtension
	{
		/// <summary>
		/// 尝试添加键值对
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public static Dictionary<TKey, TValue> TryAdd<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
		{
			// An existing key keeps its value, and the new value is dropped without error.
			if (!dict.ContainsKey (key)) {
				dict.Add (key, value);
			}
			
			// The same dictionary is returned so calls can chain.
			return dict;
		}
		
		/// <summary>
		/// 添加或者取代
		/// </summary>
		/// <returns>The or replace.</returns>
		/// <param name="dict">Dict.</param>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public static Dictionary<TKey, TValue> AddOrReplace<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
		{
			// The indexer adds a new key or overwrites an existing one, and never throws on
			// duplicates.
			dict [key] = value;
			return dict;
		}
	}
}
