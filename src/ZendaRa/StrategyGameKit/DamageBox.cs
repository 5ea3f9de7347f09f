/*
 * A pooled hit area spawned by attacks. CreateDamageBox places it relative to the caster. Init
 * then picks the layers to test from the caster's side and the target type, plays a tone and
 * schedules the box's return to the pool after its duration. Every frame, Update tests the box or
 * circle against those layers, filters out repeats among the hurt boxes found, and damages them.
 * It damages all of them, except for NearestOpponent, where it damages one and sends the box back
 * to the pool at once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZendaRa.StrategyGameKit {

	public class DamageBox : PoolObject {
		
		private const int MAX_HIT = 10;
		
		protected float duration;
		
		/// <summary>
		/// Instance ids of hurt boxes already hit, so each one takes damage at most once while the
		/// box is alive. The set is created once and cleared each time the box returns to the pool.
		/// </summary>
		protected HashSet<int> targetHashSet;
		
		protected DamageBoxData damageBoxData;
		
		protected Character character;

		protected RaycastHit2D[] raycastHit2DArray;

		protected CharacterHurtBox[] targetCharacterHurBoxArray;

		protected int layerMask;

		/// <summary>
		/// When set, only this hurt box can be hit. CreateDamageBox assigns it on every spawn, so a
		/// reused box does not keep an old target.
		/// </summary>
		protected CharacterHurtBox target;

		public DamageBoxData DamageBoxData {
			get {
				return damageBoxData;
			}
		}

		public Character Character {
			get {
				return character;
			}
		}

		public virtual void Init(DamageBoxData damageBoxData, Character parent) {
			raycastHit2DArray = new RaycastHit2D[MAX_HIT];
			targetCharacterHurBoxArray = new CharacterHurtBox[MAX_HIT];

			character = parent;
			this.damageBoxData = damageBoxData;

			duration = damageBoxData.duration;

			
			if (targetHashSet == null) {
				targetHashSet = new HashSet<int>();
			}
			
			// Opponent targets map to the other side's layer, Myself and Teammate map to the
			// caster's own layer, and All maps to both.
			if (character.CharacterType == CharacterType.Player) {
				switch (damageBoxData.targetType) {
				case TargetType.Opponent:
				case TargetType.NearestOpponent:
					layerMask = (1 << LayerMask.NameToLayer("Opponent"));
					break;
				case TargetType.Myself:
				case TargetType.Teammate:
					layerMask = (1 << LayerMask.NameToLayer("Player"));
					break;
				case TargetType.All:
					layerMask = (1 << LayerMask.NameToLayer("Player"))
					| (1 << LayerMask.NameToLayer("Opponent"));
					break;
				}
			} else if (character.CharacterType == CharacterType.Opponent) {
				switch (damageBoxData.targetType) {
				case TargetType.Opponent:
				case TargetType.NearestOpponent:
					layerMask = (1 << LayerMask.NameToLayer("Player"));
					break;
				case TargetType.Myself:
				case TargetType.Teammate:
					layerMask = (1 << LayerMask.NameToLayer("Opponent"));
					break;
				case TargetType.All:
					layerMask = (1 << LayerMask.NameToLayer("Player"))
					| (1 << LayerMask.NameToLayer("Opponent"));
					break;
				}
			}
			
			AudioManager.Instance.PlayTone (damageBoxData.toneId);

			StartCoroutine (Remove ());
		}
		
		
		IEnumerator Remove() {
			yield return new WaitForSeconds(duration);

			ResourceManager.Instance.ReturnObjectToPool(gameObject);


			targetHashSet.Clear();
		}
		
		
		void Update() {	
			int hitCount = 0;
			switch (damageBoxData.boxType) {
			case BoxType.Square:
				// With zero direction and zero distance, the cast is just an overlap test at the
				// box position. At most MAX_HIT results are written, and the circle's radius is
				// half of boxSize.x.
				hitCount = Physics2D.BoxCastNonAlloc(new Vector2(transform.position.x , transform.position.y), 
				                              damageBoxData.boxSize, 0, Vector2.zero, raycastHit2DArray, 0, layerMask);
				break;
			case BoxType.Circle:
				hitCount = Physics2D.CircleCastNonAlloc(new Vector2(transform.position.x , transform.position.y), 
				                                 damageBoxData.boxSize.x / 2, Vector2.zero, raycastHit2DArray, 0, layerMask);
				break;
			
			}
			
			if (hitCount <= 0) {
				return;
			}
			
			int targetID = 0;
			int charHurtBoxCount = 0;
			for (int i = 0; i < hitCount; i++) {
				
				CharacterHurtBox targetCharacterHurBox = 
					raycastHit2DArray[i].collider.gameObject.GetComponent<CharacterHurtBox>();
				
				// Myself drops hurt boxes that belong to anyone but the caster.
				if (damageBoxData.targetType == TargetType.Myself && targetCharacterHurBox != null
				    && targetCharacterHurBox.Character != character) {
					continue;
				}
				
				// A projectile's box for a target it reached hits that target alone.
				if (target != null && targetCharacterHurBox != target) {
					continue;
				}
				
				// A collider without a hurt box takes no hit.
				if (targetCharacterHurBox == null) {
					continue;
				}
				
				//避免重复打击
				targetID = targetCharacterHurBox.GetInstanceID();
				if (targetHashSet.Contains(targetID)) {
					continue;
				}
				
				targetHashSet.Add(targetID);
				
				targetCharacterHurBoxArray[charHurtBoxCount++] = targetCharacterHurBox;
			}
			
			if (charHurtBoxCount <= 0) {
				return;
			}
			
			DamageInfo damageInfo = new DamageInfo(this);

			if (damageBoxData.targetType == TargetType.NearestOpponent) {
				
				// Keeps the targets whose x gap to the caster is within 0.03 of the smallest gap,
				// then hits the one with the highest SortingOrder. Gaps of 1.00, 1.02 and 1.50
				// keep the first two; when orders are equal, the first one wins.
				float nearestGap = float.MaxValue;
				float currentX = character.transform.position.x;
				int j = 0;
				float errorXValue = 0.03f;
				int frontIndex = -1;
				for (int i = 0; i < charHurtBoxCount; i++) {
					float gap = Mathf.Abs(currentX - targetCharacterHurBoxArray[i].transform.position.x);
					if (nearestGap > gap) {
						nearestGap = gap;
					}
				}
				
				for (int i = 0; i < charHurtBoxCount; i++) {
					float gap = Mathf.Abs(currentX - targetCharacterHurBoxArray[i].transform.position.x);
					
					if (Mathf.Abs(gap - nearestGap) < errorXValue) {
						// Packs the kept entries into the front of the array. Since j never passes
						// i, no entry is overwritten before it is read.
						targetCharacterHurBoxArray[j++] = targetCharacterHurBoxArray[i];
					}
				}

				int maxSortOrder = int.MinValue;
				for(int i = 0; i < j; i++) {
					int order = targetCharacterHurBoxArray[i].Character.SortingOrder;
					if(maxSortOrder < order) {
						maxSortOrder = order;
						frontIndex = i;
					} 
				}
				
				if (frontIndex != -1) {
					targetCharacterHurBoxArray[frontIndex].Damage(damageInfo);
					
					//返回池
					ResourceManager.Instance.ReturnObjectToPool(gameObject);
					
					// Cleared here too, because the box leaves play after this single hit.
					targetHashSet.Clear();
					
					DealWithBuffIfExist(targetCharacterHurBoxArray[frontIndex].Character);
				}
				
			} else {
				for (int i = 0; i < charHurtBoxCount; i++) {
					targetCharacterHurBoxArray[i].Damage(damageInfo);
					
					DealWithBuffIfExist(targetCharacterHurBoxArray[i].Character);
				}
			}
		}
		
	
		/// <summary>
		/// Here the character parameter is the target that was hit, and it hides the field that
		/// holds the caster.
		/// </summary>
		protected void DealWithBuffIfExist(Character character) {
			Buff buff = null;
			
			string buffId = damageBoxData.buffId;
			Dictionary<string, BuffData> buffDataDictionary =
				StrategyGameData.Instance.attackDataConfig.buffDataDictionary;
			if (buffDataDictionary.ContainsKey(buffId)) {
				BuffData buffData = buffDataDictionary[buffId];
				
				// Only Cure buffs are applied; an unknown buffId or any other buff type does
				// nothing.
				switch (buffData.buffType) {
				case BuffType.Cure:
					buff = character.gameObject.AddComponent<BuffCure>();
					buff.Init(buffData, character);

					// The effect's direction is 1 when the box is to the right of the healed
					// character, and -1 otherwise.
					int direction = this.transform.position.x > character.transform.position.x ? 1 : -1;
					ParticleManager.Instance.PlayEffect(buffData.effectId, 
					                                    character.transform.position, 
					                                    character.transform, direction);
					break;
				default:
					break;
				}
			} 
		}


		public static void CreateDamageBox(DamageBoxData damageBoxData, Character character, 
		                                   Vector3 basePosition, int direction, CharacterHurtBox target = null) {
			GameObject go = ResourceManager.Instance.GetObjectFromPool("damage_box", true, 5, typeof(DamageBox), true);
			if (go != null) {
				// The x offset is mirrored by direction: a base of (2,0,0), an offset of
				// (1.5,0.3,0) and a direction of -1 give (0.5,0.3,0).
				go.transform.position = basePosition + new Vector3(direction * damageBoxData.offset.x,
				                                                   damageBoxData.offset.y,
				                                                   damageBoxData.offset.z);
				go.GetComponent<DamageBox>().target = target;
				go.GetComponent<DamageBox>().Init(damageBoxData, character);     
			}
		}
	}
}
