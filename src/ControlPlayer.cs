/*
 * Drives the player character. Awake resets the player state and turns purchased upgrades into
 * jump, dash and glide values. It also loads the animator for the equipped clothes and starts a
 * once-per-second speed increase. Update refreshes ground and wall contact and tracks presses on
 * the pause button; only while the game is playing does it hand control to the inherited
 * MoveHandler.
 */
using UnityEngine;

public class ControlPlayer : Controls {

	public static bool s_isPauseOnDown = true;

	// Use this for initialization
	void Start () {

		s_isPauseOnDown = false;
		
		// Awake has already run InitBoosters, so speed is the base 13 here; none of the thresholds
		// above 20 pass and every trail starts off until ChangeSpeed raises speed past them.
		trail1.enabled = false;
		trail2.enabled = false;
		trail3.enabled = false;
		trail4.enableEmission = false;
		
		if (speed > 20)
			trail1.enabled = true;
		if (speed > 25)
			trail2.enabled = true;
		if (speed > 30)
			trail3.enabled = true;
		if (speed > 35)
			trail4.enableEmission = true;

		m_dashHandler = this.transform.GetChild(0).FindChild("dash").GetComponent<DashAnimatedTiledTexture>();
	}
	
	private void InitBoosters()
	{
		float origJumpPower = 10;
		float origBoostPower = 10;
		float origBoostTime = 0.5f;
		float origGlide = -3;
		float origSpeed = 13;
		
		// These plain values are overwritten below. Only s_speed is read back there.
		jumpPower = origJumpPower;
		boostPower = origBoostPower;
		boostTime = origBoostTime;
		glideExpertise = origGlide;
		speed = origSpeed;
		PlayerStats.s_speed = (int)speed;
		maxJumpTime = 0.09f;

		// Each upgrade level adds a fixed step to a reduced base, e.g. three jump upgrades give 10
		// * 0.45 + 3 * 0.045 = 4.635, and two dash-time upgrades give 0.25 + 0.1 = 0.35 seconds.
		jumpPower = origJumpPower * 0.45f + PlayerStats.s_addJumpPower * 0.045f;
		boostPower = origBoostPower * 0.5f + PlayerStats.s_addDashPower * 0.5f;
		boostTime = origBoostTime * 0.5f + PlayerStats.s_addDashTime * 0.05f;
		// Glide is a downward velocity: -6 with no upgrades, and each level adds 0.35 so the fall
		// is slower.
		glideExpertise = origGlide * 2 + PlayerStats.s_addGlide * 0.35f;
		speed = PlayerStats.s_speed;

		Debug.Log("REAL JUMP: " + jumpPower);
		Debug.Log("REAL BOOST: " + boostPower);
		Debug.Log("REAL BOOSTTIMER: " + boostTime);
		Debug.Log("REAL GLIDE: " + -glideExpertise);
	}

	void Awake()
	{
		PlayerStats.s_state = PlayerStats.STATE_NORMAL; 
		
		trail4.renderer.sortingOrder = 2;
		m_camera = Camera.main.transform;
		m_endPoint = GameObject.FindWithTag("END_POINT_TAG").transform;
		
		countJump = 0;
		countDJump = 0;
		
		platformName = "1";
		runType = 0;

		trail1.renderer.sortingOrder = 1;
		trail2.renderer.sortingOrder = 1;
		trail3.renderer.sortingOrder = 1;
		trail4.renderer.sortingOrder = 1;

		InitBoosters();

		isOverPauseButton = false;

		myBody = animator.transform;

		myBody.GetComponent<Animator>().runtimeAnimatorController = 
			Resources.Load("animations/player/sprite/" + "Player" + PlayerStats.s_currentClothes + "/controller" + PlayerStats.s_currentClothes) as RuntimeAnimatorController;
		
		animator.Play("idle"+PlayerStats.s_currentClothes);
		
		// MoveForward raises speed once per second while playing; SetDead cancels this repeat.
		InvokeRepeating("MoveForward", 0, 1f);
	}

	
	// Update is called once per frame
	void Update () {
		if (GameManager.s_state == GameManager.STATE_PLAY)
		{
			if (!isGrounded)
			{
				// Ground is re-detected only while not moving upward, so the floor under the feet
				// is not caught again as a jump starts.
				if (animator.rigidbody2D.velocity.y <= 0)
					isGrounded = Physics2D.Linecast(myBody.position, groundChecker.transform.position, 1 << LayerMask.NameToLayer("FLOOR_LAYER"));
			}
			
			isBlocked = Physics2D.Linecast(frontChecker.transform.position, frontChecker2.transform.position, 1 << LayerMask.NameToLayer("FLOOR_LAYER"));
			
			// control for pause button
			if (Input.GetMouseButtonDown(0))
			{
				// Any new press clears the flag first, and the check below sets it again only for
				// a press on the pause object, so a release pauses only when both press and
				// release were on it.
				s_isPauseOnDown = false;
			}
			
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			if(hit)
			{
				if(hit.transform.name == "pause")
				{
					if (Input.GetMouseButtonDown(0))
					{
						s_isPauseOnDown = true;
					}
				
					if (Input.GetMouseButtonUp(0))
					{
						if (s_isPauseOnDown)
						{
							Camera.main.GetComponent<GameManager>().Pause();
						}
						s_isPauseOnDown = false;
					}
					
					isOverPauseButton = true;
				}
				else
				{
					isOverPauseButton = false;
				}
			}
			else
			{
				isOverPauseButton = false;
			}
		}
		else if (GameManager.s_state == GameManager.STATE_READY)
		{
			isOverPauseButton = false;
		}
		
		// Movement, input and death checks run only while GameManager.s_state is STATE_PLAY.
		if (GameManager.s_state != GameManager.STATE_PLAY)
			return;
		
		MoveHandler();
	}
}
