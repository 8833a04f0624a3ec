/*
 * Runs one play session through the static s_state machine, which LevelManager and MoveCamera also
 * read so that they act only during play. Awake resets per-run values and sets STATE_READY. Update
 * then starts the ReadyGame countdown, which resumes the player and switches to STATE_PLAY, where
 * the distance score is tracked each frame. Pause hands off to ListenPause, and OnApplicationPause
 * switches to STATE_PAUSED itself. On STATE_RESULTS, Update runs a one-time block that shows ads,
 * reports achievements, stores money and experience, records bests and starts RollExp, which
 * animates the experience bar through any level-ups before enabling the result buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Chartboost;

public class GameManager : ButtonManager 
{
	public GameObject pauseButton;
	
	/// <summary>
	/// Receives the current state just before Update switches to STATE_RATE.
	/// </summary>
	public static int s_prevState;
	
	public const int SPEED_INCREMENT = 1;
	
	public const int STATE_NONE = 0;
	public const int STATE_PAUSED = 1;
	public const int STATE_READY = 2;
	public const int STATE_PLAY = 3;
	public const int STATE_RESULTS = 4;
	public const int STATE_COUNTDOWN = 5;
	public const int STATE_RATE = 6;
	
	/// <summary>
	/// Shared by every reader of the game state; Update switches on it each frame, and only
	/// STATE_READY, STATE_PLAY, STATE_PAUSED and STATE_RESULTS trigger work here.
	/// </summary>
	public static int s_state = STATE_NONE;
	
	public static bool s_isLoadingOpen = false;
	
    float m_timer = 0;
	
	public int GetRunScore ()
	{
		return (int)m_runScore;
	}
	public int GetScore ()
	{
		// The run score is truncated before the multiplier applies, so 123.7 metres with a
		// multiplier of 2 gives 246.
		return (int)m_runScore * PlayerStats.s_multiplier;
	}
	
	public static int s_currentLevel;
	public static int s_canJumpTimes;
    public static bool s_isBestRun;
    public static bool s_isLevelUp;
    /// <summary>
    /// Awake does not reset this static count, so it keeps growing across runs for as long as the
    /// process lives.
    /// </summary>
    public static int s_runTimes;
    
	[HideInInspector]
	Transform m_playerBody;
	float m_runScore;
	/// <summary>
	/// m_totalExp is the experience after this run, and m_prevExp is the value RollExp animates
	/// toward it.
	/// </summary>
	float m_totalExp;		
    float m_prevExp;
	
    /// <summary>
    /// One-shot guard: Update reaches the results block every frame while in STATE_RESULTS, and
    /// clearing this flag makes the block run only once.
    /// </summary>
    bool m_canRecordScore;
    /// <summary>
    /// Edge flag, so isPaused changes only on the frame the state enters or leaves STATE_PAUSED.
    /// </summary>
    bool m_canShowPause;
    bool m_hasCreatedStars;
    bool m_isBestRun;
    
    public Transform expBarTransform;
    public TextMesh distanceText;
    public TextMesh levelText;
    public TextMesh boltText;
    
    
    public Transform resultsText;
    
	public SpriteRenderer loading;
	
	public bool isPaused;
	public bool isResults;
	public bool isResultsDone;
    /// <summary>
    /// Shows progress within the current level by subtracting GetNextExp(level - 1) from both the
    /// current and the needed experience. With exp 150, offset 100 and 300 needed, the text reads
    /// 50/200 and the bar's y scale is 0.75. Negative differences are clamped to 0.
    /// </summary>
    private void DisplayCorrectBarAndExp()
    {
    	int index = PlayerStats.s_level -1;
    	long offsetFromLastLevel = PlayerStats.GetNextExp(index);
    	long displayExp = PlayerStats.s_exp - offsetFromLastLevel;
    	if(displayExp <= 0)
    	{
    		displayExp = 0;
    	}
    	resultsText.FindChild("exp").GetComponent<TextMesh>().text = string.Empty + displayExp + "/" + (PlayerStats.s_expNeeded - offsetFromLastLevel);
    	
    	float cExp = PlayerStats.s_exp - offsetFromLastLevel;
    	if(cExp <= 0)
    	{
    		cExp = 0;
    	}
    	
    	// A y scale of 3 is a full bar; x and z stay fixed.
    	expBarTransform.localScale = new Vector3(3, (cExp / (PlayerStats.s_expNeeded - offsetFromLastLevel)) * 3, 1);
    }
    
    float m_runTime;
    
    /// <summary>
    /// Initialize from the base class runs first, then the bar is drawn from the saved experience
    /// before the per-run values are reset.
    /// </summary>
    void Awake ()
    {
		Initialize ();
        DisplayCorrectBarAndExp();
        m_runTime = 0;
        s_isBestRun = false;
        s_isLevelUp = false;
        
		// Sorting order -1 puts the loading sprite and its first child behind renderers at the
		// default order 0.
		loading.renderer.sortingOrder = -1;
		loading.transform.GetChild(0).renderer.sortingOrder = -1;
        m_hasCreatedStars = false;
        m_isBestRun = false;
        if(resultsText != null)
        {
        	// Result texts stay hidden until the results block turns them on.
        	for (int i = 0; i < resultsText.childCount; i++)
	        {
	            resultsText.GetChild(i).GetComponent<TextMesh>().renderer.enabled = false;
	        }
        }
        s_currentLevel = 0;
        s_canJumpTimes = 2;
        s_state = STATE_READY;
        
        m_playerBody = GameObject.FindWithTag ("Player").transform.GetChild (0);
        // Seconds of countdown consumed by ReadyGame.
        m_timer = 3;
        m_runScore = 0;
        m_prevExp = m_runScore;
        m_totalExp = 0;
        m_canRecordScore = true;
        m_canShowPause = true;
		
		SoundManager.instance.bgmSrc.volume = 1f; //restore volume

		SoundManager.instance.bgmSrc.Play();

		levelText.text = string.Empty + PlayerStats.s_level;
		boltText.text = string.Empty + PlayerStats.s_money;
		
		isPaused = false;
		isResults = false;
		
	}
	
	/// <summary>
	/// Waits 0.5 s, then plays a tick and waits 1 s per count; starting from 3, that is three ticks
	/// and about 3.5 s before the player is resumed and play begins.
	/// </summary>
	IEnumerator ReadyGame ()
	{
		yield return new WaitForSeconds(0.5f);
 		while(true)
		{
			SoundManager.PlayCountDownSfx();
			yield return new WaitForSeconds(1f);
			m_timer --;
			
			if(m_timer < 1)
			{
				break;
			}
		}	
		GameObject.FindWithTag("Player").GetComponent<Controls>().ResumeMe();
		s_state = STATE_PLAY;
	}
	
	/// <summary>
	/// Repeated calls while already paused do nothing.
	/// </summary>
	public void Pause ()
	{
		if(s_state != STATE_PAUSED)
		{
			Debug.Log("PAUSE ME");
			ListenPause(pauseButton.transform);
		}
		
	}
	
	/// <summary>
	/// Spawns six star effects over 5 s under a holder parented to the camera, so they keep their
	/// place on screen while the camera moves, then saves a screenshot once the last one is placed.
	/// </summary>
	public IEnumerator CreateStars ()
	{
		yield return new WaitForSeconds(2.2f);
		SoundManager.PlayBestSfx();
		yield return new WaitForSeconds(0.5f);
		GameObject stars = Resources.Load("prefabs/effect/stars") as GameObject;
		GameObject holder = new GameObject("starholder");
		holder.transform.parent = Camera.main.transform;
		holder.transform.localPosition = Vector3.zero;
		GameObject go = Instantiate(stars) as GameObject;
		go.transform.parent = holder.transform;
		go.transform.localPosition = new Vector3(-12.75012f, 2.139069f, 4.824787f);
		
		yield return new WaitForSeconds(1f);
		
		go = Instantiate(stars) as GameObject;
		go.transform.parent = holder.transform;
		go.transform.localPosition = new Vector3(9.578308f, 7.017433f, 4.824787f);
		
		yield return new WaitForSeconds(0.1f);
		
		go = Instantiate(stars) as GameObject;
		go.transform.parent = holder.transform;
		go.transform.localPosition = new Vector3(-6.668182f, 4.907883f, 4.824787f);
		
		yield return new WaitForSeconds(0.5f);
	
		go = Instantiate(stars) as GameObject;
		go.transform.parent = holder.transform;
		go.transform.localPosition = new Vector3(12.6373f, 2.798325f, 4.824787f);
		yield return new WaitForSeconds(0.3f);
		
		go = Instantiate(stars) as GameObject;
		go.transform.parent = holder.transform;
		go.transform.localPosition = new Vector3(6.914368f, 4.512344f, 4.824787f);
		
		yield return new WaitForSeconds(0.4f);
		
		go = Instantiate(stars) as GameObject;
		go.transform.parent = holder.transform;
		go.transform.localPosition = new Vector3(-12.75012f, 7.017433f, 4.824787f);

        Application.CaptureScreenshot("eggrun.png");
	
	}
	
	/// <summary>
	/// Sets isResultsDone even when hiding the buttons. The results block starts RollExp right
	/// after hiding them, and RollExp clears the flag before its first yield, so the flag stays
	/// false until the roll ends.
	/// </summary>
	void SetActiveButtons(bool p_isActive)
	{
		var manager = resultsText.parent.GetComponent <ResultsManager>();
		manager.homeButton.gameObject.SetActive(p_isActive);
		manager.clothesButton.gameObject.SetActive(p_isActive);
		manager.restartLevelButton.gameObject.SetActive(p_isActive);
		manager.hint.gameObject.SetActive(p_isActive);
        manager.shareButton.gameObject.SetActive(p_isActive);
		isResultsDone = true;
	}
	
	void UpdateLevelText ()
	{
		resultsText.FindChild("level").GetComponent<TextMesh>().text = string.Empty + PlayerStats.s_level;
	}
	
	void ActivateLevelUpEffect()
	{
		
	}
	
	/// <summary>
	/// Animates m_prevExp toward m_totalExp, levelling the player up each time it passes
	/// s_expNeeded, and stops early at the level cap; the bar and text show progress relative to
	/// the start of the current level.
	/// </summary>
	IEnumerator RollExp ()
	{
		isResultsDone = false;
		yield return new WaitForSeconds(1f);
		SoundManager.PlayScoreSfx();
		int prevLevel = PlayerStats.s_level - 1;
		int baseLevelExp = (int)PlayerStats.GetNextExp(prevLevel);
		
		float multiplyTime = 0.5f;
		while(m_prevExp <= (int)m_totalExp)
		{
			yield return new WaitForEndOfFrame();
			// The lerp fraction grows each frame: with fixedDeltaTime 0.02, the first frame moves
			// 0.0106 of the gap (0.02 * 0.53), so the count starts slowly and then accelerates.
			multiplyTime += Time.fixedDeltaTime * 1.5f;
			m_prevExp = Mathf.Lerp(m_prevExp, m_totalExp, Time.fixedDeltaTime * multiplyTime);
	
			
			// On crossing a threshold the bar is shown full, LevelUp is applied and the level base
			// is re-read, so the next comparison uses the new s_expNeeded.
			if(m_prevExp >= PlayerStats.s_expNeeded)
			{
				ActivateLevelUpEffect();
				resultsText.FindChild("exp").GetComponent<TextMesh>().text = string.Empty + (PlayerStats.s_expNeeded - baseLevelExp) + "/" + (PlayerStats.s_expNeeded - baseLevelExp);
				expBarTransform.localScale = new Vector3(3, 3, 1);
				s_isLevelUp = true;
				PlayerStats.LevelUp();
				prevLevel = PlayerStats.s_level - 1;
				baseLevelExp = (int)PlayerStats.GetNextExp(prevLevel);
				// At the cap the roll stops even if m_prevExp has not reached m_totalExp; the
				// results block has already stored the full total in PlayerStats.s_exp.
				if(PlayerStats.s_level >= PlayerStats.s_maxLevel)
				{
					expBarTransform.localScale = new Vector3(3, 0.001f, 1);
					resultsText.FindChild("exp").GetComponent<TextMesh>().text = "MAX LEVEL";
					UpdateLevelText();
					levelText.text = string.Empty + PlayerStats.s_level;
					break;
				}
				
				// Holds the count for about a second so the level-up sound plays before counting
				// resumes.
				SoundManager.StopScoreSfx();
				yield return new WaitForSeconds(0.1f);
		
				SoundManager.PlayBestSfx();
				yield return new WaitForSeconds(0.9f);
				SoundManager.PlayScoreSfx();
				UpdateLevelText();
				levelText.text = string.Empty + PlayerStats.s_level;
			}
			
			bool isEnd = false;
			// Lerp only approaches its target, so the value is snapped once it is within 1, and
			// the loop ends after this frame's redraw.
			if(Mathf.Abs(m_prevExp - m_totalExp) < 1)
			{
				m_prevExp = m_totalExp;
                isEnd = true;
				SoundManager.StopScoreSfx();
		
			}
			
			
			
			
			// Both the bar and the text are clamped at 0, so experience below the level base never
			// shows as negative.
			float baseCurrentExp = m_prevExp - baseLevelExp;
			if(baseCurrentExp <= 0)
			{
				baseCurrentExp = 0;
			}
			expBarTransform.localScale = new Vector3(3, (baseCurrentExp / (PlayerStats.s_expNeeded - baseLevelExp)) * 3, 1);
			int baseDisplayExp = (int)(m_prevExp - baseLevelExp);
			if(baseDisplayExp <= 0)
			{
				baseDisplayExp = 0;
			}
			resultsText.FindChild("exp").GetComponent<TextMesh>().text = string.Empty + baseDisplayExp + "/" + (PlayerStats.s_expNeeded - baseLevelExp);
	
            if(isEnd)
            {
            	break;
            }
		}
		SoundManager.StopScoreSfx();
		yield return new WaitForSeconds(1f);
		SetActiveButtons(true);
	}
	void Update ()
	{
		switch (s_state) 
		{
			// The state moves to STATE_COUNTDOWN in the same frame, so the countdown coroutine
			// starts only once.
			case STATE_READY:
				StartCoroutine(ReadyGame());
				s_state = STATE_COUNTDOWN;
			break;
				
			case STATE_COUNTDOWN:
			
			break;
				
			case STATE_PLAY:
				// The first play frame after a pause clears isPaused and re-arms the pause edge.
				if(!m_canShowPause)
				{
					m_canShowPause = true;
					isPaused = false;
				}
				if(PlayerStats.s_state == PlayerStats.STATE_NORMAL)
            	{
	                // Distance in metres is half of the player's x plus 10.83001, so x 89.16999
	                // gives 50; it is only updated while PlayerStats is in STATE_NORMAL.
	                m_runScore = (m_playerBody.position.x + 10.83001f) * 0.5f;
	                distanceText.text = string.Empty + (int)m_runScore;
	                // The frame's time is added once per frame, so this counts real seconds.
	                m_runTime += Time.deltaTime;
	            }
    		break;

			case STATE_PAUSED:

				if(m_canShowPause)
				{
					m_canShowPause = false;
					isPaused = true;
				}
			break;
			
			case STATE_RESULTS:	   
				if(m_canRecordScore)
                {
					isResults = true;

					SoundManager.instance.bgmSrc.Stop();

                    Destroy(GameObject.Find("pause"));
					
					// Every third result shows an ad chosen by the counter. Odd multiples of 3 (3,
					// 9, 15) try a video, then a cached interstitial, then the tagged
					// AdvertisementManager. Even multiples (6, 12) skip the video. All other
					// results go straight to AdvertisementManager.
					CBUIManager.AD_COUNTER++;
					if(CBUIManager.AD_COUNTER % 3 == 0)
					{
						if(CBUIManager.AD_COUNTER % 2 != 0)
						{
							if(AdColony.IsVideoAvailable(CBUIManager.ZONE_ID_1)){
                        		Debug.Log("Play AdColony Video");
		                        AdColony.ShowVideoAd(CBUIManager.ZONE_ID_1);
		                    }
		                    else 
		                    {
		                    	Debug.Log("Video Not Available-----!!!! Show Interstitials");
		                    	if(CBBinding.hasCachedInterstitial(null)){
				                    CBBinding.showInterstitial(null);
				                }
				                else
				                {
				                	GameObject.FindWithTag("ADVERTISMENT_TAG").GetComponent<AdvertisementManager>().ShowAds();
				            	}
		                    	
		                    }
						}
						else
						{
							if(CBBinding.hasCachedInterstitial(null)){
			                    CBBinding.showInterstitial(null);
			                }
			                else
			                {
			                	GameObject.FindWithTag("ADVERTISMENT_TAG").GetComponent<AdvertisementManager>().ShowAds();
			            	}
						}
					}
					else
					{
			        	GameObject.FindWithTag("ADVERTISMENT_TAG").GetComponent<AdvertisementManager>().ShowAds();
			        }
			        
			        
			        
			        
			        // Run time and distance are truncated to whole numbers before they are
			        // reported.
			        AchievementListener.instance.AddAchievementValue((int)m_runTime, AchievementListener.eAchievementCheckers.ACH_SURVIVESECONDS);
			        AchievementListener.instance.AddAchievementValue((int)m_runScore, AchievementListener.eAchievementCheckers.ACH_METERS);
			        AchievementListener.instance.AddAchievementValue(1, AchievementListener.eAchievementCheckers.ACH_ENDGAME); 
                    // Money, and below it experience, are saved as strings under keys prefixed
                    // with the username.
                    PlayerPrefs.SetString(Kongregate.username + "_MONEY", "" + PlayerStats.s_money);
                    m_canRecordScore = false;
	
	                for (int i = 0; i < resultsText.childCount; i++)
	                {
	                    resultsText.GetChild(i).GetComponent<TextMesh>().renderer.enabled = true;
	                }
	                
	                GameObject.Find("resultsholder").GetComponent<ResultsManager>().ToggleRenderers(GameObject.Find("resultsholder").transform, true);
					var canbuy = CanBuyManager.Instance.CanBuySomething();
	                GameObject.FindWithTag("RESULTS_TAG").GetComponent<ResultsManager>().ChangeShopable(canbuy);
	                LoadSubMenu("resultsholder", PopUpTransition.TRANSITION_EASE_IN);
	                
		            // s_exp gets the new total at once and is saved, while m_prevExp keeps the old
		            // value for RollExp to count from; with 150 saved and a score of 246, the bar
		            // rolls from 150 to 396.
		            m_prevExp = PlayerStats.s_exp;
                    m_totalExp = PlayerStats.s_exp + GetScore();
                    PlayerStats.s_exp = (long)m_totalExp;
			        PlayerPrefs.SetString(Kongregate.username + "_PLAYER_EXP", "" + PlayerStats.s_exp);
  
                    // The best score compares the multiplied score, while the longest run compares
                    // the raw distance.
                    if(PlayerStats.s_highestScore < GetScore())
                    {
                    	PlayerStats.SetHighestScore(GetScore());
                    }
					
					if(PlayerStats.s_longestRun < (int)m_runScore)
                    {
                    	PlayerStats.SetLongestRun((int)m_runScore);
                    	m_isBestRun = true;
                        s_isBestRun = true;

                    }
	                resultsText.FindChild("distance").GetComponent<TextMesh>().text = ((int)m_runScore) + "m";
                    
                    // Buttons stay hidden until RollExp finishes.
                    SetActiveButtons(false);

                    // At the level cap there is nothing to roll, so the buttons appear at once and
                    // the break leaves the switch, skipping the stars, the rate prompt and
                    // UpdateLevelText.
                    if(PlayerStats.s_level < PlayerStats.s_maxLevel)
                        StartCoroutine(RollExp());
                    else if(PlayerStats.s_level >= PlayerStats.s_maxLevel)
					{
						expBarTransform.localScale = new Vector3(3, 0.001f, 1);
						resultsText.FindChild("exp").GetComponent<TextMesh>().text = "MAX LEVEL";
						
            			SetActiveButtons(true);
						break;
					}

					// Runs that are not a best run count toward the rate prompt only above level
					// 4, and the switch to STATE_RATE happens when the count equals exactly 3;
					// best runs get the star effect instead.
					if(!m_hasCreatedStars)
                    {
						m_hasCreatedStars = true;
                        if(!m_isBestRun)
                        {
                        	if(PlayerStats.s_level > 4)
                        	{
                        		s_runTimes ++;
                        	}

                            if(s_runTimes == 3)
                            {
                                s_prevState = s_state;
                                s_state = STATE_RATE;
                            }
                        }
                        else StartCoroutine(CreateStars());
                    }
                    UpdateLevelText();
                    
                    

                }
			break;
		
		}

    }

	/// <summary>
	/// Acts only during play; when called with false, it sets STATE_PAUSED, shows the pause popup
	/// with the current shop flag and pauses the player's controls.
	/// </summary>
	void OnApplicationPause(bool p_isFocus)
	{
		if(s_state != STATE_PLAY)
		{
			return;
		}
		if(!p_isFocus)
		{
			s_state = STATE_PAUSED;
			GameObject.Find("pauseholder").GetComponent<PauseManager>().ToggleRenderers(GameObject.Find("pauseholder").transform, true);
			var canbuy = CanBuyManager.Instance.CanBuySomething();
			GameObject.FindWithTag("PAUSE_TAG").GetComponent<PauseManager>().ChangeShopable(canbuy);
			GameObject.FindWithTag("Player").GetComponent<Controls>().PauseMe();
			
			LoadSubMenu("pauseholder", PopUpTransition.TRANSITION_EASE_IN);
		}
		else if(s_state == STATE_RESULTS)
		{
			Destroy(GameObject.Find("pauseholder"));
        }
	}
}
