/*
 * Holds the player's progress in static fields shared by every scene: level, experience, money,
 * scores, equipped clothes and four upgrade levels. PlayerPrefs stores them under the username
 * followed by an underscore and a key constant. InitializeValues loads them, and each setter or
 * purchase writes back and saves. Long values are kept as strings. The purchase methods also
 * refresh shop UI objects found by name or tag, so they need those objects in the loaded scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerStats : MonoBehaviour {

	public const string JUMP_POWER = "JUMP_POWER";
	public const string DASH_POWER = "DASH_POWER";
	public const string DASH_TIME = "DASH_TIME";
	public const string GLIDE_POWER = "GLIDE_POWER";

	public const string MULTIPLIER = "MULTIPLIER";

	public const string MONEY = "MONEY";
	
	public const string EXP = "PLAYER_EXP";
	public const string FIRST_TIME = "FIRST_TIME";
	public const string EQUIPED_CLOTHES = "PLAYER_EQUIPED_CLOTHES";

	public const string LEVEL = "PLAYER_LEVEL";
	public const string HIGHSCORE = "HIGH_SCORE";
	public const string LONGESTRUN = "LONGEST_RUN";

	public const int STATE_DEAD = 0;
	public const int STATE_NORMAL = 1;
	public const int STATE_WIN = 2;
	public const int STATE_RESULTS = 3;
	public const int STATE_PAUSED = 4;

	public static int s_state;
	
	public static int s_speed;
	
	public static int s_addJumpPower;
	public static int s_addDashPower;
	public static int s_addDashTime;
	public static int s_addGlide;
	
	public static int s_currentClothes = 0;
	
	public static int s_level;
	public static long s_exp = 0;
	public static long s_expNeeded = 0;
	public static int s_maxLevel = 35;

	public static int s_multiplier;
	
	public static long s_money = 0;

	public static long s_highestScore = 0;
	public static long s_longestRun = 0;
	
	public static string s_boltHolderText;

	private static GameManager m_gm;		// used just for the boltText of it, so gotta put this here.

	public static long GetNextExp(int p_level)
	{
		// Experience needed is level^5 + 300 * level, e.g. level 1 needs 301, level 2 needs 632
		// and level 35 needs 52,532,375.
		return (long)(System.Math.Pow(p_level, 5) + (p_level * 300));
	}
	
	public static void InitializeValues()
	{
		s_currentClothes = PlayerPrefs.GetInt(Kongregate.username + "_" + EQUIPED_CLOTHES, 0);
		s_level = PlayerPrefs.GetInt(Kongregate.username + "_" + PlayerStats.LEVEL, 1);
		// A stored level above the cap is clamped to 35 and written back.
		if (s_level > s_maxLevel)
		{
			s_level = s_maxLevel;
			PlayerPrefs.SetInt(Kongregate.username + "_" + PlayerStats.LEVEL, s_level);
			PlayerPrefs.Save();
		}
		long valRead;
		// Long values are stored as strings. A failed parse leaves valRead at 0, so corrupt data
		// reads as 0.
		long.TryParse(PlayerPrefs.GetString(Kongregate.username + "_" + EXP, "0"), out valRead);
		s_exp = valRead;
		s_expNeeded = GetNextExp(s_level);
		s_multiplier = PlayerPrefs.GetInt(Kongregate.username + "_" + MULTIPLIER, 1);
		
		long.TryParse(PlayerPrefs.GetString(Kongregate.username + "_" + MONEY, "0"), out valRead);
		s_money = valRead;
		
		long.TryParse(PlayerPrefs.GetString(Kongregate.username + "_" + HIGHSCORE, "0"), out valRead);
		s_highestScore = valRead;
		long.TryParse(PlayerPrefs.GetString(Kongregate.username + "_" + LONGESTRUN, "0"), out valRead);
		s_longestRun = valRead;
		
		s_addJumpPower = PlayerPrefs.GetInt(Kongregate.username + "_" + PlayerStats.JUMP_POWER, 0);
		s_addDashPower = PlayerPrefs.GetInt(Kongregate.username + "_" + PlayerStats.DASH_POWER, 0);
		s_addDashTime = PlayerPrefs.GetInt(Kongregate.username + "_" + PlayerStats.DASH_TIME, 0);
		s_addGlide = PlayerPrefs.GetInt(Kongregate.username + "_" + PlayerStats.GLIDE_POWER, 0);
	}

	public static void SetHighestScore(int p_score)
	{
		// Stores p_score unconditionally; deciding whether it beats the previous best is up to the
		// caller.
		s_highestScore = p_score;
		PlayerPrefs.SetString(Kongregate.username + "_" + HIGHSCORE, "" + s_highestScore);
		
		PlayerPrefs.Save();

		Dictionary<string, string> stats = new Dictionary<string, string>();
		stats.Add("score", "" + s_highestScore);

	}
	

	public static void SetLongestRun(int p_run)
	{
		s_longestRun = p_run;
		PlayerPrefs.SetString(Kongregate.username + "_" + LONGESTRUN, "" + s_longestRun);
		
		PlayerPrefs.Save();
		
		Dictionary<string, string> stats = new Dictionary<string, string>();
		stats.Add("run", "" + s_longestRun);

	}
	
	
	public static void AddBolt()
	{
		// Money stops growing once it reaches 99,999. This method changes only memory and, in the
		// game scene, the bolt label.
		if (s_money >= 99999)
			return;
		
		s_money ++;

		s_boltHolderText = "" + s_money;
		
		if (Application.loadedLevelName == "game")
		{
			if (m_gm == null)
			{
				// The GameManager is fetched from the main camera on first use and reused
				// afterwards.
				m_gm = Camera.main.GetComponent<GameManager>();
			}
			
			m_gm.boltText.text = s_boltHolderText;
		}
	}
	
	public static void Add100Money()
	{
		// The cap is checked before adding 100, so a balance of 99,950 becomes 100,050.
		if (s_money >= 99999)
			return;
		
		s_money += 100;
		s_boltHolderText = "" + s_money;
		
		
		if (Application.loadedLevelName == "clothes")
		{
			GameObject.FindWithTag("EGG_QUANTITY").GetComponent<EggQuantityManager>().UpdateEggQuantity();
			Camera.main.GetComponent<ClothesMenu>().UpdateCanIBuy();
			
			if (GameObject.Find("holder_booster"))
				GameObject.Find("holder_booster").GetComponent<BoosterManager>().UpdateBoosterButton();
			
			if (GameObject.FindWithTag("CLOTHES_HOLDER_TAG"))
				GameObject.FindWithTag("CLOTHES_HOLDER_TAG").GetComponent<ClothesManager>().CheckToUnlockClothes();
		}

		PlayerPrefs.SetString(Kongregate.username + "_" + MONEY, "" + s_money);
		PlayerPrefs.Save();
	}
	
	public static void LevelUp()
	{
		s_level++;
		// Level is clamped at 35, and the experience target is recomputed for the new level.
		if (s_level >= s_maxLevel)
		{
			s_level = s_maxLevel;
		}
		s_expNeeded = GetNextExp(s_level);
		
		PlayerPrefs.SetInt(Kongregate.username + "_" + PlayerStats.LEVEL, s_level);
		PlayerPrefs.Save();
	}
	
	//=========================
	public static void BuyClothes(int p_money)
	{
		// Callers must ensure s_money covers p_money, since the subtraction is unchecked and needs
		// the eggquantity object in the scene.
		s_money -= p_money;
		
		PlayerPrefs.SetString(Kongregate.username + "_" + MONEY, "" + s_money);
		
		PlayerPrefs.Save();
		
		GameObject.Find("eggquantity").GetComponent<EggQuantityManager>().UpdateEggQuantity();
	}
	
	public static void ChangeClothes(int p_clothes)
	{
		// ALL OF THEM ARE IN LOBBYMANAGERS...
		s_currentClothes = p_clothes;
		PlayerPrefs.SetInt(Kongregate.username + "_" + EQUIPED_CLOTHES, p_clothes);
		
		PlayerPrefs.Save();
	}
	
	// ugly codes!!!
	public static void BuyBooster()
	{
		s_addJumpPower ++;
		// The price grows with the new level, so the third jump upgrade costs three times the
		// start price. At level 10 the matching product is marked bought.
		s_money -= BoosterManager.BOOSTER_START_PRICE * s_addJumpPower;

		AchievementListener.instance.AddAchievementValue(1, AchievementListener.eAchievementCheckers.ACH_UPGRADE1);
		
		PlayerPrefs.SetInt(Kongregate.username + "_" + JUMP_POWER, s_addJumpPower);
		Debug.Log("ADD JUMP: " + s_addJumpPower);
		PlayerPrefs.SetString(Kongregate.username + "_" + MONEY, "" + s_money);

		CanBuyManager.Instance.BuyProduct(101);
		if(s_addJumpPower >= 10)
		{
			CanBuyManager.Instance.GetProduct(101).isBought = true;
		}

		PlayerPrefs.Save();
		
		GameObject.Find("eggquantity").GetComponent<EggQuantityManager>().UpdateEggQuantity();
		GameObject.Find("holder_booster").GetComponent<BoosterManager>().UpdateBoosterButton();
	}
	
	public static void BuyDashPower()
	{
		s_addDashPower ++;
		s_money -= BoosterManager.BOOSTER_START_PRICE * s_addDashPower;

		AchievementListener.instance.AddAchievementValue(1, AchievementListener.eAchievementCheckers.ACH_UPGRADE2);
		
		PlayerPrefs.SetInt(Kongregate.username + "_" + DASH_POWER, s_addDashPower);
		Debug.Log("ADD DASH POWER: " + s_addDashPower);
		PlayerPrefs.SetString(Kongregate.username + "_" + MONEY, "" + s_money);

		CanBuyManager.Instance.BuyProduct(102);
		if(s_addDashPower >= 10)
		{
			CanBuyManager.Instance.GetProduct(102).isBought = true;
		}

		PlayerPrefs.Save();
		
		GameObject.Find("eggquantity").GetComponent<EggQuantityManager>().UpdateEggQuantity();
		GameObject.Find("holder_booster").GetComponent<BoosterManager>().UpdateBoosterButton();
	}
	
	public static void BuyDashTime()
	{
		s_addDashTime ++;
		s_money -= BoosterManager.BOOSTER_START_PRICE * s_addDashTime;

		AchievementListener.instance.AddAchievementValue(1, AchievementListener.eAchievementCheckers.ACH_UPGRADE3);
		
		PlayerPrefs.SetInt(Kongregate.username + "_" + DASH_TIME, s_addDashTime);
		Debug.Log("ADD DASH TIME: " + s_addDashTime);
		PlayerPrefs.SetString(Kongregate.username + "_" + MONEY, "" + s_money);

		CanBuyManager.Instance.BuyProduct(103);
		if(s_addDashTime >= 10)
		{
			CanBuyManager.Instance.GetProduct(103).isBought = true;
		}

		PlayerPrefs.Save();
		
		GameObject.Find("eggquantity").GetComponent<EggQuantityManager>().UpdateEggQuantity();
		GameObject.Find("holder_booster").GetComponent<BoosterManager>().UpdateBoosterButton();
	}
	
	public static void BuyGlideExpertise()
	{
		s_addGlide ++;
		s_money -= BoosterManager.BOOSTER_START_PRICE * s_addGlide;

		AchievementListener.instance.AddAchievementValue(1, AchievementListener.eAchievementCheckers.ACH_UPGRADE4);
		
		PlayerPrefs.SetInt(Kongregate.username + "_" + GLIDE_POWER, s_addGlide);
		Debug.Log("ADD GLIDE: " + s_addGlide);
		PlayerPrefs.SetString(Kongregate.username + "_" + MONEY, "" + s_money);
		
		CanBuyManager.Instance.BuyProduct(104);
		if(s_addGlide >= 10)
		{
			CanBuyManager.Instance.GetProduct(104).isBought = true;
		}

		PlayerPrefs.Save();

		GameObject.Find("eggquantity").GetComponent<EggQuantityManager>().UpdateEggQuantity();
		GameObject.Find("holder_booster").GetComponent<BoosterManager>().UpdateBoosterButton();
	}
	//=========================
}
