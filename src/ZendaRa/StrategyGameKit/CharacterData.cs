/*
 * Per-character stats record that also acts as a handle on a database row. The blood, attack and
 * defence property setters write each change to the character table through dbAccess, while the
 * Set methods change only the in-memory value. Instances are filled by Clone from a template and
 * then given their own id and dbAccess. Every persisting setter and RemoveFromDatabase need that
 * dbAccess to be non-null.
 */
using System;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	[Serializable]
	public class CharacterData
	{
		public string id;
		public string modelId;
		public string attacks;
		[SerializeField]
		private float maxBlood;
		public float bloodStars;
		[SerializeField]
		private float attackValue;
		public float attackStars;
		[SerializeField]
		private float defenceValue = 1;
		public string resourcePath;
		public float attackRange;
		public string icon;
		public int gold;
		public float speed;
		public string name;
		public string destription;
		public string specialDescription;
		public int quality;
		public float crit;
		public ParticleType deathEffeckId;

		public DbAccess dbAccess;

		public void RemoveFromDatabase()
		{
			dbAccess.Delete ("character", new string[]{ "id" }, new string[]{ id });
		}

		/// <summary>
		/// Setting this writes the new value as text to the blood column of the row whose id
		/// matches. Use SetMaxBlood to change only memory, for example on template data that has no
		/// dbAccess.
		/// </summary>
		public float MaxBlood {
			get {
				return maxBlood;
			}
			set {
				maxBlood = value;
				dbAccess.UpdateInto ("character",
					new string[] {"blood"}, 
					new string[] {maxBlood + string.Empty}, " id=" + id);
			}
		}

		public void SetMaxBlood(float blood){
			maxBlood = blood;
		}

		public float AttackValue {
			get {
				return attackValue;
			}
			set {
				attackValue = value;
				dbAccess.UpdateInto ("character",
					new string[] {"attack_value"}, 
					new string[] {attackValue + string.Empty}, " id=" + id);
			}
		}

		public void SetAttackValue(float value){
			attackValue = value;
		}

		public float DefenceValue {
			get {
				return defenceValue;
			}
			set {
				defenceValue = value;
				dbAccess.UpdateInto ("character",
					new string[] {"defence_value"}, 
					new string[] {defenceValue + string.Empty}, " id=" + id);
			}
		}

		public void SetDefenceValue(float value)
		{
			defenceValue = value;
		}

		/// <summary>
		/// Copies every stat and text field from a template but not dbAccess, so the copy has no
		/// database link until one is assigned.
		/// </summary>
		public void Clone(CharacterData source){
			id = source.id;
			modelId = source.modelId;
			attacks = source.attacks;
			maxBlood = source.maxBlood;
			bloodStars = source.bloodStars;
			attackValue = source.attackValue;
			attackStars = source.attackStars;
			defenceValue = source.defenceValue;
			resourcePath = source.resourcePath;
			attackRange = source.attackRange;
			icon = source.icon;
			gold = source.gold;
			speed = source.speed;
			crit = source.crit;
			name = source.name;
			specialDescription = source.specialDescription;
			destription = source.destription;
			quality = source.quality;
			deathEffeckId = source.deathEffeckId;
		}
	}
}
