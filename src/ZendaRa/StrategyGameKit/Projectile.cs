/*
 * Moves a pooled shot along x each frame in Update, checks the shape set by boxType and offset
 * against the layers chosen in Init, and sorts new hurt boxes by how soon the shot meets them.
 * Damage boxes are then launched according to passThroughType. The shot returns to the pool after
 * a NotPass hit or once it has travelled distance. targetHashSet holds the hurt boxes already met
 * on this flight, and Init clears it, so a reused shot starts fresh.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZendaRa.StrategyGameKit {

	/// <summary>
	/// A pooled shot that flies straight at speed for distance units. On a target it launches the
	/// damage boxes listed in damageBoxs where it is. NotPass stops at the first target,
	/// DamagePass hits every target it passes once, each with boxes of its own, NoDamagePass hits
	/// the first one and flies on through the rest.
	/// </summary>
	public class Projectile : PoolObject {

		/// <summary>
		/// A cast reports at most this many colliders per frame. A hurt box left out is not yet in
		/// targetHashSet, so a later frame can still pick it up.
		/// </summary>
		private const int MAX_HIT = 10;

		protected ProjectileData projectileData;

		protected Character character;

		protected int direction;

		protected float travelled;

		protected bool hasHit;

		/// <summary>
		/// Instance IDs of hurt boxes already handled, so a target is met once per flight even if
		/// the shot overlaps it for many frames.
		/// </summary>
		protected HashSet<int> targetHashSet;

		protected RaycastHit2D[] raycastHit2DArray;

		protected CharacterHurtBox[] targetCharacterHurtBoxArray;

		protected int layerMask;

		public virtual void Init(ProjectileData projectileData, Character parent, int direction) {
			raycastHit2DArray = new RaycastHit2D[MAX_HIT];
			targetCharacterHurtBoxArray = new CharacterHurtBox[MAX_HIT];

			this.projectileData = projectileData;
			character = parent;
			this.direction = direction;
			travelled = 0f;
			hasHit = false;

			// The set outlives pooling, so it is created once and cleared on each Init.
			if (targetHashSet == null) {
				targetHashSet = new HashSet<int>();
			}
			targetHashSet.Clear();

			// A direction of -1 gives a negative x scale, which mirrors the art for shots flying
			// left.
			transform.localScale = new Vector3(direction, 1f, 1f);

			// As for damage boxes, targets are relative to the owner's side.
			int playerLayer = 1 << LayerMask.NameToLayer("Player");
			int opponentLayer = 1 << LayerMask.NameToLayer("Opponent");
			bool isPlayer = character.CharacterType == CharacterType.Player;
			switch (projectileData.targetType) {
			case TargetType.Opponent:
			case TargetType.NearestOpponent:
				layerMask = isPlayer ? opponentLayer : playerLayer;
				break;
			case TargetType.Myself:
			case TargetType.Teammate:
				layerMask = isPlayer ? playerLayer : opponentLayer;
				break;
			case TargetType.All:
				layerMask = playerLayer | opponentLayer;
				break;
			default:
				// With an empty mask the casts find nothing, so the shot flies its full distance
				// without hitting.
				layerMask = 0;
				break;
			}

			AudioManager.Instance.PlayTone(projectileData.toneId);
		}

		void Update() {
			// Before the first Init, and while the shot sits in the pool, it does nothing.
			if (projectileData == null || isPooled) {
				return;
			}
			float step = projectileData.speed * Time.deltaTime;
			transform.position += new Vector3(direction * step, 0f, 0f);
			travelled += step;

			if (HitTargets()) {
				return;
			}
			// Checked after moving, so the shot can pass distance by up to one frame's step, for
			// example about 0.17 units at speed 10 and 60 frames per second.
			if (travelled >= projectileData.distance) {
				Remove();
			}
		}

		/// <summary>
		/// Returns true when the projectile stopped on a target.
		/// </summary>
		bool HitTargets() {
			// The shape's x offset is mirrored by direction, like the start offset.
			Vector2 center = new Vector2(transform.position.x + direction * projectileData.offset.x,
			                             transform.position.y + projectileData.offset.y);
			int hitCount = 0;
			switch (projectileData.boxType) {
			case BoxType.Square:
				hitCount = Physics2D.BoxCastNonAlloc(center, projectileData.boxSize, 0, Vector2.zero, raycastHit2DArray, 0, layerMask);
				break;
			case BoxType.Circle:
				// boxSize.x is taken as the circle's diameter.
				hitCount = Physics2D.CircleCastNonAlloc(center, projectileData.boxSize.x / 2, Vector2.zero, raycastHit2DArray, 0, layerMask);
				break;
			}

			int count = 0;
			for (int i = 0; i < hitCount; i++) {
				CharacterHurtBox hurtBox = raycastHit2DArray[i].collider.gameObject.GetComponent<CharacterHurtBox>();
				if (hurtBox == null || targetHashSet.Contains(hurtBox.GetInstanceID())) {
					continue;
				}
				// Myself only accepts the shot's owner, even though the mask covers the owner's
				// whole side.
				if (projectileData.targetType == TargetType.Myself && hurtBox.Character != character) {
					continue;
				}
				targetCharacterHurtBoxArray[count++] = hurtBox;
			}

			// Targets are taken in the order the projectile reaches them.
			for (int i = 1; i < count; i++) {
				CharacterHurtBox hurtBox = targetCharacterHurtBoxArray[i];
				int j = i - 1;
				// Reached grows along the flight. For a left-flying shot, targets at x 5 and x 3
				// give -5 and -3, so x 5 comes first, which is the one the shot meets first. The
				// insertion sort keeps equal values in cast order.
				while (j >= 0 && Reached(hurtBox) < Reached(targetCharacterHurtBoxArray[j])) {
					targetCharacterHurtBoxArray[j + 1] = targetCharacterHurtBoxArray[j];
					j--;
				}
				targetCharacterHurtBoxArray[j + 1] = hurtBox;
			}

			for (int i = 0; i < count; i++) {
				// Recorded before the NoDamagePass skip, so a target the shot passed through is
				// never hit on a later frame.
				targetHashSet.Add(targetCharacterHurtBoxArray[i].GetInstanceID());
				if (hasHit && projectileData.passThroughType == PassThroughType.NoDamagePass) {
					continue;
				}
				// Only DamagePass ties the boxes to this target; the other modes pass null.
				LaunchDamageBoxes(projectileData.passThroughType == PassThroughType.DamagePass ? targetCharacterHurtBoxArray[i] : null);
				hasHit = true;
				if (projectileData.passThroughType == PassThroughType.NotPass) {
					Remove();
					return true;
				}
			}
			return false;
		}

		float Reached(CharacterHurtBox hurtBox) {
			return direction * hurtBox.transform.position.x;
		}

		protected void LaunchDamageBoxes(CharacterHurtBox target) {
			Dictionary<string, DamageBoxData> damageBoxDataDictionary =
				StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary;
			// Ids are separated by '|'. An id missing from the config is skipped.
			string[] damageBoxArray = projectileData.damageBoxs.Split('|');
			for (int i = 0; i < damageBoxArray.Length; i++) {
				if (damageBoxDataDictionary.ContainsKey(damageBoxArray[i])) {
					// Boxes start where the shot is, not at the target.
					DamageBox.CreateDamageBox(damageBoxDataDictionary[damageBoxArray[i]], character, transform.position, direction, target);
				}
			}
		}

		protected void Remove() {
			ResourceManager.Instance.ReturnObjectToPool(gameObject);
		}

		public static void CreateProjectile(ProjectileData projectileData, Character character,
		                                    Vector3 basePosition, int direction) {
			GameObject go = ResourceManager.Instance.GetObjectFromPool(projectileData.resourcePath, true, 2, typeof(Projectile));
			// If the pool gives nothing, no shot is made and the call does nothing.
			if (go != null) {
				go.transform.position = basePosition + new Vector3(direction * projectileData.startOffset.x,
				                                                   projectileData.startOffset.y,
				                                                   0f);
				go.GetComponent<Projectile>().Init(projectileData, character, direction);
			}
		}
	}
}
