/*
 * Moves a character in its AIR state. Each DoMove call starts a jump when the character is
 * grounded and has not jumped yet, then sets horizontal velocity from moveDirection and advances
 * vertical motion by TimeManager.FrameTime. jumpStart stays true until LosingControl, so only one
 * jump happens per period of control.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit {
	public class AirMovement : Movement
	{
		public float speed = 5f;
		public float jumpHeight = 2f;

		protected float initialVelocity; 
		protected bool jumpStart;
		protected float expectedJumpPeak;
		protected bool showJumpStartedAnimation;

		public override Movement Init(Character character)
		{
			return base.Init(character);
		}

		void Start()
		{
			characterState = CharacterState.AIR;
		}

		public override bool DoMove() {
			if(WantsJump())
			{
				DoJump();
			}

			MoveInX();
			MoveInY();
		
			return true;
		}

		public override void GainingControl() {

		}

		public override bool LosingControl() {	
			jumpStart = false;
			showJumpStartedAnimation = false;
			
			return false;
		}

		bool WantsJump()
		{
			if(this.enabled == false)
			{
				return false;
			}

			if(character.State == CharacterState.AIR && character.Grounded && !jumpStart)
			{
				return true;
			}

			return false;
		}


		public void DoJump()
		{
			// This is the launch speed that just reaches jumpHeight, and it needs Gravity to be
			// negative. With gravity -20 and height 2 the result is sqrt(80), about 8.94.
			initialVelocity = Mathf.Sqrt(-2 * character.Gravity * jumpHeight);
			jumpStart = true;
			showJumpStartedAnimation = true;
			expectedJumpPeak = character.transform.position.y + jumpHeight;
			character.SetVelocityY(initialVelocity);
		}

		protected void MoveInX()
		{
			switch(character.moveDirection.horizontalDirection){
			case Direction.Left:
				character.SetVelocityX(-speed);
				character.Translate(-speed * TimeManager.FrameTime, 0f , false);
				break;
			case Direction.Right:
				character.SetVelocityX(speed);
				character.Translate(speed * TimeManager.FrameTime, 0f, false);
				break;
			default:
				character.SetVelocityX(0f);
				break;
			}
		}

		protected void MoveInY()
		{
			if(!character.Grounded || (character.Velocity.y > 0f))
			{
				// While the character rises below the peak, its speed is recomputed from the
				// height left, so the speed falls to zero at expectedJumpPeak instead of going
				// past it.
				if(character.Velocity.y > 0f && (expectedJumpPeak - character.transform.position.y) >0f)
				{
					float expectedjumpVel = Mathf.Sqrt(-2 * (expectedJumpPeak - character.transform.position.y) * character.Gravity);
					// Keeps each step at 0.001 units per frame or more, so the last stretch to the
					// peak is still covered. At a FrameTime of 0.02, the speed becomes at least
					// 0.05.
					if(expectedjumpVel * TimeManager.FrameTime  < 0.001f)
					{
						expectedjumpVel =  0.001f / TimeManager.FrameTime;
					}
					character.SetVelocityY(expectedjumpVel);
				}
				else
				{
					character.AddVelocity(0f, TimeManager.FrameTime * character.Gravity);
				}
			}
			else
			{
				if(!jumpStart)
				{
					character.SetVelocityY(0f);
				}
			}

			character.Translate(0f, character.Velocity.y * TimeManager.FrameTime, true);
		}

		public override AnimationState AnimationState {
			get { 
				if(showJumpStartedAnimation) {
					return StrategyGameKit.AnimationState.JUMP;
				}

				return StrategyGameKit.AnimationState.IDLE;
			}
		}
	}
}
