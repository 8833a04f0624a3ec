/*
 * Drives the outfit shop, whose outfits are children named "1" to "6", each one more than its
 * CanBuyManager product id (0 to 5). Start restores the saved equipped outfit, sets the buyable
 * badges and refreshes the egg quantity display. EquipMe moves the equipped marker, and
 * CheckToUnlockClothes clears the locks on bought outfits and re-checks the badges. The badge
 * logic calls CanBuyManager.Instance.GetProduct, so the products must be initialised first.
 */
using UnityEngine;

public class ClothesManager : MonoBehaviour
{
	/// <summary>
	/// Each outfit needs both the player level and the money shown; outfit 0 is free and always
	/// owned.
	/// </summary>
	public const int PRICE_CLOTHES_0 = 0;
	public const int LEVEL_CLOTHES_0 = 0;
	
	public const int PRICE_CLOTHES_1 = 100;
	public const int LEVEL_CLOTHES_1 = 5;
	
	public const int PRICE_CLOTHES_2 = 300;
	public const int LEVEL_CLOTHES_2 = 10;
	
	public const int PRICE_CLOTHES_3 = 600;
	public const int LEVEL_CLOTHES_3 = 15;
	
	public const int PRICE_CLOTHES_4 = 1000;
	public const int LEVEL_CLOTHES_4 = 20;
	
	public const int PRICE_CLOTHES_5 = 2000;
	public const int LEVEL_CLOTHES_5 = 25;

	/// <summary>
	/// Counts outfit 0 too, so ids run from 0 to 5.
	/// </summary>
	public const int CLOTHES_COUNT = 6;

	int m_equippedClothes;

	/// <summary>
	/// Calls ChangeClothes only for p_index. An index outside 0 to 5 hides every marker and equips
	/// nothing.
	/// </summary>
	public void EquipMe(int p_index)
	{
		for(int i = 0; i < CLOTHES_COUNT; i++)
		{
			if(i == p_index)
			{
				PlayerStats.ChangeClothes(i);
				transform.FindChild(""+ (i+1)).FindChild("equiped").renderer.enabled = true;
			}
			else
			{
				transform.FindChild(""+ (i+1)).FindChild("equiped").renderer.enabled = false;
			}
		}
	}

	public void UnlockClothes()
	{
		UnlockClothes(false);
	}

	/// <summary>
	/// Outfits 1 to 5 are checked. When level and money are enough, the buyable badge is drawn at
	/// sorting order 3 if the outfit is unbought, or at -1 if it is bought. When either falls
	/// short, the badge is hidden only if p_checkAgain is true and is otherwise left as it was.
	/// Outfit 0 is never touched.
	/// </summary>
	public void UnlockClothes(bool p_checkAgain)
	{
		// 6th
		if(PlayerStats.s_level >= LEVEL_CLOTHES_5 && PlayerStats.s_money >= PRICE_CLOTHES_5)
		{
			if(CanBuyManager.Instance.GetProduct(5).isBought == true)
			{
				transform.FindChild("6").FindChild("buyable").GetComponent<SpriteRenderer>().renderer.sortingOrder = -1;
			}
			else
			{
				transform.FindChild("6").FindChild("buyable").GetComponent<SpriteRenderer>().renderer.sortingOrder = 3;
			}
		}
		else if(p_checkAgain == true)
		{
			transform.FindChild("6").FindChild("buyable").GetComponent<SpriteRenderer>().renderer.sortingOrder = -1;
		}

		// 5th
		if(PlayerStats.s_level >= LEVEL_CLOTHES_4 && PlayerStats.s_money >= PRICE_CLOTHES_4)
		{
			if(CanBuyManager.Instance.GetProduct(4).isBought == true)
			{
				transform.FindChild("5").FindChild("buyable").GetComponent<SpriteRenderer>().renderer.sortingOrder = -1;
			}
			else
			{
				transform.FindChild("5").FindChild("buyable").GetComponent<SpriteRenderer>().renderer.sortingOrder = 3;
			}
		}
		else if(p_checkAgain == true)
		{
			transform.FindChild("5").FindChild("buyable").GetComponent<SpriteRenderer>().renderer.sortingOrder = -1;
		}
		
		// 4th
		if(PlayerStats.s_level >= LEVEL_CLOTHES_3 && PlayerStats.s_money >= PRICE_CLOTHES_3)
		{
			if(CanBuyManager.Instance.GetProduct(3).isBought == true)
			{
				transform.FindChild("4").FindChild("buyable").GetComponent<SpriteRenderer>().renderer.sortingOrder = -1;
			}
			else
			{
				transform.FindChild("4").FindChild("buyable").GetComponent<SpriteRenderer>().renderer.sortingOrder = 3;
			}
		}
		else if(p_checkAgain == true)
		{
			transform.FindChild("4").FindChild("buyable").GetComponent<SpriteRenderer>().renderer.sortingOrder = -1;
		}
		
		// 3rd
		if(PlayerStats.s_level >= LEVEL_CLOTHES_2 && PlayerStats.s_money >= PRICE_CLOTHES_2)
		{
			if(CanBuyManager.Instance.GetProduct(2).isBought == true)
			{
				transform.FindChild("3").FindChild("buyable").GetComponent<SpriteRenderer>().renderer.sortingOrder = -1;
			}
			else
			{
				transform.FindChild("3").FindChild("buyable").GetComponent<SpriteRenderer>().renderer.sortingOrder = 3;
			}
		}
		else if(p_checkAgain == true)
		{
			transform.FindChild("3").FindChild("buyable").GetComponent<SpriteRenderer>().renderer.sortingOrder = -1;
		}
		
		// 2nd
		if(PlayerStats.s_level >= LEVEL_CLOTHES_1 && PlayerStats.s_money >= PRICE_CLOTHES_1)
		{
			if(CanBuyManager.Instance.GetProduct(1).isBought == true)
			{
				transform.FindChild("2").FindChild("buyable").GetComponent<SpriteRenderer>().renderer.sortingOrder = -1;
			}
			else
			{
				transform.FindChild("2").FindChild("buyable").GetComponent<SpriteRenderer>().renderer.sortingOrder = 3;
			}
		}
		else if(p_checkAgain == true)
		{
			transform.FindChild("2").FindChild("buyable").GetComponent<SpriteRenderer>().renderer.sortingOrder = -1;
		}
	}

	public void CheckToUnlockClothes()
	{
		// Starts at 1 because outfit 0 has no lock to clear.
		for(int j = 1; j < CLOTHES_COUNT; j++)
		{
			if(CanBuyManager.Instance.GetProduct(j).isBought == true)
			{
				transform.FindChild(""+ (j+1)).FindChild("locked").renderer.enabled = false;
			}
		}

		// Passing true hides the badges of outfits that are no longer affordable, for example
		// after money was spent.
		UnlockClothes(true);
	}

	void Start()
	{
		// Defaults to outfit 0 when nothing was saved for this user.
		m_equippedClothes = PlayerPrefs.GetInt(Kongregate.username +"_PLAYER_EQUIPED_CLOTHES", 0);
		EquipMe(m_equippedClothes);
		UnlockClothes();

		// The scene must contain an object tagged EGG_QUANTITY with an EggQuantityManager.
		GameObject objectEggQuantity = GameObject.FindWithTag("EGG_QUANTITY");
		objectEggQuantity.GetComponent<EggQuantityManager>().UpdateEggQuantity();
	}
}
