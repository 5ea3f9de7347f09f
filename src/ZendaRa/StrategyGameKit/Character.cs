using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa.StrategyGameKit {

	/// <summary>
	/// A fighter on the field. Its State picks what it does each frame: GROUND walks to the
	/// nearest target and attacks it, AIR, BEATUP and DAMAGED hand over to their movements,
	/// STANDSTILL waits and DEAD is handled once (death effect, CHARACTER_DEAD).
	/// Child 1 of the prefab holds the body art, which faces right.
	/// </summary>
	public class Character : MonoBehaviour, IMob, IStrategy {

		public AnimationState defaultAnimationState = AnimationState.IDLE;

		public MoveDirection moveDirection = new MoveDirection();

		/// <summary>
		/// Downward acceleration, so it is negative.
		/// </summary>
		[SerializeField]
		float gravity = -20f;

		/// <summary>
		/// The body point attacks start from, relative to the feet. x is mirrored by the facing.
		/// </summary>
		[SerializeField]
		Vector2 sidesOffset = new Vector2(0f, 0.5f);

		CharacterState state = CharacterState.STANDSTILL;
		bool deathHandled;
		float fightStartTime;
		float blood;
		Vector2 velocity;
		Vector2 previousVelocity;
		int facingDirection;
		int lastFacedDirection = 1;
		AnimationState animationState;

		Transform body;
		NoAllocationSmartcast feet;
		BloodPanel bloodPanel;
		AirMovement airMovement;

		public event EventHandler<AnimationEventArgs> ChangeAnimationState;

		#region IStrategy
		public string CharacterId { get; set; }
		public float MaxBlood { get; set; }
		public CharacterType CharacterType { get; set; }
		public float DefenceValue { get; set; }
		public float AttackValue { get; set; }
		public CharacterData CharacterData { get; set; }
		public int SortingOrder { get; set; }

		/// <summary>
		/// Kept within 0..MaxBlood and shown on the BloodPanel.
		/// </summary>
		public float Blood {
			get {
				return blood;
			}
			set {
				blood = Mathf.Clamp(value, 0f, MaxBlood);
				if (bloodPanel != null) {
					bloodPanel.SetBlood(blood);
				}
			}
		}
		#endregion

		public Attacks Attacks { get; private set; }
		public BlastUpMovement BlastUpMovement { get; private set; }
		public DamageMovement DamageMovement { get; private set; }
		public AnimationBridge AnimationBridge { get; private set; }

		/// <summary>
		/// Switching state hands control from the old state's movement to the new one's. Setting
		/// the same state again lets its movement start over. DEAD is final.
		/// </summary>
		public CharacterState State {
			get {
				return state;
			}
			set {
				if (state == CharacterState.DEAD) {
					return;
				}
				Movement next = MovementOf(value);
				if (state != value) {
					Movement previous = MovementOf(state);
					state = value;
					if (previous != null) {
						previous.LosingControl();
					}
				}
				if (next != null) {
					next.GainingControl();
				}
			}
		}

		/// <summary>
		/// Takes the data of a player's saved character or of an opponent template, then sets the
		/// side's layer and facing: players face right, opponents left.
		/// </summary>
		public void Initialize(CharacterType characterType, string characterId) {
			CharacterType = characterType;
			CharacterId = characterId;
			CharacterDataConfig config = StrategyGameData.Instance.characterDataConfig;
			if (characterType == CharacterType.Player) {
				CharacterData = config.characterDataDictionary[characterId];
			} else {
				CharacterData = config.opponentDataDictionary[characterId];
			}
			MaxBlood = CharacterData.MaxBlood;
			blood = MaxBlood;
			AttackValue = CharacterData.AttackValue;
			DefenceValue = CharacterData.DefenceValue;

			int layer = LayerMask.NameToLayer(characterType == CharacterType.Player ? "Player" : "Opponent");
			gameObject.layer = layer;
			CharacterHurtBox hurtBox = GetComponentInChildren<CharacterHurtBox>(true);
			hurtBox.gameObject.layer = layer;

			body = transform.GetChild(1);
			lastFacedDirection = characterType == CharacterType.Player ? 1 : -1;
			facingDirection = 0;
			ApplyFacing();

			feet = GetComponentInChildren<NoAllocationSmartcast>(true);
			feet.Mob = this;
			feet.LayerMask = 1 << LayerMask.NameToLayer("Ground");
			bloodPanel = GetComponent<BloodPanel>();

			Attacks = GetComponent<Attacks>();
			airMovement = GetComponent<AirMovement>();
			BlastUpMovement = GetComponent<BlastUpMovement>();
			DamageMovement = GetComponent<DamageMovement>();
			AnimationBridge = GetComponent<AnimationBridge>();

			moveDirection.horizontalDirection = Direction.None;
			velocity = Vector2.zero;
			previousVelocity = Vector2.zero;
			state = CharacterState.STANDSTILL;
			deathHandled = false;
			fightStartTime = Time.time;

			AnimationBridge.Init(this);
			airMovement.Init(this);
			BlastUpMovement.Init(this);
			DamageMovement.Init(this);
			// Last, because passive attacks go off inside Init.
			Attacks.Init(this);

			UpdateAnimation(true);
		}

		void Update() {
			previousVelocity = velocity;
			bool attackStarted = false;
			switch (state) {
			case CharacterState.GROUND:
				if (Attacks.CurrentAttackData != null) {
					// The attack animation is running; AnimationBridge ends it.
					SetVelocityX(0f);
				} else if (Attacks.WantsAttack()) {
					SetVelocityX(0f);
					facingDirection = 0;
					Attacks.Attack();
					attackStarted = true;
				} else {
					Walk();
				}
				break;
			case CharacterState.AIR:
				airMovement.DoMove();
				break;
			case CharacterState.BEATUP:
				BlastUpMovement.DoMove();
				break;
			case CharacterState.DAMAGED:
				DamageMovement.DoMove();
				break;
			case CharacterState.DEAD:
				if (!deathHandled) {
					deathHandled = true;
					Die();
				}
				return;
			default:
				facingDirection = 0;
				velocity = Vector2.zero;
				break;
			}
			UpdateAnimation(attackStarted);
		}

		void Walk() {
			int direction = 0;
			if (moveDirection.horizontalDirection == Direction.Left) {
				direction = -1;
			} else if (moveDirection.horizontalDirection == Direction.Right) {
				direction = 1;
			}
			facingDirection = direction;
			if (direction == 0) {
				SetVelocityX(0f);
				return;
			}
			if (direction != lastFacedDirection) {
				SwitchDirection();
			}
			SetVelocityX(direction * CharacterData.speed);
			Translate(velocity.x * Time.deltaTime, 0f, false);
		}

		/// <summary>
		/// The death effect and sound, the time statistic, then the body is hidden and
		/// CHARACTER_DEAD is posted. The death that leaves a side empty zooms in with slowed time;
		/// any other death shakes the camera.
		/// </summary>
		void Die() {
			Attacks.StopAllCoroutines();
			Attacks.enabled = false;
			AnimationBridge.StopAllCoroutines();
			StopAllCoroutines();
			velocity = Vector2.zero;
			moveDirection.horizontalDirection = Direction.None;

			ParticleManager.Instance.PlayEffect(CharacterData.deathEffeckId, RightSidesPosition);
			AudioManager.Instance.PlayTone(ToneType.tone_si);
			FightSceneManager.Instance.StatisticsData(CharacterId, Time.time - fightStartTime, statisType.time);

			CameraMove cameraMove = CameraMove.Instance;
			if (IsLastOfSide()) {
				TimeManager.Instance.SetTimeScale(cameraMove.zoomConfig.timeScale);
				cameraMove.SetCameraMode(CameraMode.Zoom, transform);
			} else {
				cameraMove.setCameraBigShake();
			}

			gameObject.SetActive(false);
			Singleton<XJEventManager>.Instance.PostNotification(XJEventType.CHARACTER_DEAD, this, EventArgs.Empty);
		}

		bool IsLastOfSide() {
			List<Character> team = CharacterType == CharacterType.Player
				? CharacterLoader.Instance.PlayerTeamList
				: CharacterLoader.Instance.OpponentTeamList;
			for (int i = 0; i < team.Count; i++) {
				if (team[i] != this && team[i].State != CharacterState.DEAD) {
					return false;
				}
			}
			return true;
		}

		Movement MovementOf(CharacterState characterState) {
			switch (characterState) {
			case CharacterState.AIR:
				return airMovement;
			case CharacterState.BEATUP:
				return BlastUpMovement;
			case CharacterState.DAMAGED:
				return DamageMovement;
			}
			return null;
		}

		/// <summary>
		/// Tells AnimationBridge when the state to show changes, and always when an attack starts.
		/// </summary>
		void UpdateAnimation(bool force) {
			AnimationState next;
			switch (state) {
			case CharacterState.GROUND:
				if (Attacks.CurrentAttackData != null) {
					next = Attacks.AnimationState;
				} else if (velocity.x != 0f) {
					next = AnimationState.WALK;
				} else {
					next = defaultAnimationState;
				}
				break;
			case CharacterState.AIR:
				next = airMovement.AnimationState;
				break;
			case CharacterState.BEATUP:
				next = BlastUpMovement.AnimationState;
				break;
			case CharacterState.DAMAGED:
				next = DamageMovement.AnimationState;
				break;
			default:
				next = defaultAnimationState;
				break;
			}
			if (force || next != animationState) {
				animationState = next;
				if (ChangeAnimationState != null) {
					ChangeAnimationState(this, new AnimationEventArgs(next));
				}
			}
		}

		void ApplyFacing() {
			Vector3 scale = body.localScale;
			body.localScale = new Vector3(lastFacedDirection * Mathf.Abs(scale.x), scale.y, scale.z);
		}

		public void SwitchDirection() {
			lastFacedDirection = -lastFacedDirection;
			ApplyFacing();
		}

		/// <summary>
		/// Called when an attack ends or is cut off.
		/// </summary>
		public void FinishedAttack() {
			SetVelocityX(0f);
			UpdateAnimation(false);
		}

		/// <summary>
		/// Moves the character shift units in direction (1 or -1) over time seconds.
		/// </summary>
		public void PushCharacter(float shift, float time, int direction) {
			if (state == CharacterState.DEAD || !gameObject.activeInHierarchy) {
				return;
			}
			StartCoroutine(Push(shift, time, direction));
		}

		IEnumerator Push(float shift, float time, int direction) {
			if (time <= 0f) {
				Translate(direction * shift, 0f, false);
				yield break;
			}
			float speed = shift / time;
			float moved = 0f;
			while (moved < shift) {
				float step = Mathf.Min(speed * Time.deltaTime, shift - moved);
				Translate(direction * step, 0f, false);
				moved += step;
				yield return null;
			}
		}

		public Vector3 RightSidesPosition {
			get {
				return transform.position + new Vector3(sidesOffset.x * lastFacedDirection, sidesOffset.y, 0f);
			}
		}

		public float Gravity {
			get {
				return gravity;
			}
		}

		#region IMob
		public AnimationState AnimationState {
			get {
				return animationState;
			}
		}

		/// <summary>
		/// 1 or -1 while walking that way, 0 otherwise.
		/// </summary>
		public int FacingDirection {
			get {
				return facingDirection;
			}
		}

		/// <summary>
		/// The way the body faces: 1 right, -1 left.
		/// </summary>
		public int LastFacedDirection {
			get {
				return lastFacedDirection;
			}
		}

		public Vector2 Velocity {
			get {
				return velocity;
			}
		}

		public Vector2 PreviousVelocity {
			get {
				return previousVelocity;
			}
		}

		/// <summary>
		/// True while the feet ray reaches the ground.
		/// </summary>
		public bool Grounded {
			get {
				return feet != null && feet.GetRaycastHit().collider != null;
			}
		}

		public void SetVelocityX(float x) {
			velocity = new Vector2(x, velocity.y);
		}

		public void SetVelocityY(float y) {
			velocity = new Vector2(velocity.x, y);
		}

		public void AddVelocity(float x, float y) {
			velocity = new Vector2(velocity.x + x, velocity.y + y);
		}

		/// <summary>
		/// Moves by x and y, keeping x within the screen (CameraMove.ScreenLimitation widened by
		/// Attacks.MaxScreenBoundGap). Without applyYTransformsInWorldSpace, y follows the
		/// character's own up axis.
		/// </summary>
		public void Translate(float x, float y, bool applyYTransformsInWorldSpace) {
			Vector3 position = transform.position + new Vector3(x, 0f, 0f);
			if (applyYTransformsInWorldSpace) {
				position += new Vector3(0f, y, 0f);
			} else {
				position += transform.up * y;
			}
			Vector2 limitation = CameraMove.Instance.ScreenLimitation;
			position.x = Mathf.Clamp(position.x, limitation.x - Attacks.MaxScreenBoundGap, limitation.y + Attacks.MaxScreenBoundGap);
			transform.position = position;
		}
		#endregion
	}
}
