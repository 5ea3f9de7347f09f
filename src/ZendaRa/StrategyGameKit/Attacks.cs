/*
 * Chooses and runs a character's attacks. Init builds the attack list from the character's
 * '|'-separated ids, runs passive attacks at once and sets up a cooldown for each attack, and
 * Update counts the cooldowns down. A caller polls WantsAttack, which picks the nearest living
 * target, steers toward it until it is in range and selects a ready attack. Attack then launches
 * that attack, and FinishAttack restarts its cooldown and clears the selection. Each launch turns
 * the attack's segments into damage boxes, effects or projectiles through coroutines that wait a
 * delay before each segment.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace ZendaRa.StrategyGameKit {

	using UnityEngine;

	using StrategyGameKit;
	
	public class Attacks : Movement 
	{
		public const float MaxXGap = 1.0f;
		
		public const float MaxScreenBoundGap = 0.2f;
		
	
		public List<AttackData> attacks;
		
		protected int currentAttack;
		
		protected float[] cooldownTimers;
		
		protected float[] coolDownTimes;
		
		
		protected List<Character> targetTeamList;
		
		protected List<Character> ownTeamList;
		
		protected Character currentTarget;
		
		protected CharacterData characterData;
		
		
		/// <summary>
		/// Returns the live array, so readers see the countdown each frame, and writes to it change
		/// the cooldowns directly.
		/// </summary>
		public float[] CooldownTimers {
			get {
				return cooldownTimers;
			}
		}
		
		
		public float[] CoolDownTimes {
			get {
				return coolDownTimes;
			}
		}
		
		
		public override AnimationState AnimationState {
			get {
				// WantsAttack sets currentAttack, so the attack's animation shows from the moment
				// it is selected until FinishAttack resets currentAttack to -1.
				if (currentAttack != -1) {
					return attacks[currentAttack].animation;
				} else {
					return character.defaultAnimationState;
				}
			}
		}
		
		
		public virtual AttackData CurrentAttackData {
			get {
				if (currentAttack != -1) {
					return attacks[currentAttack];
				}
				
				return null;
			}
		}
		
		
		
		public override Movement Init(Character character) {
			base.Init(character);
			
			characterData = character.CharacterData;
			
			string[] attacks_config_array = characterData.attacks.Split('|');
			// Walks the ids backward, so "a|b|c" gives the list c, b, a. Unknown ids are skipped,
			// and passive attacks run now instead of being added to the list.
			for (int i = attacks_config_array.Length - 1; i >= 0; i--) {
				if (StrategyGameData.Instance.attackDataConfig.attackDataDictionary.ContainsKey(attacks_config_array[i])) {
					AttackData attackData = StrategyGameData.Instance.attackDataConfig.attackDataDictionary[attacks_config_array[i]];
					if (attackData.attackType == AttackType.PassiveAttack) {
						DoAttack(attackData);
					} else {
						attacks.Add(attackData);
					}
				}
			}
			
			
			cooldownTimers = new float[attacks.Count];
			coolDownTimes = new float[attacks.Count];
			for (int i = 0; i < coolDownTimes.Length; i++) {
				coolDownTimes[i] = attacks[i].coolDownTime;
				// Attacks marked startActive are ready at once. The others wait their full
				// cooldown first, for example 3 seconds when coolDownTime is 3.
				if (attacks[i].startActive) {
					cooldownTimers[i] = 0;
				} else {
					cooldownTimers[i] = coolDownTimes[i];
				}
			}
			
			currentAttack = -1;
			currentTarget = null;
			
			// Opponents target the player team; any other character type targets the opponent
			// team.
			if (character.CharacterType == CharacterType.Opponent) {
				targetTeamList = CharacterLoader.Instance.PlayerTeamList;
				ownTeamList = CharacterLoader.Instance.OpponentTeamList;
			} else {
				targetTeamList = CharacterLoader.Instance.OpponentTeamList;
				ownTeamList = CharacterLoader.Instance.PlayerTeamList;
			}
			
			return this;
		}
		
		
		void Update() {
			if (cooldownTimers != null) {
				for (int i = 0; i < cooldownTimers.Length; i++) {
					// A timer can end slightly below zero; an attack counts as ready at zero or
					// below.
					if (cooldownTimers[i] > 0) {
						cooldownTimers[i] -= Time.deltaTime;
					}
				}
			}
		}
		
		
		
		public virtual bool WantsAttack()
		{
			if(this.enabled == false || !character.Grounded)
			{
				return false;
			}
			
			if(currentAttack != -1)
			{
				return false;
			}
			
			FindCandidateTarget();
			
			// FindAttackPosition changes things even when it fails: it may switch the state to
			// GROUND and point the character toward the target.
			if(currentTarget == null || !FindAttackPosition())
			{
				return false;
			}

			// The first ready and active entry wins. Because Init reversed the list, that is the
			// ready attack listed last in the config.
			for(int i = 0; i < attacks.Count; i++)
			{
				if(cooldownTimers[i] <= 0f && attacks[i].isActive)
				{
					currentAttack = i;
					return true;
				}
			}
			
			return false;
		}


		public virtual void FindCandidateTarget() 
		{
			float nearestDistance = float.MaxValue;
			currentTarget = null;
			float dist;
			// Skips dead characters and those more than 1 unit away vertically, then keeps the
			// closest by 3D distance. On a tie the earlier entry stays, and an empty or fully
			// filtered list leaves currentTarget null.
			for (int i=0;i<targetTeamList.Count;i++) {
				Vector3 pos = targetTeamList[i].transform.position;
				if(targetTeamList[i].State == CharacterState.DEAD)
				{
					continue;
				}
				
				if(Mathf.Abs(base.transform.position.y - pos.y) > 1f) 
				{
					continue;
				}
				
				dist = Vector3.Distance(base.transform.position, pos);
				
				if(dist < nearestDistance) 
				{
					nearestDistance = dist;
					currentTarget = targetTeamList[i];
				}
			}
		}
		
		

		/// <summary>
		/// Requires currentTarget to be set.
		/// </summary>
		public virtual bool FindAttackPosition() {
			Vector3 currentTargetRightVector = currentTarget.RightSidesPosition;
			Vector3 myRightVector = character.RightSidesPosition;
			
			// 判断水平攻击范围  
			float xgap = Mathf.Abs(character.RightSidesPosition.x - currentTarget.RightSidesPosition.x);
			if(xgap > characterData.attackRange) {
				character.State = CharacterState.GROUND;
				
				if(myRightVector.x > currentTargetRightVector.x) {
					character.moveDirection.horizontalDirection = Direction.Left;
				} else {
					character.moveDirection.horizontalDirection = Direction.Right;
				}
				
				return false;
			}
			
			character.moveDirection.horizontalDirection = Direction.None;
			
			// When the order of the transforms and the order of the RightSidesPosition values
			// disagree, the character is moved 0.5 units away from the target. For example, a
			// character at x 2 facing a target at 3, with right-side x values of 3.4 and 3.2,
			// moves to 1.5.
			if(character.transform.position.x <  currentTarget.transform.position.x
			   && myRightVector.x > currentTargetRightVector.x) {
				character.transform.position += new Vector3(-0.5f, 0f, 0f);
			} else if(character.transform.position.x >  currentTarget.transform.position.x
			          && myRightVector.x < currentTargetRightVector.x) {
				character.transform.position += new Vector3(0.5f, 0f, 0f);
			}
			
			return true;
		}
		
		
		public virtual void Attack() {
			// Stops every coroutine this component started, so segments of an earlier attack that
			// are still waiting on a delay are dropped.
			StopAllCoroutines();
			
			DoAttack(attacks[currentAttack]);
		}
		
		
		public void FinishAttack()
		{
			// The guard handles a call made before Init has built the arrays, or a call with no
			// attack selected.
			if (cooldownTimers != null && currentAttack != -1)
			{
				cooldownTimers[currentAttack] = coolDownTimes[currentAttack];
			}
			
			currentAttack = -1;
			character.FinishedAttack();
		}
		
		
		protected virtual void DoAttack(AttackData attackData) {
			if (currentTarget != null) {
				Vector3 currentTargetRightVector = currentTarget.RightSidesPosition;
				Vector3 myRightVector = character.RightSidesPosition;
				// Turns the character when the target lies on the side opposite
				// LastFacedDirection, so boxes and projectiles spawn toward the target.
				if ((currentTargetRightVector.x > myRightVector.x && character.LastFacedDirection == -1)
				    || (currentTargetRightVector.x < myRightVector.x && character.LastFacedDirection == 1)) {
					character.SwitchDirection();
				}
			}
			
			switch (attackData.attackType) {
			case AttackType.NormalAttack:
				break;
			case AttackType.Skill:
				break;
			case AttackType.PassiveAttack:
				character.Attacks.FinishAttack();
				break;
			}
			
			string[] segmentsArray = attackData.segments.Split('|');
			switch (attackData.propType) {
			case PropType.DamageBox:
				// Boxes and their effects run as two coroutines with separate delays, so the
				// visuals can come before or after the hits.
				StartCoroutine(LauchDamageBox(segmentsArray));
				StartCoroutine(PlayDamageBoxParticle(segmentsArray));
				break;
				
			case PropType.Projectile:
				StartCoroutine(LauchProjectile(segmentsArray));
				break;
			}
		}
		
		
		
		protected virtual IEnumerator LauchDamageBox(string[] segmentArray) {
			for (int i = 0; i < segmentArray.Length; i++) {
				string damageBoxId = segmentArray[i];
				
				// The dictionary indexer throws for a missing id. Delays add up: segments with
				// delays of 0.2 and 0.3 fire at 0.2 s and 0.5 s.
				DamageBoxData damageBoxData = StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary[damageBoxId];
				
				if (damageBoxData.delayTime > 0)
				{
					yield return new WaitForSeconds(damageBoxData.delayTime);
				}

				if(damageBoxData.parentShift > 0) {
					character.PushCharacter(damageBoxData.parentShift, damageBoxData.parentShiftTime, character.LastFacedDirection);
				}
				
				// Spawns at the character's position at the moment the segment fires, after any
				// push, not where the attack began.
				DamageBox.CreateDamageBox(damageBoxData, character, character.RightSidesPosition, character.LastFacedDirection);
			}
		}
		
		
		protected virtual IEnumerator PlayDamageBoxParticle(string[] segmentArray) {
			for (int i = 0; i < segmentArray.Length; i++) {
				
				string damageBoxId = segmentArray[i];
				DamageBoxData damageBoxData = StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary[damageBoxId];
				
				if (damageBoxData.effectDelayTime > 0)
				{
					yield return new WaitForSeconds(damageBoxData.effectDelayTime);
				}
				
				ParticleManager.Instance.PlayEffect(damageBoxData.effectId,
				                                    character.RightSidesPosition,
				                                    character.transform,
				                                    character.LastFacedDirection);
			}
		}
		
		
		protected virtual IEnumerator LauchProjectile(string[] segmentArray) {
			for (int i = 0; i < segmentArray.Length; i++) {
				string projectileId = segmentArray[i];
				
				ProjectileData projectileData = StrategyGameData.Instance.attackDataConfig.projectileDataDictionary[projectileId];
				
				if (projectileData.delayTime > 0) {
					yield return new WaitForSeconds(projectileData.delayTime);
				}
				
				if (projectileData.parentShift > 0) {
					character.PushCharacter(projectileData.parentShift,
					                        projectileData.parentShiftTime,
					                        character.LastFacedDirection);
				}
				
				ParticleManager.Instance.PlayEffect(projectileData.launchEffectId,
				                                    character.RightSidesPosition,
				                                    character.transform,
				                                    character.LastFacedDirection);
				
				Projectile.CreateProjectile(projectileData, character, 
				                            character.RightSidesPosition,
				                            character.LastFacedDirection);
			}
		}

	}

}
