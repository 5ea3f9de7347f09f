/*
 * Receives hits for a character. Damage reads the attacker and the damage-box record from the
 * DamageInfo, pushes the target, plays a hit effect and subtracts damage. It then moves the target
 * into a dead, blasted-up or damaged state. The target is found in the parents at Start unless a
 * subclass has already set it, and the blood panel is found in the parents at Awake.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public class CharacterHurtBox : MonoBehaviour, IHurtable
	{
		protected Character character;
		private BloodPanel bloodPanel;

		public virtual Character Character
		{
			get
			{
				return character;
			}
		}
		
		void Awake(){
			bloodPanel = GetComponentInParent< BloodPanel> ();
		}

		void Start()
		{
			if (character == null)
			{
				character = gameObject.GetComponentInParent<Character>();
			}
			
			if (character == null)
			{
				Debug.LogError("Unable to find Enemy for EnemyHurtBox");
			}
		}
		
		public virtual void Damage(DamageInfo info)
		{
			var damageBoxCharacter = info.DamageBox.Character;
			var damageBoxData = info.DamageBox.DamageBoxData;

			Vector3 boxPosition = info.DamageBox.transform.position;
			Vector3 characterPosition = this.character.transform.position;
			// The target is pushed away from the box: a box to its right gives -1, otherwise 1.
			int horizontalDirection = boxPosition.x > characterPosition.x ? -1 : 1;

			if (damageBoxData.targetShift > 0) {
				this.character.PushCharacter (damageBoxData.targetShift, damageBoxData.targetShiftTime, horizontalDirection);
			}
			ParticleManager.Instance.PlayEffect (damageBoxData.targetEffectId, boxPosition, this.character.transform, -horizontalDirection);
			// Raw damage is attack times rate minus defence, for example 50 * 1.2 - 10 = 50. A
			// result below zero adds blood instead, capped at MaxBlood by the clamp below.
			float damageValue = damageBoxCharacter.AttackValue * damageBoxData.damageRate - this.character.DefenceValue;
			// crit is a probability from 0 to 1. A hit doubles the damage and flags the blood
			// panel as critical while the blood change and statistics are applied.
			if (damageBoxCharacter.CharacterData.crit > 0 && Random.Range (0f, 1f) < damageBoxCharacter.CharacterData.crit) {
				damageValue *= 2;
				bloodPanel.critical = true;
			} else {
				bloodPanel.critical = false;
			}
			this.character.Blood = Mathf.Clamp (this.character.Blood - damageValue, 0f, this.character.MaxBlood);
			FightSceneManager.Instance.StatisticsData (damageBoxCharacter.CharacterId, damageValue, statisType.damage);
			FightSceneManager.Instance.StatisticsData (this.character.CharacterId, damageValue, statisType.take_damage);
			bloodPanel.critical = false;
			if (this.character.Blood <= 0) {
				this.character.State = CharacterState.DEAD;
			} else {
				// Blast-up is checked before hold. It cancels the current attack and animation
				// coroutines, and sets speed as shift over time, for example 3 over 0.5 gives 6.
				if (damageBoxData.canBlastUp && this.character.BlastUpMovement != null)
				{
					this.character.Attacks.FinishAttack ();
					this.character.AnimationBridge.StopAllCoroutines ();
					this.character.State = CharacterState.BEATUP;
					this.character.BlastUpMovement.GainingControl();
					this.character.BlastUpMovement.speed = damageBoxData.targetShift / damageBoxData.targetShiftTime;
					this.character.BlastUpMovement.blastHeight = damageBoxData.blastUpHeigh;
					this.character.BlastUpMovement.direction = horizontalDirection == 1 ? Direction.FRONTDOWN : Direction.BACKDOWN;
				}
				else if (damageBoxData.targetHoldDuration > 0 && this.character.DamageMovement != null)
				{
					// A hold interrupts only when the target has no current attack or is in an
					// attack of type NONE; any other attack keeps running.
					if (this.character.Attacks.CurrentAttackData == null || this.character.Attacks.CurrentAttackData.attackType == AttackType.NONE) {
						if (this.character.Attacks.CurrentAttackData != null) {
							this.character.Attacks.FinishAttack ();
							this.character.AnimationBridge.StopAllCoroutines ();
						}
						this.character.State = CharacterState.DAMAGED;
						this.character.DamageMovement.holdTime = damageBoxData.targetHoldDuration;
					}
				}
			}
		}
	}
}
