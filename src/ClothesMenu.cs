/*
 * Drives a shop screen with a clothes tab and a booster tab. ChangeTab switches the two tab
 * holders and refreshes the tab's manager. UpdateCanIBuy asks CanBuyManager which of six outfits
 * can be bought or equipped and which of four upgrades can be bought, caches those flags, dims the
 * buttons and sets badge draw order. Start opens the clothes tab, computes the flags and fills the
 * price and level labels. Each frame, Update hands Listeners to ListenerHandler unless a submenu
 * is open, and Listeners routes the button under the pointer to a Listen handler, gated by the
 * cached flags.
 */
using UnityEngine;

public class ClothesMenu : ButtonManager
{
	#region Enums

	/// <summary>
	/// One value per outfit button, in button order; Listeners passes the value that matches the
	/// hit button to ListenBuyClothes.
	/// </summary>
	public enum eClothesType
	{
		clothesStyle1,
		clothesStyle2,
		clothesStyle3,
		clothesStyle4,
		clothesStyle5,
		clothesStyle6
	}

	public enum eEggType
	{
		eggNormal,
		eggNormal2,
		eggNormal3,
		eggUncommon,
		eggUncommon2,
		eggUncommon3,
		eggRare,
		eggRare2,
		eggRare3,
		eggMagicBox
	}

    /// <summary>
    /// Order matches canIBuyPower1 to canIBuyPower4 and the four add-bar buttons, so jumpHeight
    /// pairs with addBarButton.
    /// </summary>
    public enum eAddBarType
    {
        jumpHeight,
        dashPower,
        dashTime,
        glideExpertise
    }

	#endregion

	// CURRENT TAB
	public static int s_currTab = TAB_CLOTHES;

	// TABS
	public const int TAB_CLOTHES = 0;
	/// <summary>
	/// Values 0 to 3. Only CLOTHES, BOOSTER and NONE have cases in ChangeTab and Listeners.
	/// </summary>
	public const int TAB_BOOSTER = 1;
	public const int TAB_SHOP = 2;
	public const int TAB_NONE = 3;

	#region Game Objects

	/// <summary>
	/// Listeners compares these by reference with the object the raycast hit, so each must be the
	/// GameObject that carries the 2D collider.
	/// </summary>
	public GameObject backToMainButton;
	public GameObject upgradesButton;
	public GameObject clothesButton;
    public GameObject addBarButton;
    public GameObject addBarDashPowerButton;
    public GameObject addBarDashTimeButton;
    public GameObject addBarGlideButton;
    public GameObject clothesStyleButton;
	public GameObject clothesStyle2Button;
	public GameObject clothesStyle3Button;
	public GameObject clothesStyle4Button;
    public GameObject clothesStyle5Button;
    public GameObject clothesStyle6Button;
    public GameObject freeMoneyButton;

	// TABS
	public GameObject m_clothesGo;
	/// <summary>
	/// Tab holders. ChangeTab activates at most one of them at a time.
	/// </summary>
	public GameObject m_boosterGo;

	#endregion

    #region Can I Buy?

    /// <summary>
    /// Cached purchase flags for the four upgrades. Only UpdateCanIBuy refreshes them, and it uses
    /// ids 101 to 104.
    /// </summary>
    public bool canIBuyPower1;
    public bool canIBuyPower2;
    public bool canIBuyPower3;
    public bool canIBuyPower4;

	// CAN I BUY?
	public bool canIBuyClothes1;
    /// <summary>
    /// Outfit flags use ids 0 to 5, which map to buttons 1 to 6.
    /// </summary>
    public bool canIBuyClothes2;
    public bool canIBuyClothes3;
    public bool canIBuyClothes4;
    public bool canIBuyClothes5;
    public bool canIBuyClothes6;

	// CAN I EQUIP?
	public bool canIEquipClothes1;
    /// <summary>
    /// A button accepts a click if either its buy flag or its equip flag is set.
    /// </summary>
    public bool canIEquipClothes2;
    public bool canIEquipClothes3;
    public bool canIEquipClothes4;
    public bool canIEquipClothes5;
    public bool canIEquipClothes6;

	#endregion

	public bool isFreeMoneyOpen;

	/// <summary>
	/// The chosen tab's button is drawn white and the other is tinted half grey; true marks the
	/// upgrades tab as chosen.
	/// </summary>
	public void HighLightTab (bool p_isUpgrades)
	{
		if (p_isUpgrades == false)
		{
			upgradesButton.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
			clothesButton.GetComponent<SpriteRenderer>().color = Color.white;
		}

		else
		{
			upgradesButton.GetComponent<SpriteRenderer>().color = Color.white;
			clothesButton.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
		}
	}

	public void DarkenClothes(GameObject p_go)
	{
		// The half-grey tint is the same shade HighLightTab uses for the tab that is not chosen.
		p_go.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
	}

	public void NormalHighlightClothes(GameObject p_go)
	{
		p_go.GetComponent<SpriteRenderer>().color = Color.white;
	}

	// UPDATE CAN I BUY
	public void UpdateCanIBuy ()
	{
		// CLOTHES BUY
		canIBuyClothes1 = CanBuyManager.Instance.CanIBuyThis(0);
        // Each flag is a separate CanBuyManager query, so the cached values stay stale until this
        // method runs again.
        canIBuyClothes2 = CanBuyManager.Instance.CanIBuyThis(1);
        canIBuyClothes3 = CanBuyManager.Instance.CanIBuyThis(2);
        canIBuyClothes4 = CanBuyManager.Instance.CanIBuyThis(3);
        canIBuyClothes5 = CanBuyManager.Instance.CanIBuyThis(4);
		canIBuyClothes6 = CanBuyManager.Instance.CanIBuyThis(5);

		// CLOTHES EQUIP
		canIEquipClothes1 = CanBuyManager.Instance.CanIEquipThis(0);
        canIEquipClothes2 = CanBuyManager.Instance.CanIEquipThis(1);
        canIEquipClothes3 = CanBuyManager.Instance.CanIEquipThis(2);
        canIEquipClothes4 = CanBuyManager.Instance.CanIEquipThis(3);
        canIEquipClothes5 = CanBuyManager.Instance.CanIEquipThis(4);
		canIEquipClothes6 = CanBuyManager.Instance.CanIEquipThis(5);

        // BARS BUY
        canIBuyPower1 = CanBuyManager.Instance.CanIBuyThis(101);
        // Upgrade ids start at 101, which keeps them apart from outfit ids 0 to 5.
        canIBuyPower2 = CanBuyManager.Instance.CanIBuyThis(102);
        canIBuyPower3 = CanBuyManager.Instance.CanIBuyThis(103);
        canIBuyPower4 = CanBuyManager.Instance.CanIBuyThis(104);

        #region Clothes Normal

		// A button is dimmed only when the outfit can be neither bought nor equipped. An owned
		// outfit that can be equipped stays white.
		if (canIBuyClothes1 == false && canIEquipClothes1 == false)
			DarkenClothes (clothesStyleButton);
		else
			NormalHighlightClothes (clothesStyleButton);

        #endregion

        #region Clothes 2

        if (canIBuyClothes2 == false && canIEquipClothes2 == false)
            DarkenClothes (clothesStyle2Button);
        else
            NormalHighlightClothes(clothesStyle2Button);

        #endregion

        #region Clothes 3

        if (canIBuyClothes3 == false && canIEquipClothes3 == false)
            DarkenClothes (clothesStyle3Button);
        else
            NormalHighlightClothes(clothesStyle3Button);

        #endregion

        #region Clothes 4

        if (canIBuyClothes4 == false && canIEquipClothes4 == false)
            DarkenClothes (clothesStyle4Button);
        else
            NormalHighlightClothes(clothesStyle4Button);

        #endregion

        #region Clothes 5

        if (canIBuyClothes5 == false && canIEquipClothes5 == false)
            DarkenClothes (clothesStyle5Button);
        else
            NormalHighlightClothes(clothesStyle5Button);

        #endregion

        #region Clothes 6

        if (canIBuyClothes6 == false && canIEquipClothes6 == false)
			DarkenClothes (clothesStyle6Button);
		else
			NormalHighlightClothes(clothesStyle6Button);

        #endregion

        #region Let's see if there is some clothes to buy or equip

        if (canIBuyClothes1 || canIBuyClothes2 || canIBuyClothes3 || canIBuyClothes4 || canIBuyClothes5 || canIBuyClothes6 && !canIEquipClothes1 && !canIEquipClothes2 && !canIEquipClothes3 && !canIEquipClothes4 && !canIEquipClothes5)
        {
            // Child 0 of the clothes tab button is the badge. It is drawn at order 5 here and at
            // -1 otherwise.
            clothesButton.transform.GetChild(0).renderer.sortingOrder = 5;
        }
        else
        {
            clothesButton.transform.GetChild(0).renderer.sortingOrder = -1;
        }

        #endregion

        #region Let's see if there is some upgrades to buy

        // The upgrades badge is raised to order 5 if any one of the four upgrades can be bought,
        // and lowered to -1 otherwise.
        if (canIBuyPower1 || canIBuyPower2 || canIBuyPower3|| canIBuyPower4)
        {
            upgradesButton.transform.GetChild(0).renderer.sortingOrder = 5;
        }
        else
        {
            upgradesButton.transform.GetChild(0).renderer.sortingOrder = -1;
        }

        #endregion
	}

	/// <summary>
	/// Walks the fixed path shophandler/holder_clothes/clothes and writes each outfit's
	/// ClothesManager price and level into requirements1 to requirements6. If any object on the
	/// path is missing, a NullReferenceException is thrown.
	/// </summary>
	private void UpdateClothesText ()
	{
		Transform l_clothesPage = GameObject.Find ("shophandler").transform.FindChild ("holder_clothes").FindChild ("clothes");

		// Concatenating with "" turns the numeric constant into the label's string.
		l_clothesPage.FindChild ("requirements1").FindChild ("normal").GetComponent<TextMesh>().text = "" + ClothesManager.PRICE_CLOTHES_0;
		l_clothesPage.FindChild ("requirements1").FindChild ("level").GetComponent<TextMesh>().text = "" + ClothesManager.LEVEL_CLOTHES_0;

		l_clothesPage.FindChild ("requirements2").FindChild ("normal").GetComponent<TextMesh>().text = "" + ClothesManager.PRICE_CLOTHES_1;
		l_clothesPage.FindChild ("requirements2").FindChild ("level").GetComponent<TextMesh>().text = "" + ClothesManager.LEVEL_CLOTHES_1;

		l_clothesPage.FindChild ("requirements3").FindChild ("normal").GetComponent<TextMesh>().text = "" + ClothesManager.PRICE_CLOTHES_2;
		l_clothesPage.FindChild ("requirements3").FindChild ("level").GetComponent<TextMesh>().text = "" + ClothesManager.LEVEL_CLOTHES_2;

		l_clothesPage.FindChild ("requirements4").FindChild ("normal").GetComponent<TextMesh>().text = "" + ClothesManager.PRICE_CLOTHES_3;
		l_clothesPage.FindChild ("requirements4").FindChild ("level").GetComponent<TextMesh>().text = "" + ClothesManager.LEVEL_CLOTHES_3;
        
        l_clothesPage.FindChild ("requirements5").FindChild ("normal").GetComponent<TextMesh>().text = "" + ClothesManager.PRICE_CLOTHES_4;
        l_clothesPage.FindChild ("requirements5").FindChild ("level").GetComponent<TextMesh>().text = "" + ClothesManager.LEVEL_CLOTHES_4;

        l_clothesPage.FindChild ("requirements6").FindChild ("normal").GetComponent<TextMesh>().text = "" + ClothesManager.PRICE_CLOTHES_5;
        l_clothesPage.FindChild ("requirements6").FindChild ("level").GetComponent<TextMesh>().text = "" + ClothesManager.LEVEL_CLOTHES_5;
	}

	// START
	private void Start ()
	{
		// The clothes tab is opened before the flags are computed, so
		// ClothesManager.CheckToUnlockClothes runs before CanBuyManager is queried.
		Initialize ();

		s_currTab = TAB_CLOTHES;
		ChangeTab(s_currTab);

		UpdateCanIBuy ();
		UpdateClothesText ();

		isFreeMoneyOpen = false;
	}

	// CHANGE THE CURRENT TAB
	public void ChangeTab (int p_tab)
	{
		// Every tab change resets the swipe entry to 0, so IndicatorHandler lights its first dot
		// on its next Update.
		SwipeManager.s_currentEntry = 0;
		s_currTab = p_tab;

		switch (p_tab)
		{
			// CLOTHES TAB
			case TAB_CLOTHES:
				m_clothesGo.SetActive (true);
				m_boosterGo.SetActive (false);
                // The clothes holder is looked up by tag on every switch, which lets
                // ClothesManager unlock outfits before the tab is shown.
                GameObject.FindWithTag("CLOTHES_HOLDER_TAG").GetComponent<ClothesManager>().CheckToUnlockClothes();
				HighLightTab (false);
				break;

			// BOOSTERS TAB
			case TAB_BOOSTER:
				m_clothesGo.SetActive (false);
				m_boosterGo.SetActive (true);
				// The booster holder is found by name, and its buttons are refreshed each time
				// this tab opens.
				GameObject.Find ("holder_booster").GetComponent<BoosterManager>().UpdateBoosterButton ();

				HighLightTab (true);
				break;

			// NOTHING
			case TAB_NONE:
				m_clothesGo.SetActive (false);
				m_boosterGo.SetActive (false);
				break;
		}
	}

	// RETRIEVE BUTTON INPUTS
	private void Listeners ()
	{
		// A zero direction turns the raycast into a point test at the pointer's world position, so
		// it returns the 2D collider under the cursor.
		RaycastHit2D t_rayCast = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);

		// RaycastHit2D converts to true only when something was hit.
		if (t_rayCast)
		{
			// GO THAT WE HIT
			GameObject t_go = t_rayCast.transform.gameObject;

			// BACK TO MAIN POINT
			if (t_go == backToMainButton)
				ListenBackToMain (t_rayCast);

			// UPGRADES TAB
			else if (t_go == upgradesButton)
				ListenTabBooster (t_rayCast, this);

			// CLOTHES TAB
			else if (t_go == clothesButton)
				ListenTabClothes (t_rayCast, this);

			// FREE MONEY
			else if (t_go == freeMoneyButton)
				ListenFreeMoney (t_rayCast);

			// CLOTHES MENU
			switch (s_currTab)
			{
			// The switch runs after the navigation checks whether or not one of them matched, and
			// it reads s_currTab as it stands at that moment.
			case TAB_CLOTHES:
				// A break inside these ifs leaves the whole switch. If a hit outfit can be neither
				// bought nor equipped, control falls through the remaining ifs, none of which
				// match, and reaches the final break. For example, a locked style 2 calls nothing.
				if (t_go == clothesStyleButton)
				{
					if (canIBuyClothes1 || canIEquipClothes1)
					{
						ListenBuyClothes (t_rayCast, eClothesType.clothesStyle1);
						break;
					}
				}
				if (t_go == clothesStyle2Button)
				{
					if (canIBuyClothes2 || canIEquipClothes2)
					{
						ListenBuyClothes (t_rayCast, eClothesType.clothesStyle2);
						break;
					}
				}
				if (t_go == clothesStyle3Button)
				{
					if (canIBuyClothes3 || canIEquipClothes3)
					{
						ListenBuyClothes (t_rayCast, eClothesType.clothesStyle3);
						break;
					}
				}
				if (t_go == clothesStyle4Button)
				{
					if (canIBuyClothes4 || canIEquipClothes4)
					{
						ListenBuyClothes (t_rayCast, eClothesType.clothesStyle4);
						break;
					}
				}
                if (t_go == clothesStyle5Button)
                {
                    if (canIBuyClothes5 || canIEquipClothes5)
                    {
                        ListenBuyClothes (t_rayCast, eClothesType.clothesStyle5);
                        break;
                    }
                }
                if (t_go == clothesStyle6Button)
                {
                    if (canIBuyClothes6 || canIEquipClothes6)
                    {
                        ListenBuyClothes (t_rayCast, eClothesType.clothesStyle6);
                        break;
                    }
                }

				break;

			// BOOSTER MENU
			case TAB_BOOSTER:
                // The else-if chain makes at most one ListenAddBar call, and only if that
                // upgrade's cached flag allows purchase.
                if (t_go == addBarButton && canIBuyPower1)
				{
                    ListenAddBar (t_rayCast, eAddBarType.jumpHeight);
                }
                else if (t_go == addBarDashPowerButton && canIBuyPower2)
                {
                    ListenAddBar (t_rayCast, eAddBarType.dashPower);
                }
                else if (t_go == addBarDashTimeButton && canIBuyPower3)
                {
                    ListenAddBar (t_rayCast, eAddBarType.dashTime);
                }
                else if (t_go == addBarGlideButton && canIBuyPower4)
                {
                    ListenAddBar (t_rayCast, eAddBarType.glideExpertise);
                }
				break;

			// DO NOTHING
			case TAB_NONE:
				break;
			}
		}
	}

	// UPDATE
	private void Update ()
	{
		// Clicks on the shop are ignored while a submenu is open.
		if (isSubMenuOpen == true)
			return;

		// Listeners is wrapped in a TouchListener delegate so that ListenerHandler decides when
		// the raycast runs.
		ListenerHandler (new ButtonHandler.TouchListener (Listeners));
	}
}
