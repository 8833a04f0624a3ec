/*
 * Persists across scenes to route the back and menu keys and to start the Chartboost and AdColony
 * ad services. On a back press, Update first lets Chartboost take it. Otherwise it closes the
 * topmost panel or returns to the main scene, depending on the loaded scene, and quits the
 * application when no case handles the press. Start keeps the object alive across loads, prepares
 * the ads and shows an interstitial.
 */
using UnityEngine;
using Chartboost;

public class CBUIManager : MonoBehaviour
{
	public const string ADCOLONY_ID 	= "YOUR_ADCOLONY_APP_ID";
	public const string ZONE_ID_1 		= "YOUR_ADCOLONY_ZONE_ID_1";
	public const string ZONE_ID_2 		= "YOUR_ADCOLONY_ZONE_ID_2";
	public const string ADCOLONY_STORE 	= "google";

	/// <summary>
	/// Start resets this to 0; nothing here reads or increments it.
	/// </summary>
	public static int AD_COUNTER = 0;

	public void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// Chartboost is already blocking the back button
			if(CBBinding.onBackPressed())
				return;

			// Every case that handles the press returns; a break falls through to Application.Quit
			// below.
			switch(Application.loadedLevelName)
			{
			case "main":
				MainMenu objectMain = Camera.main.GetComponent<MainMenu>();
				if(objectMain != null)
				{
					// Panels are checked in the order help, options, stats, and only the first
					// open one closes. With none open, the back key quits the app from the main
					// scene.
					if(objectMain.isHelpOpen == true)
					{
						GameObject.Find("helpholder").GetComponent<HelpManager>().CloseHelp();
						return;
					}
					else if(objectMain.isOptionsOpen == true)
					{
						GameObject.Find("optionsholder").GetComponent<OptionsManager>().CloseOptions();
						return;
					}
					else if(objectMain.isStatsOpen == true)
					{
						GameObject.Find("statsholder").GetComponent<StatsManager>().CloseStats();
						return;
					}
				}
				break;
			
			case "achievements":
				Camera.main.GetComponent<AchievementManager>().LoadLevel("main", false);
				return;
			
			case "clothes":
				ClothesMenu objectClothes = Camera.main.GetComponent<ClothesMenu>();
				if(objectClothes != null)
				{
					// An open free-money panel is closed first; only without it does back leave
					// the clothes scene.
					if(objectClothes.isFreeMoneyOpen == true)
					{
						GameObject objectFreeMoney = GameObject.FindWithTag("FREEMONEY_TAG");
                        objectFreeMoney.GetComponent<FreeMoney>().CloseFreeMoney();
					}
					else
					{
						objectClothes.LoadLevel("main", false);
					}
					return;
				}
				break;
			
			case "game":
				GameManager objectGame = Camera.main.GetComponent<GameManager>();

				if(objectGame != null)
				{

					if(objectGame.isPaused == true)
					{
						GameObject objectPause = GameObject.FindWithTag("PAUSE_TAG");
						objectPause.GetComponent<PauseManager>().ClosePause();
					}
					else if(objectGame.isResults == true)
					{
						// Back is ignored on the results screen until isResultsDone is set, yet
						// the return below still keeps the app from quitting.
						if(objectGame.isResultsDone == true)
						{
							objectGame.LoadLevel("main", false);
						}
					}
					else if(GameManager.s_state == GameManager.STATE_PLAY)
					{
						// Sets ControlPlayer's s_isPauseOnDown flag before pausing, the same two
						// steps the Menu key takes below.
						ControlPlayer.s_isPauseOnDown = true;
						Camera.main.GetComponent<GameManager>().Pause();
					}
					return;
				}
				break;
			
			case "splash":
				break;
			
			default:
				break;
			}

			Application.Quit();
		}

		else if (Input.GetKeyUp(KeyCode.Menu))
				{
					if(Application.loadedLevelName == "game"
					&& GameManager.s_state == GameManager.STATE_PLAY)
					{
						ControlPlayer.s_isPauseOnDown = true;
						Camera.main.GetComponent<GameManager>().Pause();
					}
				}
	}

	void OnEnable()
	{
		// Make sure the CBBinding instance is initalized
		Chartboost.CBBinding.init();
	}

	void Start()
	{
		// Keeps this object, and with it this key handling, alive through every later scene load.
		DontDestroyOnLoad(this.gameObject);
		AD_COUNTER = 0;

		Chartboost.CBBinding.init();
		Chartboost.CBBinding.cacheInterstitial(null);
		Chartboost.CBBinding.cacheMoreApps();

		AdColony.OnVideoFinished = OnVideoFinished;
		// Only ZONE_ID_1 is registered; ZONE_ID_2 is not passed.
		AdColony.Configure(	"version:1.9.6,store:"+ ADCOLONY_STORE , ADCOLONY_ID, new string[] { ZONE_ID_1 });

		// Shows one Chartboost interstitial when this object starts, right after asking for one to
		// be cached.
		Chartboost.CBBinding.showInterstitial(null);
	}

	void OnVideoFinished(bool ad_was_shown)
	{
		Debug.Log("On Video Finished");
	}

	void OnDisable()
	{
	}

	void OnGUI()
	{
	}
}
