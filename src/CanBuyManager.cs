/*
 * Keeps an in-memory list of every shop product, six outfits and four boosters, and answers
 * whether the player can buy or equip each one. InitProducts must be called on the lazily created
 * Instance before the list is used. Until then the Can methods return false, while GetProduct and
 * BuyProduct need the list. Bought state and booster levels are read from PlayerPrefs keys
 * prefixed with Kongregate.username, and BuyProduct writes outfit purchases back.
 */
using UnityEngine;
using System.Collections.Generic;

public class CanBuyManager {

	public class Product
	{
		public int id;
		public int price;
		public int level;
		public bool isBought;
	}

	static CanBuyManager instance;
	/// <summary>
	/// Ids 0 to 5 are outfits and ids 101 to 104 are boosters; InitProducts adds each id once.
	/// </summary>
	public List<Product> productList;

	/// <summary>
	/// The instance is created on first access with productList still null.
	/// </summary>
	public static CanBuyManager Instance
	{
		get
		{
			if(instance == null)
				instance = new CanBuyManager();
			return instance;
		}
	}

	/// <summary>
	/// Uses the same price rule as BoosterManager's bar setup but touches no bars. A saved level of
	/// 3 gives (3 + 1) × 100 = 400.
	/// </summary>
	int InitBars(string p_type)
	{
		int startPrice = 1;
		int currentValue = PlayerPrefs.GetInt(Kongregate.username +"_"+p_type, 0);
		for(int i = 0; i < currentValue; i++)
		{
			startPrice++;
		}
		return startPrice * BoosterManager.BOOSTER_START_PRICE;
	}

	public void InitProducts()
	{
		productList = new List<Product>();
		Product product;

		product = new Product();
		product.id = 0;
		product.price = ClothesManager.PRICE_CLOTHES_0;
		product.level = ClothesManager.LEVEL_CLOTHES_0;
		// The starting outfit is always owned.
		product.isBought = true;
		
		productList.Add(product);

		product = new Product();
		product.id = 1;
		product.price = ClothesManager.PRICE_CLOTHES_1;
		product.level = ClothesManager.LEVEL_CLOTHES_1;
		// Outfit ids 1..5 take their price and level from the PRICE_/LEVEL_CLOTHES constants in
		// ClothesManager.
		product.isBought = PlayerPrefs.GetInt(Kongregate.username +"_IS_CLOTHES_BOUGHT_1", 0) == 1 ? true : false;
		
		productList.Add(product);

		product = new Product();
		product.id = 2;
		product.price = ClothesManager.PRICE_CLOTHES_2;
		product.level = ClothesManager.LEVEL_CLOTHES_2;
		product.isBought = PlayerPrefs.GetInt(Kongregate.username +"_IS_CLOTHES_BOUGHT_2", 0) == 1 ? true : false;
		
		productList.Add(product);

		product = new Product();
		product.id = 3;
		product.price = ClothesManager.PRICE_CLOTHES_3;
		product.level = ClothesManager.LEVEL_CLOTHES_3;
		product.isBought = PlayerPrefs.GetInt(Kongregate.username +"_IS_CLOTHES_BOUGHT_3", 0) == 1 ? true : false;
		
		productList.Add(product);

		product = new Product();
		product.id = 4;
		product.price = ClothesManager.PRICE_CLOTHES_4;
		product.level = ClothesManager.LEVEL_CLOTHES_4;
		product.isBought = PlayerPrefs.GetInt(Kongregate.username +"_IS_CLOTHES_BOUGHT_4", 0) == 1 ? true : false;
		
		productList.Add(product);

		product = new Product();
		product.id = 5;
		product.price = ClothesManager.PRICE_CLOTHES_5;
		product.level = ClothesManager.LEVEL_CLOTHES_5;
		product.isBought = PlayerPrefs.GetInt(Kongregate.username +"_IS_CLOTHES_BOUGHT_5", 0) == 1 ? true : false;
		
		productList.Add(product);


		product = new Product();
		product.id = 101;
		product.price = InitBars("JUMP_POWER");
		// Level 0 means boosters are gated only by money.
		product.level = 0;
		// A booster counts as bought once its saved level reaches 10, which removes it from
		// CanBuySomething.
		product.isBought = PlayerPrefs.GetInt(Kongregate.username +"_JUMP_POWER", 0) >= 10 ? true : false;
		
		productList.Add(product);

		product = new Product();
		product.id = 102;
		product.price = InitBars("DASH_POWER");
		product.level = 0;
		product.isBought = PlayerPrefs.GetInt(Kongregate.username +"_DASH_POWER", 0) >= 10 ? true : false;
		
		productList.Add(product);

		product = new Product();
		product.id = 103;
		product.price = InitBars("DASH_TIME");
		product.level = 0;
		product.isBought = PlayerPrefs.GetInt(Kongregate.username +"_DASH_TIME", 0) >= 10 ? true : false;
		
		productList.Add(product);

		product = new Product();
		product.id = 104;
		product.price = InitBars("GLIDE_POWER");
		product.level = 0;
		product.isBought = PlayerPrefs.GetInt(Kongregate.username +"_GLIDE_POWER", 0) >= 10 ? true : false;
		
		productList.Add(product);
	}

	public bool CanBuySomething()
	{
		if(productList == null)
			return false;

		foreach(Product product in productList)
		{
			if(product.isBought == true)
				continue;

			// An unbought product is buyable when both money and player level reach its numbers.
			// At level 12 with 350 money, outfit 2 (300, level 10) passes and outfit 3 (600, level
			// 15) fails.
			if(PlayerStats.s_money >= product.price
			&& PlayerStats.s_level >= product.level)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// An unknown id or an already bought product gives false.
	/// </summary>
	public bool CanIBuyThis(int p_id)
	{
		if(productList == null)
			return false;

		foreach(Product product in productList)
		{
			if(product.id != p_id)
				continue;

			if(product.isBought == true)
				continue;
			
			if(PlayerStats.s_money >= product.price
			&& PlayerStats.s_level >= product.level)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// True only for a listed id that is bought; for a booster that means its level has reached 10.
	/// </summary>
	public bool CanIEquipThis(int p_id)
	{
		if(productList == null)
			return false;
		
		foreach(Product product in productList)
		{
			if(product.id != p_id)
				continue;
			
			if(product.isBought == true)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Returns null when no product has the id; productList must already exist.
	/// </summary>
	public Product GetProduct(int p_id)
	{
		Product product = null;
		foreach(Product tempProduct in productList)
		{
			if(tempProduct.id == p_id)
			{
				product = tempProduct;
				break;
			}
		}

		return product;
	}

	/// <summary>
	/// Records a purchase but neither deducts money nor checks CanIBuyThis. The outfit cases mark
	/// the product bought and save the key at once. The booster cases only reload the price from
	/// the saved level, so the new level must be saved first, and their isBought keeps its
	/// InitProducts value.
	/// </summary>
	public void BuyProduct(int p_id)
	{
		switch(p_id)
		{
		// The starting outfit is already owned, so there is nothing to record.
		case 0:
			break;
		
		case 1:
			GetProduct(p_id).isBought = true;
			PlayerPrefs.SetInt(Kongregate.username +"_IS_CLOTHES_BOUGHT_1", 1);
			PlayerPrefs.Save();
			break;

		case 2:
			GetProduct(p_id).isBought = true;
			PlayerPrefs.SetInt(Kongregate.username +"_IS_CLOTHES_BOUGHT_2", 1);
			PlayerPrefs.Save();
			break;

		case 3:
			GetProduct(p_id).isBought = true;
			PlayerPrefs.SetInt(Kongregate.username +"_IS_CLOTHES_BOUGHT_3", 1);
			PlayerPrefs.Save();
			break;

		case 4:
			GetProduct(p_id).isBought = true;
			PlayerPrefs.SetInt(Kongregate.username +"_IS_CLOTHES_BOUGHT_4", 1);
			PlayerPrefs.Save();
			break;

		case 5:
			GetProduct(p_id).isBought = true;
			PlayerPrefs.SetInt(Kongregate.username +"_IS_CLOTHES_BOUGHT_5", 1);
			PlayerPrefs.Save();
			break;

		case 101:
			GetProduct(p_id).price = InitBars("JUMP_POWER");
			break;

		case 102:
			GetProduct(p_id).price = InitBars("DASH_POWER");
			break;

		case 103:
			GetProduct(p_id).price = InitBars("DASH_TIME");
			break;

		case 104:
			GetProduct(p_id).price = InitBars("GLIDE_POWER");
			break;
		
		default:
			break;
		}
	}
}
