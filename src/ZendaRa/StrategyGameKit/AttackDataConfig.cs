/*
 * Holds serialized lists of attack, projectile, damage-box and buff records. After Init it also
 * holds matching dictionaries keyed by each record's id. A second class holds two prefab paths for
 * collider boxes.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

namespace ZendaRa.StrategyGameKit
{
	[Serializable]
	public class AttackDataConfig {
		public List<AttackData> attackDataList;
		public Dictionary<string, AttackData> attackDataDictionary;
		public List<ProjectileData> projectileDataList;
		public Dictionary<string, ProjectileData> projectileDataDictionary;
		public List<DamageBoxData> damageBoxDataList;
		public Dictionary<string, DamageBoxData> damageBoxDataDictionary;
		public List<BuffData> buffDataList;
		public Dictionary<string, BuffData> buffDataDictionary;

		/// <summary>
		/// Builds each dictionary from its list, so it must run before any lookup. ToDictionary
		/// throws if a list is null or if two records in one list share an id.
		/// </summary>
		public void Init(){
			attackDataDictionary = attackDataList.ToDictionary (ad => ad.id, ad=>ad);
			projectileDataDictionary = projectileDataList.ToDictionary (pd => pd.id, pd=>pd);
			damageBoxDataDictionary = damageBoxDataList.ToDictionary (dd => dd.id, dd=>dd);
			buffDataDictionary = buffDataList.ToDictionary (bd => bd.id, bd=>bd);
		}
	}

	[Serializable]
	public class ColliderBoxConfig {
		public string squreBoxPrefabPath; 
		public string circleBoxPrefabPath; 
	}
}
