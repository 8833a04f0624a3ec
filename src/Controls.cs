/*
 * Runs the player's movement each frame through MoveHandler. It first applies horizontal speed and
 * the airborne dash or glide motion. A tap jumps, holding extends the jump and then glides, a
 * rightward swipe dashes, and releasing cuts upward velocity. Speed grows through MoveForward, and
 * ChangeSpeed keeps the trail effects in step with speed plus dash bonus. A dash ends through a
 * timed StopBoost or a new tap. Death cancels the timers and hands over to the results state.
 */
using UnityEngine;
using System.Collections;

public class Controls : PlayerStats {

	
	// ALL THESE HIDEINSPECTOR SHOULD BE IN initBoosters to always match with the xml.
	// some booster have no effect with their value because I need to adjust it to the game.
	[HideInInspector]
	public int jumpCount = 1;		// double jump at start
	/// <summary>
	/// Jumps are allowed while jumpCount is below this, so 2 gives a ground jump plus one air jump
	/// before landing.
	/// </summary>
	public float maxJump = 2;		// max jump at a time
	[HideInInspector]
	public float speed = 8;			// speed per sec
	[HideInInspector]
	public float speedIncrementOvertime = 0.3f;
	[HideInInspector]
	public float maxJumpTime = 1f;
	[HideInInspector]
	public float jumpPower = 10;
	[HideInInspector]
	public float boostPower = 10;
	[HideInInspector]
	public float boostTime = 0.5f;
	[HideInInspector]
	public float glideExpertise = -2.3f;
	
	public TrailRenderer trail1;
	public TrailRenderer trail2;
	public TrailRenderer trail3;
	public ParticleSystem trail4;
	
	public GameObject groundChecker;
	protected bool isGrounded = false;
	
	public GameObject frontChecker;
	public GameObject frontChecker2;
	protected bool isBlocked = false;
	
	[HideInInspector]
	public Transform myBody;
	
	protected Transform m_camera;					// reference to camera
	protected Transform m_endPoint;					// reference to the end point
	
	/// <summary>
	/// Seconds the current jump has been held; OnHold adds to it until it passes maxJumpTime.
	/// </summary>
	private float m_jumpLimit = 0;					// limit of jump
	private bool m_limitReached = false;			// has it reached ?
	
	/// <summary>
	/// Vector3.zero means there is no swipe origin; a jump press records its position here and
	/// starting a dash clears it.
	/// </summary>
	private Vector3 m_preMousePos;					// reference to the last position of mouse / touch;
	
	private bool m_isFloat = false;					// is it floating
	private bool m_isBoost = false;					// is it dashing
	
	private bool m_canBoostAgain = false;			// can it dash again? after dash it should reset
	
	private float m_addSpeed = 0;					// add speed for dash
	
	private Vector3 m_prevVelo;						// used for allowing the game to call pause again (pause called when ad called)
	private float m_prevSpeed;						// used for allowing the game to call pause again
	private bool m_wasGliding;						// used for allowing the game to call pause again
	
	private bool m_isPlayingGlideSfx = false;		// used for glide acheivement purposes

#region CODES FOR COMPONENTS
	public Rigidbody2D myRigidBody;
	public Animator animator;
	
	[HideInInspector]
	public bool isOverPauseButton = false;
#endregion

#region CODES FOR ACHIEVEMENTS
	[HideInInspector]
	public int countJump;
	[HideInInspector]
	public int countDJump;
	
	[HideInInspector]
	public string platformName;
	[HideInInspector]
	public int runType;
#endregion

	public DashAnimatedTiledTexture m_dashHandler;


	#region CHANGE SPEED FOR EACH GROUND SPEED
	/// <summary>
	/// Trails switch by speed plus dash bonus at 20, 25, 30 and 35, e.g. speed 22 with a 5 dash
	/// bonus is 27: the first two trails are on and the others off. Above 35 the achievement
	/// counter is bumped on every call.
	/// </summary>
	private void ChangeSpeed(float p_speed)
	{
		speed = p_speed;
		
		if (speed + m_addSpeed > 20)
		{
			trail1.enabled = true;
		}
		else
		{
			trail1.enabled = false;
		}
			
		if (speed + m_addSpeed > 25)
		{
			trail2.enabled = true;
		}
		else
		{
			trail2.enabled = false;
		}
		
		if (speed + m_addSpeed > 30)
		{
			trail3.enabled = true;
		}
		else
		{
			trail3.enabled = false;
		}
		
		if (speed + m_addSpeed > 35)
		{
			trail4.enableEmission = true;
			AchievementListener.instance.AddAchievementValue(1, AchievementListener.eAchievementCheckers.ACH_REACHHIGHSPEEDLEVEL4);
		}
		else
		{
			trail4.enableEmission = false;
		}
	}
	#endregion	
	

	#region JUMPING CODES
	private void Jump()
	{
		if (PlayerStats.s_state == PlayerStats.STATE_DEAD)
			return;
		
		if (isOverPauseButton)
			return;

		isGrounded = false;

		// jumpCount 0 is the ground jump and 1 the air jump; the velocity, counter and hold-timer
		// resets after this block apply to both.
		if (jumpCount == 0)
		{
			SoundManager.PlayJumpSfx();

			
			animator.speed = 1;	
			animator.Play("jump"+PlayerStats.s_currentClothes);

			AchievementListener.instance.AddAchievementValue(1, AchievementListener.eAchievementCheckers.ACH_JUMPS);
			
			++countJump;	// for checking the achievements
		}
		else if (jumpCount == 1)
		{
			++countDJump;	// for checking the achievements
			SoundManager.PlayJump2Sfx();
			
			Vector3 effectPosition = myBody.position;
			effectPosition += myBody.right * -0.5f - myBody.forward - myBody.up;
			
			AchievementListener.instance.AddAchievementValue(1, AchievementListener.eAchievementCheckers.ACH_DJUMPS);
			
			animator.speed = 1;
			animator.Play("djump"+PlayerStats.s_currentClothes);
		}
		
		// Replaces the vertical velocity, so an air jump made while falling still rises at full
		// jumpPower.
		myRigidBody.velocity = new Vector2(myRigidBody.velocity.x, jumpPower);
		++jumpCount;

		// reset count
		m_jumpLimit = 0;
		m_limitReached = false;
	}
	
	private void OnHold()
	{
		if (jumpCount == 0)
		{
			m_isFloat = false;
			return;
		}
		
		if (m_isBoost)
		{
			m_isFloat = false;
			return;
		}
		
		if (isGrounded)
		{
			m_isFloat = false;
			return;
		}
		
		if (PlayerStats.s_state == PlayerStats.STATE_DEAD )
		{
			m_isFloat = false;
			return;
		}
		
		// While the hold time stays within maxJumpTime, each call adds jumpPower again. With
		// maxJumpTime 0.09 and a fixed step of 0.02 this happens on four calls; the fifth reaches
		// 0.10 and ends the boost.
		if (!m_limitReached)
		{
			m_jumpLimit += Time.fixedDeltaTime;
			if (m_jumpLimit > maxJumpTime)
			{
				m_jumpLimit = maxJumpTime;
				m_limitReached = true;
			}
			else
			{
				myRigidBody.velocity = new Vector2(myRigidBody.velocity.x, myRigidBody.velocity.y + jumpPower );
			}
		}
		else
		{
			// Once the boost is spent, gliding begins the first time the body starts falling.
			if(!m_isFloat)
			{
				if (myRigidBody.velocity.y < 0)
				{       
					m_isFloat = true;

					SoundManager.PlayGlideSfx();
					m_isPlayingGlideSfx = true;
					animator.Play("glide"+PlayerStats.s_currentClothes);
				}
			}
		}
	}
	#endregion

#region Pause ME
	/// <summary>
	/// PauseMe and ResumeMe work as a pair: ResumeMe restores the velocity, animator speed and
	/// glide sound that PauseMe saved.
	/// </summary>
	public void PauseMe()
	{
		AdvertisementManager advertisementManager = GameObject.FindWithTag("ADVERTISMENT_TAG").GetComponent<AdvertisementManager>();
		advertisementManager.ShowAds();
		
		// apply in anywaY
		m_prevVelo = myBody.rigidbody2D.velocity;
		myBody.rigidbody2D.velocity = Vector3.zero;
		myRigidBody.rigidbody2D.isKinematic = true;
		
		m_prevSpeed = animator.speed;
		animator.speed = 0;
		
		m_wasGliding = m_isFloat;
		
		if (m_wasGliding)
			SoundManager.StopGlideSfx();
	}
	
	public void ResumeMe()
	{
		AdvertisementManager advertisementManager = GameObject.FindWithTag("ADVERTISMENT_TAG").GetComponent<AdvertisementManager>();
		advertisementManager.HideAds();
		myRigidBody.rigidbody2D.isKinematic = false;
		myBody.rigidbody2D.velocity = m_prevVelo;
		
		animator.speed = m_prevSpeed;
		
		if (m_wasGliding)
			SoundManager.PlayGlideSfx();
	}
#endregion
	
	public void MoveForward()
	{
		if (GameManager.s_state != GameManager.STATE_PLAY)	// if paused, cancel
			return;

		// Called once per second, so with the default increment of 0.3 a speed of 13 reaches 16
		// after ten seconds.
		ChangeSpeed(speed + speedIncrementOvertime);
	}
		
	private void PerformMove()
	{
		if (PlayerStats.s_state == PlayerStats.STATE_DEAD)
			return;
		
		if (GameManager.s_state != GameManager.STATE_PLAY)
		{
			animator.speed = 0;
		}
		
		if (!animator.GetCurrentAnimatorStateInfo(0).IsName("run"+PlayerStats.s_currentClothes) && isGrounded)
		{
			// Animation rate follows run speed, e.g. speed 15 plays the run at 1.5 times normal.
			animator.speed = speed/10;	// for faster speed, faster animation...
			animator.Play("run"+PlayerStats.s_currentClothes);
		}

		float toAdd = speed + m_addSpeed;
		
		if (isBlocked)
		{
			toAdd = 0;
		}		
		
		// Horizontal velocity is set from scratch each frame, and a wall in front stops forward
		// motion without changing the vertical velocity.
		myRigidBody.velocity = new Vector2(toAdd, myRigidBody.velocity.y);
		
		if(isGrounded)
		{
			jumpCount = 0;
			m_isFloat = false;
			if (!m_isBoost)
			{
				// Landing refreshes the dash only when no dash is running, so a dash begun in the
				// air cannot be restarted until it ends and the player is grounded.
				m_canBoostAgain = true;
			}
		}
		else
		{
			if (m_isBoost)
			{
				// Keeps a dash level in the air by cancelling any rise or fall.
				myRigidBody.velocity = new Vector2(myRigidBody.velocity.x, 0);
			}
			else if (m_isFloat)
			{
				float actualGlideGoUp = glideExpertise;
				myRigidBody.velocity = new Vector2(myRigidBody.velocity.x, 0);
				glideTimer += Time.fixedDeltaTime;
				// Zeroes vertical velocity, then adds glideExpertise, so gliding falls at a
				// constant rate, e.g. 6 units per second with no upgrades.
				myRigidBody.velocity = new Vector2(myRigidBody.velocity.x, myRigidBody.velocity.y + actualGlideGoUp);
			}
		}
	}
	

#region SET DEAD CODES
	private void PlayDeadSound()
	{
		SoundManager.PlayDeadSfx();
	}
	
	
	float glideTimer = 0;
	
	private void SetDead()
	{
		Invoke("PlayDeadSound", 0.23f);
		
		// Gives the body an upward kick before it is made kinematic, and schedules the state
		// change 1.5 seconds later.
		animator.rigidbody2D.velocity = new Vector2(0, 30);
		
		PlayerStats.s_state = PlayerStats.STATE_DEAD;
		
		CancelInvoke("MoveForward");
		Invoke("ChangeDeadState", 1.5f);

		CancelInvoke("StopBoost");
		// StopBoost clears the dash bonus first, so ChangeSpeed(0) then sees a total of 0 and
		// switches every trail off.
		StopBoost();
		ChangeSpeed(0);
		m_isBoost = false;

		m_isFloat = false;
		myRigidBody.isKinematic = true;

		SoundManager.StopGlideSfx();
	}
	
	private void ChangeDeadState()
	{
		
		GameManager.s_state = GameManager.STATE_RESULTS;
		Destroy(this);
	}
	
	public IEnumerator ShakeCam()
	{
		Transform cam = Camera.main.transform;
		// Each end of frame adds the fixed step to the timer. Using a step of 0.02, the camera
		// moves right and down, then back left and up, and on the third frame it snaps to its
		// original position.
		Vector3 origPos = cam.position;
		float timer = 0;
		while(true)
		{
			yield return new WaitForEndOfFrame();
			timer += Time.fixedDeltaTime;
			if (timer > 0.05f)
			{
				cam.position = origPos;
				break;
			}
			else if (timer > 0.025f)
			{
				cam.position = cam.position - cam.transform.right * 0.2f + cam.transform.up * 0.2f;
			}
			else if (timer > 0)
				cam.position = cam.position + cam.transform.right * 0.2f - cam.transform.up * 0.2f;

		}
	}
	
	private void CheckDead()
	{
		if (PlayerStats.s_state == PlayerStats.STATE_DEAD)
			return;
		
		// The end point trails the player; death comes when the player is less than 2.3 units
		// ahead of it, e.g. player at 102 and end point at 100, or when the player falls below y =
		// -10.
		float dist = myBody.transform.position.x - m_endPoint.position.x;
		if (myBody.position.y < -10 )
		{
			SetDead();
		}
		else if (dist < 2.3f)
		{
			SetDead();
		}
	}
	#endregion
	
	
	#region BOOST CODES
	private void StopBoost()
	{
		m_addSpeed = 0;	
		m_isBoost = false;
		
		m_dashHandler.StopAnimation();
		
		// Clearing the glide when jumpCount is 1 means a dash begun after a single jump does not
		// fall back into a glide.
		if (jumpCount == 1)
		{
			m_isFloat = false;
		}
		
		if (m_isFloat)
		{
			animator.speed = 1;
			animator.Play("glide"+PlayerStats.s_currentClothes);
		}
		
		// Refreshes the trails now that the dash bonus is gone.
		ChangeSpeed(speed);
	}
	#endregion
	public void MoveHandler()
	{
		if (PlayerStats.s_state == PlayerStats.STATE_DEAD)
			return;

		PerformMove();
		if (!m_isFloat && m_isPlayingGlideSfx)		// stop playing the glide sfx
		{
			m_isPlayingGlideSfx = false;

			// Only whole seconds of gliding are reported, and the fraction carries over, e.g. 2.7
			// reports 2 and keeps 0.7.
			if ((int)glideTimer >= 1)
			{
				AchievementListener.instance.AddAchievementValue((int)glideTimer, AchievementListener.eAchievementCheckers.ACH_GLIDE);
				glideTimer -= (int)glideTimer;
			}

			SoundManager.StopGlideSfx();
		}
		
		if (Input.GetMouseButton(0))
		{		
			if (m_isBoost)
			{
				if (Input.GetMouseButtonDown(0))
				{
					// A fresh tap during a dash ends it at once; the pending timed StopBoost is
					// cancelled so it does not fire later.
					CancelInvoke("StopBoost");
					StopBoost();
				}
			}
			if (jumpCount < maxJump)
			{		
				if(Input.GetMouseButtonDown(0))
				{
					Jump();

					m_preMousePos = Input.mousePosition;
					if (m_preMousePos == Vector3.zero)	// this is where you cant tell the y orientation which is 0, so i have to hard code it!
					{
						m_preMousePos = Vector3.one;
					}
					
				}
			}
			
			OnHold();
			
			if (m_canBoostAgain)
			{
#region SWIPE BOOST
				if ( m_preMousePos != Vector3.zero)
				{
					if(!m_isBoost)
					{
						Vector2 now = Input.mousePosition;
						// A dash needs movement that is more horizontal than vertical and over 10
						// pixels to the right, e.g. press at (100, 200) and now at (115, 204): 15
						// > 4 and 15 > 10.
						if (Mathf.Abs(now.x - m_preMousePos.x) > Mathf.Abs(now.y - m_preMousePos.y))
						if (now.x - m_preMousePos.x > 10)
						{
							if (PlayerStats.s_state != PlayerStats.STATE_DEAD)	// cant be done when player is dead
							{
								AchievementListener.instance.AddAchievementValue(1, AchievementListener.eAchievementCheckers.ACH_DASH);
								
								m_preMousePos = Vector3.zero;

								m_canBoostAgain = false;
								m_isBoost = true;
								SoundManager.PlayDashSfx();
								
								
								// The dash bonus lasts boostTime seconds and then StopBoost
								// removes it.
								m_addSpeed += boostPower;
								Invoke("StopBoost", boostTime);
								
								Vector3 effectPosition = myBody.position;
								effectPosition += myBody.right * 2f + myBody.up;
								

								animator.speed = 1;
								animator.Play("dash"+PlayerStats.s_currentClothes);
								ChangeSpeed(speed);
								if (speed + m_addSpeed > 20)
								{
									m_dashHandler.StartAnimation();
								}
							}
						}
					}
				}				
#endregion
			}
		}
		else
		{
			if (!m_isBoost)
				m_isFloat = false;
		}
		
		
			
		if (Input.GetMouseButtonUp(0))
		{
			// Releasing drops any upward velocity to zero, so a short tap gives a lower jump while
			// a fall keeps its speed.
			myRigidBody.velocity = new Vector2(myRigidBody.velocity.x, myRigidBody.velocity.y > 0 ? 0 : myRigidBody.velocity.y);
		}

		CheckDead();		
	}
}
