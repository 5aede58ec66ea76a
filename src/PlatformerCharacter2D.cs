/*
 * Drives a 2D runner character from per-frame input. FixedUpdate refreshes the grounded state and
 * the platform underfoot, Move applies horizontal speed, slide and single or double jumps, and
 * Update runs the invincibility flash. Trigger callbacks route collectables to the pool, obstacles
 * to PlayerControl or Damaged, and springs into a computed launch. During a spring launch the
 * player's colliders become triggers until the player leaves a Floor-layer object. GoDownPlatform
 * turns the platform underfoot into a trigger so the player drops through it, and
 * checkCurrentGround turns it solid again once that window ends.
 */
using System;
using UnityEngine;

public class PlatformerCharacter2D : MonoBehaviour
{
		public enum MoveTypes
		{
				Run,
				Jump,
				DoubleJump,
				Slide
		}

		PlayerControl control;

		private float defaultSpeed = 10f;
		/// <summary>
		/// Uses PlayerControl.Speed whenever a PlayerControl is attached, so defaultSpeed (10) only
		/// applies without one.
		/// </summary>
		private float maxSpeed {
				get {
						if (control) {
								return control.Speed;
						}
            
						return defaultSpeed;
				}
		}						// The fastest the player can travel in the x axis.
		public float jumpForce = 2000f;			// Amount of force added when the player jumps.
		[SerializeField][Range(0, 1)]
		private float crouchSpeed = .36f;			// Amount of maxSpeed applied to crouching movement. 1 = 100%
		[SerializeField]
		private bool airControl = false;			// Whether or not a player can steer while jumping;
		[SerializeField]
		private LayerMask whatIsGround;			// A mask determining what is ground to the character
    
		private Transform groundCheck;			// A position marking where to check if the player is grounded.
		private float groundedRadius = .5f;		// Radius of the overlap circle to determine if grounded
		private bool grounded;			// Whether or not the player is grounded.
		private Transform ceilingCheck;			// A position marking where to check for ceilings
		private float ceilingRadius = .01f;	// Radius of the overlap circle to determine if the player can stand up
		private GroupAnimatorControl anim;			// Reference to the player's animator component.
		private bool facingRight = true;			// For determining which way the player is currently facing.
    
		/// <summary>
		/// Set by a jump taken in the air and cleared in FixedUpdate whenever grounded, which
		/// allows one air jump per airborne stretch.
		/// </summary>
		private bool doubleJump = false;
		/// <summary>
		/// Seconds of flashing left; any positive value makes Invincible true.
		/// </summary>
		private float flashingLastTime = 0.0f;
		private float flashingFrequency = 30.0f;
		private SpriteRenderer[] m_renderer;
		private Color m_color = Color.white;
		/// <summary>
		/// Setting this pushes the colour to every cached renderer, so tinting all child sprites
		/// only needs this one assignment.
		/// </summary>
		private Color SpriteColor {
				get {
						return m_color;
				}
				set {
						m_color = value;
            
						if (m_renderer != null) {
								foreach (SpriteRenderer renderer in m_renderer) {
										renderer.color = m_color;
								}
						}
				}
		}
    
		private Collider2D currentGround = null;
		private bool isSlidingDown = false;
		private int frameCounter = 0;
		private bool m_isSpringing = false;
		
		public bool Invincible {
				get {
						return flashingLastTime > 0.0f;
				}
		}
		
		void Awake ()
		{
				// Setting up references.
				groundCheck = transform.Find ("GroundCheck");
				ceilingCheck = transform.Find ("CeilingCheck");
				anim = GetComponent <GroupAnimatorControl> ();
				if (!anim) {
						anim = gameObject.AddComponent <GroupAnimatorControl> ();
				}
        
				control = GetComponent <PlayerControl>();
        
				// This calls StopFlash before m_renderer is assigned, which the null check in
				// SpriteColor tolerates.
				IniSpriteRendererFromChild ();
		}
		
		/// <summary>
		/// Casts down from groundCheck for groundedRadius and makes the hit collider solid again,
		/// undoing GoDownPlatform. It is skipped while sliding down so the dropped platform stays
		/// passable.
		/// </summary>
		void checkCurrentGround ()
		{
				if (!isSlidingDown) {
						RaycastHit2D hit2D = Physics2D.Raycast (
						(Vector2)groundCheck.position,
				-Vector2.up,
						groundedRadius,
						whatIsGround);
            
						if (hit2D) {
								hit2D.collider.isTrigger = false;
								currentGround = hit2D.collider;
						}
				}
		}
		
		void FixedUpdate ()
		{
				// frameCounter rises once per fixed step while sliding down; on the sixth step it
				// passes 5 and the drop-through window ends.
				if (isSlidingDown) {
						frameCounter++;
				}
				if (frameCounter > 5) {
						isSlidingDown = false;
						frameCounter = 0;
				}
        
				checkCurrentGround ();
        
				bool newGrounded = Physics2D.OverlapCircle (groundCheck.position, groundedRadius, whatIsGround);
				// Only a change from airborne to grounded reports a landing, so JustGround runs
				// once per landing, not every step.
				if (newGrounded && grounded != newGrounded && control) {
						control.JustGround ();
				}
				grounded = newGrounded;
        
				anim.SetBool ("Ground", grounded);
        
				if (grounded) {
						doubleJump = false;
				}
		}
    
		void Update ()
		{
				if (flashingLastTime > 0.0f) {
						flashingLastTime -= Time.deltaTime;
            
						// With frequency 30, alpha follows a sine of about 0.21 s period as the
						// remaining time counts down toward zero.
						float colorScale = Mathf.Sin (flashingFrequency * flashingLastTime);
						Color color = SpriteColor;
						color.a = colorScale;
						SpriteColor = color;
            
						// When flashing expires, the infinity floor switched on by Flash is turned
						// off unless PlayerControl reports walking on the air floor.
						if (flashingLastTime < 0.0f) {
								StopFlash ();
								if (!control.WalkingOnAirFloor) {
										UnitySingleton<GameManager>.Instance.MainLevelControl.TriggerInfinityFloor (false);
								}
						}
				}
				anim.SetFloat ("VelocityY", transform.rigidbody2D.velocity.y);
		}
		
		public MoveTypes Move (float move, bool slide, bool jump)
		{
				MoveTypes type = MoveTypes.Run;
				anim.SetBool ("Slide", slide);
				// A jump in the same call overrides Slide, so the result is Jump or DoubleJump
				// when one is taken.
				if (slide && grounded) {
						type = MoveTypes.Slide;
				}
				if (grounded || airControl) {
						//If crouching, crouch speed
						move = slide ? move * crouchSpeed : move;
            
						rigidbody2D.velocity = new Vector2 (move * maxSpeed, rigidbody2D.velocity.y);
            
						// If the input is moving the player right and the player is facing left...
						if (move > 0 && !facingRight)
								// ... flip the player.
								Flip ();
						// Otherwise if the input is moving the player left and the player is facing right...
						else if (move < 0 && facingRight)
								// ... flip the player.
								Flip ();
              
						anim.SetBool ("Run", (move != 0));
				}
				// This allows a jump from the ground, or one more in the air before doubleJump is
				// set. It is blocked throughout a spring launch.
				if (grounded || !doubleJump) {
						// If the player should jump and is not being launched by a spring...
						if (jump && !m_isSpringing) {
								if (grounded) {
										anim.SetTrigger ("JumpTrigger");
										type = MoveTypes.Jump;
								} else {
										anim.SetTrigger ("Jump2Trigger");
										type = MoveTypes.DoubleJump;
								}
								if (grounded || !doubleJump) {
										// Zeroing vertical velocity first makes every jump start
										// from the same impulse, whatever the current rise or
										// fall.
										rigidbody2D.velocity = new Vector2 (rigidbody2D.velocity.x, 0);
										rigidbody2D.AddForce (new Vector2 (0f, jumpForce));
										isSlidingDown = false;
								}
								
								// Only an airborne jump uses up the double jump; a ground jump
								// leaves it available.
								if (!grounded) {
										doubleJump = true;
								}
				
						}
				}
				return type;
		}


		private void Flip ()
		{
				// Switch the way the player is labelled as facing.
				facingRight = !facingRight;
        
				// Multiply the player's x local scale by -1.
				Vector3 theScale = transform.localScale;
				theScale.x *= -1;
				transform.localScale = theScale;
		}

		public bool IsSpringing {
				get {
						return m_isSpringing;
				}
		}

		void OnTriggerEnter2D (Collider2D other)
		{
				// A dead character ignores all triggers.
				if (control && control.IsDead) {
						return;
				}else if (other.tag == "Collectable") {
						Collectable collectable = other.gameObject.GetComponent<Collectable> ();
						collectable.TriggerEffect ();
						
						// Returns the parent object to the pool when there is one, so the whole
						// pickup is recycled rather than just its trigger child.
						if (other.transform.parent != null) {
								GameObjectPoolManager<CollectablesManager>.Instance.RecycleGameObject (other.transform.parent.gameObject);
						} else {
								GameObjectPoolManager<CollectablesManager>.Instance.RecycleGameObject (other.transform.gameObject);
						}
						
						
				} else if (other.tag == "Obstacle") {
						// While flashing, obstacles cause no harm.
						if (Invincible) {
								return;
						}
						if (control) {
								control.Bumped (other.gameObject);
						} else {
								Damaged ();
						}
						
						
				} else if (other.tag == "Spring" && !m_isSpringing) {
						
						if (control) {
								control.Bumped (other.gameObject);
						} else {
								Damaged ();
						}
						
						// Solves dy = vy·t + g·t²/2 for vy with t = 1 s, aiming 5 units above the
						// spring. For example, with the spring at 0, the player at 1 and g = -10:
						// dy = 4, so vy = (4 + 5) / 1 = 9.
						float heightOfTop = other.transform.position.y + 5;
						float dy = heightOfTop - transform.position.y;
						float g = Physics2D.gravity.y;
						float tflight = 1.0f;
						float vy = (dy - g * tflight * tflight / 2) / tflight;
						rigidbody2D.velocity = new Vector2 (rigidbody2D.velocity.x, vy);
						
						//not collided with spring again
						if (control && control.StandCollider) {
								control.StandCollider.isTrigger = true;
						}
						if (control && control.SlideCollider) {
								control.SlideCollider.isTrigger = true;
						}
						m_isSpringing = true;
						
						anim.SetTrigger ("JumpTrigger");
						
						SpringControl springControl = other.GetComponent<SpringControl> ();
						if (springControl != null) {
								springControl.TriggerAnim ();
						}
						
				}
        
		}
    
		void OnTriggerExit2D (Collider2D other)
		{
        
				// The launch ends only on leaving a Floor-layer object, which also makes the
				// colliders solid again.
				if (m_isSpringing && other.gameObject.layer == LayerMask.NameToLayer ("Floor")) {
						m_isSpringing = false;
						if (control && control.StandCollider) {
								control.StandCollider.isTrigger = false;
						}
						if (control && control.SlideCollider) {
								control.SlideCollider.isTrigger = false;
						}
				}
		}
		
		public void GotMagnet ()
		{
				
		}
    
		public void PlaySpeedBoost ()
		{
				StopFlash ();
				
				anim.SetBool ("Sprint", true);
		}
    
		public void StopSpeedBoost ()
		{
				anim.SetBool ("Sprint", false);
		}
		
		public void PlayHighSpeedBoost ()
		{
				StopFlash ();
				
				anim.SetBool ("HighSprint", true);
		}
    
		public void StopHighSpeedBoost ()
		{
				anim.SetBool ("HighSprint", false);
		}
		
		public void MagnetStart ()
		{
				anim.SetBool ("Magnet", true);
		}
    
		public void MagnetEnd ()
		{
				anim.SetBool ("Magnet", false);
		}
    
		public void EnlargeStart (float size)
		{
				StopFlash ();
				
				anim.SetFloat ("Size", size);
				anim.SetBool ("Enlarge", true);
		}
    
		public void EnlargeEnd ()
		{
				anim.SetBool ("Enlarge", false);
		}
    
		public void IniAnimatorFromChild ()
		{
				anim.IniAnimatorFromChild ();
		}
    
		public void IniSpriteRendererFromChild ()
		{
				StopFlash ();
        
				m_renderer = gameObject.GetComponentsInChildren<SpriteRenderer> (true);
				
				foreach (SpriteRenderer renderer in m_renderer) {
						renderer.color = m_color;
				}
		}
    
		public void Damaged ()
		{
				if (UnitySingleton<GameManager>.Instance.MainLevelControl.IsAlive) {
						Flash (3.0f);
				}
				anim.SetTrigger ("DamageTrigger");
				UnitySingleton<GameManager>.Instance.MainLevelControl.LevelCamera.Shake ();
				UnitySingleton<UIManager>.Instance.DamageRed.TriggerEffect ();
		}
    
		public void Flash (float time)
		{
				// Taking the maximum means a shorter flash never cuts short a longer one already
				// running.
				flashingLastTime = Mathf.Max (flashingLastTime, time);
            
				UnitySingleton<GameManager>.Instance.MainLevelControl.TriggerInfinityFloor (true);
		}
		
		public void StopFlash ()
		{
				flashingLastTime = 0.0f;
				SpriteColor = Color.white;
		}

		public void Dead ()
		{
				StopFlash ();
				anim.SetBool ("Dead", true);
		}
    
		public void PetAttack (bool attack)
		{
				anim.SetBool ("PetAttack", attack);
		}
    
		public void Revive ()
		{
				anim.SetBool ("Dead", false);
				anim.SetTrigger ("Revive");
		}
    
		public void GoDownPlatform ()
		{
				if (currentGround) {
						// Only platforms above y = -3 can be dropped through.
						if (currentGround.transform.position.y > -3.0f) {
								currentGround.isTrigger = true;
                
								isSlidingDown = true;
                
								// Dropping through a platform advances the tutorial when it is at
								// the step that waits for this action.
								if (UnitySingleton<TutorialManager>.Instance.IsInTutorial && UnitySingleton<TutorialManager>.Instance.CurrentState.StateName == "TutorialStep_10") {
										UnitySingleton<TutorialManager>.Instance.NextStep ();
								}
						}
				}
		}
    
		public void AddAnimator (GameObject go)
		{
				if (anim) {
						anim.AddAnimator (go);
				}
		}
    
		public void RemoveAnimator (GameObject go)
		{
				if (anim) {
						anim.RemoveAnimator (go);
				}
		}
    
}
