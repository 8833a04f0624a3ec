/*
 * Routes clicks on menu, pause, options, help, shop and free-money buttons to scene loads, popups,
 * settings toggles and purchases. Each public Listen method receives the 2D raycast hit of the
 * pressed object and acts only when UniversalClick, from the base class, accepts that transform.
 * Most handlers then reach sibling components through the hit's parent or grandparent. Popups open
 * through LoadSubMenu, which links the popup's own ButtonManager back to the opener via
 * parentManager and sets isSubMenuOpen; the close handlers clear that flag through the same link.
 * Pause and resume hand off through GameManager.s_state and the music volume.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ButtonManager : ButtonHandler {

	/// <summary>
	/// Starts a non-restart load of the game scene and sets the inherited timer field to 0.5.
	/// </summary>
	public void ListenPlayGame(RaycastHit2D p_hit)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			LoadLevel("game",false);
			timer = 0.5f;
		}
	}

	/// <summary>
	/// Opens the help popup, and in the main scene marks help as open on the camera's MainMenu.
	/// </summary>
	public void ListenHelp(RaycastHit2D p_hit)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			LoadSubMenu("helpholder", PopUpTransition.TRANSITION_MAINEASE_IN);
			
			if(Application.loadedLevelName == "main")
			{
				Camera.main.GetComponent<MainMenu>().isHelpOpen = true;
			}
		}
	}

	/// <summary>
	/// Advances the help background through five indexes, wrapping past the end: index 4 gives (4 +
	/// 1) % 5 = 0. The HelpManager sits on the button's parent, and UniversalClick gets an extra
	/// argument of 0 here and in ListenPrevHelpBg.
	/// </summary>
	public void ListenHelpBg(RaycastHit2D p_hit, int p_index)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE, 0))
		{
			int l_newIndex = p_index;
			l_newIndex = (l_newIndex + 1) % 5;

			p_hit.transform.parent.GetComponent<HelpManager>().ChangeBg(l_newIndex);
		}
	}

	/// <summary>
	/// Steps the help background back one, wrapping below zero to the last index: 0 becomes -1,
	/// which is replaced by 4.
	/// </summary>
	public void ListenPrevHelpBg(RaycastHit2D p_hit, int p_index)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE, 0))
		{
			int l_newIndex = p_index;
			l_newIndex--;
			if( l_newIndex < 0)
				l_newIndex = 4;

			p_hit.transform.parent.GetComponent<HelpManager>().ChangeBg(l_newIndex);
		}
	}

	/// <summary>
	/// Opens the options popup, flagging it on MainMenu first when the main scene is loaded.
	/// </summary>
	public void ListenOptions(RaycastHit2D p_hit)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			if(Application.loadedLevelName == "main")
			{
				Camera.main.GetComponent<MainMenu>().isOptionsOpen = true;
			}
			LoadSubMenu("optionsholder", PopUpTransition.TRANSITION_MAINEASE_IN);
		}
	}

	/// <summary>
	/// Same as ListenPlayGame, but for the achievements scene.
	/// </summary>
	public void ListenAchievements(RaycastHit2D p_hit)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			LoadLevel("achievements",false);
			timer = 0.5f;
		}
	}

    /// <summary>
    /// Loads the clothes scene. Leaving the game scene first stops the GameManager's coroutines and
    /// destroys the star holder object, the same teardown used by ListenBackToMain and
    /// ListenRestartLevel.
    /// </summary>
    public void ListenClothes(RaycastHit2D p_hit)
    {
        if(UniversalClick(p_hit.transform, ANIMATION_WOBBLE))
        {
            if(Application.loadedLevelName == "game")
            {
                Camera.main.GetComponent<GameManager>().StopAllCoroutines();
                Destroy(GameObject.Find("starholder"));
            }
            LoadLevel("clothes", false);
        }
    }

	/// <summary>
	/// Opens the stats popup, flagging it on MainMenu when the main scene is loaded.
	/// </summary>
	public void ListenStats(RaycastHit2D p_hit)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			LoadSubMenu("statsholder", PopUpTransition.TRANSITION_MAINEASE_IN);

			if(Application.loadedLevelName == "main")
			{
				Camera.main.GetComponent<MainMenu>().isStatsOpen = true;
			}
		}
	}

	/// <summary>
	/// Shares the highest score as plain text through an Android ACTION_SEND intent started on the
	/// Unity player's current activity. It relies on the Android Java bridge, so it only works in
	/// the Android player.
	/// </summary>
	public void ListenShare(RaycastHit2D p_hit)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			string subject = "Robo Run High Score!";
			string body = "My best score in Robo Run is " + PlayerStats.s_highestScore + ". Try to beat it! #roborunhighscore http://games.example/roborun/";

			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			// The intent gets the ACTION_SEND action, then a text/plain type and subject and text
			// extras, before startActivity launches it.
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", intentClass.GetStatic<string>("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject>("setType", "text/plain");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
			
			currentActivity.Call("startActivity", intentObject);
		}
	}

	/// <summary>
	/// Shows the ad binding's more-apps screen and then hides the pressed button.
	/// </summary>
	public void ListenMoreGames(RaycastHit2D p_hit)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			Chartboost.CBBinding.showMoreApps();
			p_hit.transform.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Coroutine behind OpenURL that waits 0.13 seconds before opening the link.
	/// </summary>
	IEnumerator LoadUrlHandler(String p_url)
	{
		yield return new WaitForSeconds (0.13f);
		Application.OpenURL (p_url);
	}

	/// <summary>
	/// Returns to the main scene with the same game-scene teardown as ListenClothes.
	/// </summary>
	public void ListenBackToMain(RaycastHit2D p_hit)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			if(Application.loadedLevelName == "game")
			{
				Camera.main.GetComponent<GameManager>().StopAllCoroutines();
				Destroy(GameObject.Find("starholder"));
			}
			LoadLevel("main", false);
		}
	}

	/// <summary>
	/// Closes a popup whose PopUpTransition and ButtonManager sit on the button's parent.
	/// LoadSubMenu must have set that popup's parentManager, because isSubMenuOpen is cleared
	/// through it before the link is nulled. In the main scene all three MainMenu open flags are
	/// reset, whichever popup this was.
	/// </summary>
	public void ListenClose(RaycastHit2D p_hit, int p_transition)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			p_hit.transform.parent.GetComponent<PopUpTransition>().EndMe(p_transition);
			p_hit.transform.parent.GetComponent<ButtonManager>().parentManager.isSubMenuOpen = false;
			p_hit.transform.parent.GetComponent<ButtonManager>().parentManager = null;
			if(Application.loadedLevelName == "main")
			{
				Camera.main.GetComponent<MainMenu>().isOptionsOpen = false;
				Camera.main.GetComponent<MainMenu>().isStatsOpen = false;
				Camera.main.GetComponent<MainMenu>().isHelpOpen = false;
			}
		}
	}

	/// <summary>
	/// Closes the help popup, first resetting its background to index 0 so the next open starts
	/// there. It clears isSubMenuOpen through HelpManager's parentManager and leaves that reference
	/// in place.
	/// </summary>
	public void ListenCloseHelp(RaycastHit2D p_hit, int p_transition)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			p_hit.transform.parent.GetComponent<HelpManager>().ChangeBg(0);
			p_hit.transform.parent.GetComponent<PopUpTransition>().EndMe(p_transition);
			p_hit.transform.parent.GetComponent<HelpManager>().parentManager.isSubMenuOpen = false;
			if(Application.loadedLevelName == "main")
				Camera.main.GetComponent<MainMenu>().isHelpOpen = false;
		}
	}

	/// <summary>
	/// The free-money close button sits two levels below the popup, so PopUpTransition and
	/// ButtonManager are read from the grandparent. Otherwise it mirrors ListenClose, and it resets
	/// the ClothesMenu flag in the clothes scene.
	/// </summary>
	public void ListenCloseFreeMoney(RaycastHit2D p_hit, int p_transition)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			p_hit.transform.parent.parent.GetComponent<PopUpTransition>().EndMe(p_transition);
			p_hit.transform.parent.parent.GetComponent<ButtonManager>().parentManager.isSubMenuOpen = false;
			p_hit.transform.parent.parent.GetComponent<ButtonManager>().parentManager = null;
			
			if(Application.loadedLevelName == "clothes")
			{
				Camera.main.GetComponent<ClothesMenu>().isFreeMoneyOpen = false;
			}
		}
	}

	/// <summary>
	/// Asks the tagged FreeMoney component to download its text before the free-money popup opens,
	/// then flags the popup on ClothesMenu in the clothes scene.
	/// </summary>
	public void ListenFreeMoney(RaycastHit2D p_hit)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			GameObject.FindWithTag("FREEMONEY_TAG").GetComponent<FreeMoney>().DownloadText();
			LoadSubMenu("holder_free", PopUpTransition.TRANSITION_MAINEASE_IN);

			if(Application.loadedLevelName == "clothes")
			{
				Camera.main.GetComponent<ClothesMenu>().isFreeMoneyOpen = true;
			}
		}
	}

	/// <summary>
	/// Turns a keypad id into one character for the FreeMoney entry on the grandparent. Ids 0 to 9
	/// give digits and 10 to 15 give A to F, so id 12 appends "C". Any other id leaves l_input as
	/// string.Empty, and AddText receives that.
	/// </summary>
	public void ListenFreeMoneyInputButtons(RaycastHit2D p_hit, int p_inputId)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			String l_input = string.Empty;
			switch(p_inputId)
			{
			case 0:
				l_input = "0";
				break;
			case 1:
				l_input = "1";
				break;
			case 2:
				l_input = "2";
				break;
			case 3:
				l_input = "3";
				break;
			case 4:
				l_input = "4";
				break;
			case 5:
				l_input = "5";
				break;
			case 6:
				l_input = "6";
				break;
			case 7:
				l_input = "7";
				break;
			case 8:
				l_input = "8";
				break;
			case 9:
				l_input = "9";
				break;
			case 10:
				l_input = "A";
				break;
			case 11:
				l_input = "B";
				break;
			case 12:
				l_input = "C";
				break;
			case 13:
				l_input = "D";
				break;
			case 14:
				l_input = "E";
				break;
			case 15:
				l_input = "F";
				break;
			}

			FreeMoney l_fm = p_hit.transform.parent.parent.GetComponent<FreeMoney>();
			l_fm.AddText(l_input);
		}
	}

	/// <summary>
	/// Opens the page at once with Application.OpenURL, unlike ListenFacebook, which goes through
	/// the delayed OpenURL.
	/// </summary>
	public void ListenFreeMoneyFb(RaycastHit2D p_hit)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			Application.OpenURL("http://www.facebook.com/examplestudio");
		}
	}

	public void ListenFreeMoneyTw(RaycastHit2D p_hit)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			Application.OpenURL("http://twitter.com/examplestudio");
		}
	}

	/// <summary>
	/// Confirm here and DeleteText in ListenFreeMoneyBack both act on the FreeMoney component on
	/// the button's grandparent.
	/// </summary>
	public void ListenFreeMoneyOk(RaycastHit2D p_hit)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			p_hit.transform.parent.parent.GetComponent<FreeMoney>().Confirm();
		}
	}

	public void ListenFreeMoneyBack(RaycastHit2D p_hit)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			p_hit.transform.parent.parent.GetComponent<FreeMoney>().DeleteText();
		}
	}
	
	/// <summary>
	/// Flips background music on or off and shows the sprite for the new state, taken from the
	/// parent's OptionsManager.
	/// </summary>
	public void ListenBgm(RaycastHit2D p_hit)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			if(SoundManager.s_BGM)
			{
				SoundManager.SetBGM(false);
				p_hit.transform.parent.GetComponent<OptionsManager>().bgmSpriteRenderer.sprite = p_hit.transform.parent.GetComponent<OptionsManager>().spriteBgmOff;
			}
			else
			{
				SoundManager.SetBGM(true);
				p_hit.transform.parent.GetComponent<OptionsManager>().bgmSpriteRenderer.sprite = p_hit.transform.parent.GetComponent<OptionsManager>().spriteBgmOn;
			}
		}
	}

	/// <summary>
	/// Same toggle as ListenBgm, applied to sound effects.
	/// </summary>
	public void ListenSfx(RaycastHit2D p_hit)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			if(SoundManager.s_SFX)
			{
				SoundManager.SetSFX(false);
				p_hit.transform.parent.GetComponent<OptionsManager>().sfxSpriteRenderer.sprite = p_hit.transform.parent.GetComponent<OptionsManager>().spriteSfxOff;
			}
			else
			{
				SoundManager.SetSFX(true);
				p_hit.transform.parent.GetComponent<OptionsManager>().sfxSpriteRenderer.sprite = p_hit.transform.parent.GetComponent<OptionsManager>().spriteSfxOn;
			}
		}
	}

    /// <summary>
    /// Both social buttons open their page through OpenURL, so the link opens 0.13 seconds after
    /// the click.
    /// </summary>
    public void ListenFacebook(RaycastHit2D p_hit)
    {
        if(UniversalClick(p_hit.transform, ANIMATION_WOBBLE))
        {
            OpenURL("http://www.facebook.com/examplestudio");
        }
    }

    public void ListenTwitter(RaycastHit2D p_hit)
    {
        if(UniversalClick(p_hit.transform, ANIMATION_WOBBLE))
        {
            OpenURL("http://twitter.com/examplestudio");
        }
    }

	/// <summary>
	/// Resume button on the pause popup. Here parentManager is the one LoadSubMenu set on this
	/// popup's ButtonManager, so the opener's sub-menu flag is cleared.
	/// </summary>
	public void ListenPausePlay(RaycastHit2D p_hit)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			// Resuming eases out and sets s_state to STATE_READY. Music returns to full volume after
			// the pause lowered it to 0.25.
			p_hit.transform.parent.GetComponent<PopUpTransition>().EndMe(PopUpTransition.TRANSITION_EASE_OUT);
			parentManager.isSubMenuOpen = false;
			p_hit.transform.parent.GetComponent<PauseManager>().StopAnimateHint();
			GameManager.s_state = GameManager.STATE_READY;
			SoundManager.instance.bgmSrc.volume = 1.0f;
		}
	}

	/// <summary>
	/// Restarts the level. Money is written under the username plus "_MONEY" and saved before
	/// PlayerStats.InitializeValues runs, so the stored amount is the one held at the click. The
	/// reload passes true as its restart flag.
	/// </summary>
	public void ListenRestartLevel(RaycastHit2D p_hit)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			PlayerPrefs.SetString(Kongregate.username + "_MONEY", string.Empty + PlayerStats.s_money);
			PlayerPrefs.Save();

			PlayerStats.InitializeValues();
			if(Application.loadedLevelName == "game")
			{
				Camera.main.GetComponent<GameManager>().StopAllCoroutines();
				Destroy(GameObject.Find("starholder"));
			}
			LoadLevel("game", true);
		}
	}

	//INPUT

	public void ListenPause(Transform p_trans)
	{
		// Input version of the pause button: it skips the UniversalClick check and pauses only
		// while s_state is STATE_PLAY.
		UniversalBackdoorClick(p_trans, ANIMATION_WOBBLE);
		// UniversalBackdoorClick runs before this check, so it happens even when the game is not
		// in STATE_PLAY.
		if(GameManager.s_state != GameManager.STATE_PLAY)
			return;
	
		// Shows the pause holder's renderers, sets its shop indicator from whether anything is
		// affordable, and pauses the player's Controls, all before the popup transition starts.
		GameObject.Find("pauseholder").GetComponent<PauseManager>().ToggleRenderers(GameObject.Find("pauseholder").transform, true);
        bool l_isShoppable = CanBuyManager.Instance.CanBuySomething();
        GameObject.FindWithTag("PAUSE_TAG").GetComponent<PauseManager>().ChangeShopable(l_isShoppable);
        GameObject.FindWithTag("Player").GetComponent<Controls>().PauseMe();
        // Pausing sets s_state to STATE_PAUSED, which also makes a second pause call return early, and lowers
        // music to a quarter volume.
        LoadSubMenu("pauseholder", PopUpTransition.TRANSITION_EASE_IN);
        GameManager.s_state = GameManager.STATE_PAUSED;
        SoundManager.instance.bgmSrc.volume = 0.25f;
	}

	/// <summary>
	/// Click version of pausing. It takes the same steps as ListenPause(Transform), but only when
	/// UniversalClick accepts the hit and the state is STATE_PLAY.
	/// </summary>
	public void ListenPause(RaycastHit2D p_hit)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			if(GameManager.s_state != GameManager.STATE_PLAY)
				return;

			GameObject.Find("pauseholder").GetComponent<PauseManager>().ToggleRenderers(GameObject.Find("pauseholder").transform, true);
            bool l_isShoppable = CanBuyManager.Instance.CanBuySomething();
            GameObject.FindWithTag("PAUSE_TAG").GetComponent<PauseManager>().ChangeShopable(l_isShoppable);
			GameObject.FindWithTag("Player").GetComponent<Controls>().PauseMe();
			LoadSubMenu("pauseholder", PopUpTransition.TRANSITION_EASE_IN);
			GameManager.s_state = GameManager.STATE_PAUSED;
			SoundManager.instance.bgmSrc.volume = 0.25f;
		}
	}


	//MENU CLOTHES METHODS
	public void ListenTabClothes(RaycastHit2D p_hit, ClothesMenu p_cm)
	{
		// Returning before UniversalClick means the tab already shown gets no click handling. Tabs
		// 0, 1 and 2 are clothes, booster and shop.
		if(ClothesMenu.s_currTab == 0)
			return;

		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			p_cm.ChangeTab(0);
		}
	}

	public void ListenTabBooster(RaycastHit2D p_hit, ClothesMenu p_cm)
	{
		if(ClothesMenu.s_currTab == 1)
			return;

		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			p_cm.ChangeTab(1);
		}
	}

	public void ListenTabShop(RaycastHit2D p_hit, ClothesMenu p_cm)
	{
		if(ClothesMenu.s_currTab == 2)
			return;

		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			p_cm.ChangeTab(2);
		}
	}
	
	/// <summary>
	/// Buys one level of a booster and fills the next bar on the button's parent.
	/// </summary>
	public void ListenAddBar(RaycastHit2D p_hit, ClothesMenu.eAddBarType p_type)
	{
		//Preconditions
		switch(p_type)
		{
		// Each booster type has its own BoosterManager flag, and a false flag returns before the
		// click is handled. Other types pass straight through.
		case ClothesMenu.eAddBarType.jumpHeight:
			if(!BoosterManager.s_canBuy)
				return;
			break;
		case ClothesMenu.eAddBarType.dashPower:
			if(!BoosterManager.s_canBuyDashPower)
				return;
			break;
		case ClothesMenu.eAddBarType.dashTime:
			if(!BoosterManager.s_canBuyDashTime)
				return;
			break;
		case ClothesMenu.eAddBarType.glideExpertise:
			if(!BoosterManager.s_canBuyGlideExpertise)
				return;
			break;
		default:
			break;
		}

		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
			// Bars are found by name, bar1 to barN, under the parent's "bars" child, and an empty
			// bar has sortingOrder -1. The first empty bar is raised to 2, exactly one purchase is
			// made, and the loop breaks. With bar1 and bar2 at 2 and bar3 at -1, bar3 is filled.
			// When no bar is empty nothing is bought, yet the sound and UpdateCanIBuy still run.
			Transform l_bars = p_hit.transform.parent.FindChild("bars");
			for(int i=0; i<l_bars.childCount; i++)
			{
				if(l_bars.FindChild("bar" + (i+1)).GetComponent<SpriteRenderer>().sortingOrder == -1)
				{
					l_bars.FindChild("bar" + (i + 1)).GetComponent<SpriteRenderer>().sortingOrder = 2;
					
					switch(p_type)
					{
					case ClothesMenu.eAddBarType.jumpHeight:
						PlayerStats.BuyBooster();
						break;
					case ClothesMenu.eAddBarType.dashPower:
						PlayerStats.BuyDashPower();
						break;
					case ClothesMenu.eAddBarType.dashTime:
						PlayerStats.BuyDashTime();
						break;
					case ClothesMenu.eAddBarType.glideExpertise:
						PlayerStats.BuyGlideExpertise();
						break;
					default:
						break;
					}
					break;
				}
			}
			SoundManager.PlayNotificationSfx();
			Camera.main.GetComponent<ClothesMenu>().UpdateCanIBuy();
		}
	}

    /// <summary>
    /// Completes a clothes purchase. It plays the notification sound, marks the product bought,
    /// adds one to the given achievement counter, and charges p_price through
    /// PlayerStats.BuyClothes. It then refreshes ClothesMenu's affordability and the clothes
    /// holder's unlock state.
    /// </summary>
    private void BuyProduct(AchievementListener.eAchievementCheckers p_checker, int p_productId, int p_price)
    {
        SoundManager.PlayNotificationSfx();
        CanBuyManager.Instance.BuyProduct(p_productId);
        AchievementListener.instance.AddAchievementValue(1, p_checker);
        PlayerStats.BuyClothes(p_price);
        Camera.main.GetComponent<ClothesMenu>().UpdateCanIBuy();
        GameObject.FindWithTag("CLOTHES_HOLDER_TAG").GetComponent<ClothesManager>().CheckToUnlockClothes();
    }

	/// <summary>
	/// Style 1 is equipped with no purchase check. Styles 2 to 6 map to product and equip index 1
	/// to 5. An owned style is just equipped; an unowned one is bought and equipped only when money
	/// and level both reach its price and level constants. Otherwise the click does nothing.
	/// </summary>
	public void ListenBuyClothes(RaycastHit2D p_hit, ClothesMenu.eClothesType p_type)
	{
		if(UniversalClick(p_hit.transform,ANIMATION_WOBBLE))
		{
            GameObject l_clothesHolder = p_hit.transform.parent.gameObject;
			switch(p_type)
			{
			case ClothesMenu.eClothesType.clothesStyle1:
                l_clothesHolder.GetComponent<ClothesManager>().EquipMe(0);
				break;
			case ClothesMenu.eClothesType.clothesStyle2:
                if(CanBuyManager.Instance.GetProduct(1).isBought)
                {
                    l_clothesHolder.GetComponent<ClothesManager>().EquipMe(1);
                }
                else if(PlayerStats.s_money >= ClothesManager.PRICE_CLOTHES_1 && PlayerStats.s_level >= ClothesManager.LEVEL_CLOTHES_1)
                {
                    BuyProduct(AchievementListener.eAchievementCheckers.ACH_CLOTHES1, 1, ClothesManager.PRICE_CLOTHES_1);
                    l_clothesHolder.GetComponent<ClothesManager>().EquipMe(1);
                }
				break;
			case ClothesMenu.eClothesType.clothesStyle3:
                if(CanBuyManager.Instance.GetProduct(2).isBought)
                {
                    l_clothesHolder.GetComponent<ClothesManager>().EquipMe(2);
                }
                else if(PlayerStats.s_money >= ClothesManager.PRICE_CLOTHES_2 && PlayerStats.s_level >= ClothesManager.LEVEL_CLOTHES_2)
                {
                    BuyProduct(AchievementListener.eAchievementCheckers.ACH_CLOTHES2, 2, ClothesManager.PRICE_CLOTHES_2);
                    l_clothesHolder.GetComponent<ClothesManager>().EquipMe(2);
                }
				break;
            case ClothesMenu.eClothesType.clothesStyle4:
                if(CanBuyManager.Instance.GetProduct(3).isBought)
                {
                    l_clothesHolder.GetComponent<ClothesManager>().EquipMe(3);
                }
                else if(PlayerStats.s_money >= ClothesManager.PRICE_CLOTHES_3 && PlayerStats.s_level >= ClothesManager.LEVEL_CLOTHES_3)
                {
                    BuyProduct(AchievementListener.eAchievementCheckers.ACH_CLOTHES3, 3, ClothesManager.PRICE_CLOTHES_3);
                    l_clothesHolder.GetComponent<ClothesManager>().EquipMe(3);
                }
                break;
            case ClothesMenu.eClothesType.clothesStyle5:
                if(CanBuyManager.Instance.GetProduct(4).isBought)
                {
                    l_clothesHolder.GetComponent<ClothesManager>().EquipMe(4);
                }
                else if(PlayerStats.s_money >= ClothesManager.PRICE_CLOTHES_4 && PlayerStats.s_level >= ClothesManager.LEVEL_CLOTHES_4)
                {
                    BuyProduct(AchievementListener.eAchievementCheckers.ACH_CLOTHES4, 4, ClothesManager.PRICE_CLOTHES_4);
                    l_clothesHolder.GetComponent<ClothesManager>().EquipMe(4);
                }
                break;
            case ClothesMenu.eClothesType.clothesStyle6:
                if(CanBuyManager.Instance.GetProduct(5).isBought)
                {
                    l_clothesHolder.GetComponent<ClothesManager>().EquipMe(5);
                }
                else if(PlayerStats.s_money >= ClothesManager.PRICE_CLOTHES_5 && PlayerStats.s_level >= ClothesManager.LEVEL_CLOTHES_5)
                {
                    BuyProduct(AchievementListener.eAchievementCheckers.ACH_CLOTHES5, 5, ClothesManager.PRICE_CLOTHES_5);
                    l_clothesHolder.GetComponent<ClothesManager>().EquipMe(5);
                }
                break;
            default:
                break;
			}
		}
	}

    public void LoadLevel(string p_level, bool p_isRestart)
	{
		// Scene loads always go through the WaitLoadLevel coroutine rather than loading at once.
		StartCoroutine(WaitLoadLevel(p_level, p_isRestart));
	}

    /// <summary>
    /// Opens a link after a delay by starting LoadUrlHandler.
    /// </summary>
    public void OpenURL(String p_url)
    {
        StartCoroutine(LoadUrlHandler(p_url));
    }

    /// <summary>
    /// Opens a popup found by its object name. GameObject.Find returns only active objects, so the
    /// popup object must be active. The popup's own ButtonManager gets this instance as
    /// parentManager, letting its close handlers clear this instance's isSubMenuOpen.
    /// </summary>
    public void LoadSubMenu(String p_objName, int p_transition)
    {
        GameObject l_go = GameObject.Find(p_objName);
        l_go.GetComponent<ButtonManager>().parentManager = this;
        isSubMenuOpen = true;
        l_go.GetComponent<PopUpTransition>().StartMe(p_transition);
    }
}
