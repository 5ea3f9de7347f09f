using System;

namespace ZendaRa.StrategyGameKit {

	/// <summary>
	/// 游戏移动对象
	/// </summary>
	public interface IMob {

		/// <summary>
		/// 动画状态
		/// </summary>
		/// <value>The animation state.</value>
		AnimationState AnimationState { get; }

		/// <summary>
		/// 朝向
		/// </summary>
		/// <value>The direction of the facing.</value>
		int FacingDirection { get; }

		/// <summary>
		/// Kept alongside FacingDirection; both are plain ints, and the type enforces no range on
		/// them.
		/// </summary>
		int LastFacedDirection { get; }

		/// <summary>
		/// 当前速度
		/// </summary>
		/// <value>The velocity.</value>
		UnityEngine.Vector2 Velocity {
			// Read-only here, so change it through SetVelocityX and SetVelocityY.
			get;
		}

		/// <summary>
		/// 前一次的速度
		/// </summary>
		/// <value>The velocity.</value>
		UnityEngine.Vector2 PreviousVelocity { get; }

		/// <summary>
		/// 是否接触地面
		/// </summary>
		/// <value><c>true</c> if grounded; otherwise, <c>false</c>.</value>
		bool Grounded { get; }

		/// <summary>
		/// 设定X方向速度
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		void SetVelocityX(float x);

		/// <summary>
		/// 设定Y方向速度
		/// </summary>
		/// <param name="y">The y coordinate.</param>
		void SetVelocityY(float y);

		/// <summary>
		/// 平移
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="applyYTransformsInWorldSpace">If set to <c>true</c> apply Y transforms in world space.</param>
		void Translate(float x, float y, bool applyYTransformsInWorldSpace);

		/// <summary>
		/// 改变动画属性
		/// </summary>
		event EventHandler<AnimationEventArgs> ChangeAnimationState;
	}

	/// <summary>
	/// The setter lets the IMob held by a raycast collider be reassigned after creation.
	/// </summary>
	public interface IRaycastColliderWithIMob {
		IMob Mob { get; set; }
	}

	/// <summary>
	/// Every stat is read-write, and nothing in the interface ties Blood to MaxBlood.
	/// </summary>
	public interface IStrategy {
		string CharacterId { get; set; }
		float MaxBlood { get; set; }
		float Blood { get; set; }
		CharacterType CharacterType { get; set; }
		float DefenceValue { get; set; }
		float AttackValue { get; set; }
		CharacterData CharacterData { get; set; }
		int SortingOrder { get; set; }
	}
}
