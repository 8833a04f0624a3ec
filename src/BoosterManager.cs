/*
 * Shows the four booster upgrades in the shop: their level bars, next price, and whether each can
 * be bought now. Start reads each saved level into the bars and price label of slots "1" to "4".
 * UpdateBoosterButton recomputes each button from PlayerStats, greying it when it is maxed or
 * unaffordable, and stores the results in the static s_canBuy flags.
 */
using UnityEngine;

public class BoosterManager : MonoBehaviour
{
	/// <summary>
	/// The next price is (level + 1) times this value, so 100 at level 0 and 1000 at level 9.
	/// </summary>
	public const int BOOSTER_START_PRICE = 100;

	public Renderer buyJumpHeightButton;
	public Renderer buyDashPowerButton;
	public Renderer buyDashTimeButton;
	public Renderer buyGlideExpertiseButton;

	/// <summary>
	/// s_canBuy belongs to the jump height button; the other three flags follow their names.
	/// </summary>
	public static bool s_canBuy = false;
	public static bool s_canBuyDashPower;
	public static bool s_canBuyDashTime;
	public static bool s_canBuyGlideExpertise;

	void InitBars(int p_child, string p_type)
	{
		Transform barParent = transform.FindChild(""+p_child).FindChild("bars");
		int startPrice = 1;
		// The level is saved per user under the type key; a missing key counts as level 0.
		int currentValue = PlayerPrefs.GetInt(Kongregate.username +"_"+p_type, 0);
		for(int i = 0; i < currentValue; i++)
		{
			// Lights bars bar1 up to bar(level), so the slot needs at least as many bar children
			// as the saved level.
			barParent.FindChild("bar"+ (i+1)).GetComponent<SpriteRenderer>().renderer.sortingOrder = 2;
			startPrice++;
		}
		barParent.transform.parent.FindChild("price").FindChild("normal").GetComponent<TextMesh>().text = ""+ (startPrice * BOOSTER_START_PRICE);
	}

	void Start()
	{
		InitBars(1, "JUMP_POWER");
		InitBars(2, "DASH_POWER");
		InitBars(3, "DASH_TIME");
		InitBars(4, "GLIDE_POWER");
	}

	bool UpdatePowerUp(SpriteRenderer p_renderer, float p_val)
	{
		// p_val becomes the next level. A current value of 4 gives 5 and a price of 500. A current
		// value of 10 gives 11, which is over the cap of 10, so the button greys and its price
		// label is left unchanged.
		p_val++;
		if(p_val < 0)
		{
			p_renderer.color = new Color(0.5F, 0.5F, 0.5F);
			return false;
		}
		else if(p_val > 10)
		{
			p_renderer.color = new Color(0.5F, 0.5F, 0.5F);
			return false;
		}

		p_renderer.transform.parent.FindChild("price").FindChild("normal").GetComponent<TextMesh>().text = ""+ (int)(p_val * BOOSTER_START_PRICE);
		if(PlayerStats.s_money < (p_val) * BOOSTER_START_PRICE)
		{
			p_renderer.color = new Color(0.5F, 0.5F, 0.5F);
			return false;
		}

		p_renderer.color = Color.white;
		return true;
	}

	public void UpdateBoosterButton()
	{
		s_canBuy = UpdatePowerUp(buyJumpHeightButton.GetComponent<SpriteRenderer>(), PlayerStats.s_addJumpPower);
		s_canBuyDashPower = UpdatePowerUp(buyDashPowerButton.GetComponent<SpriteRenderer>(), PlayerStats.s_addDashPower);
		s_canBuyDashTime = UpdatePowerUp(buyDashTimeButton.GetComponent<SpriteRenderer>(), PlayerStats.s_addDashTime);
		s_canBuyGlideExpertise = UpdatePowerUp(buyGlideExpertiseButton.GetComponent<SpriteRenderer>(), PlayerStats.s_addGlide);

		Debug.Log("BOOSTER: "+ PlayerStats.s_addGlide +" "+ PlayerStats.s_addJumpPower);
	}
}
