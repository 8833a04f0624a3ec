/*
 * Fills the achievements scene with objective labels and shows which ones are met, reading the
 * static listObjectiveBool flags, which share their index with listObjectiveStrings. Start runs
 * the inherited Initialize and then PopulateAchievements, which walks the numbered slots under the
 * "maps" object, labelling each slot and unlocking its icon. In the "achievements" scene, Start
 * also dims each character sprite whose purchase objective (indices 39 to 43) is unmet. Every
 * frame, Update hands Listeners to the inherited ListenerHandler, which reacts to a hit on
 * backToMainButton.
 */
using UnityEngine;

public class AchievementManager : ButtonManager
{
	public GameObject backToMainButton;

	// "listObjectiveStrings" array is for showing up on the GUI
	// "listValueStrings" array is not used anymore
	[HideInInspector]
	public string[] listObjectiveStrings = { 
		 "Run 1000m", 				"Run 10000m", 				"Run 100000m", 
		 "Jump 50 Times", 			"Jump 500 Times", 			"Jump 5000 Times", 
		 "Double Jump 100 Times", 	"Double Jump 1000 Times", 	"Double Jump 10000 Times", 
		 "Dash 100 Times", 			"Dash 1000 Times", 			"Dash 10000 Times", 
		 "Glide 30 Seconds", 		"Glide 300 Seconds", 		"Glide 3000 Seconds", 
		 "Get 100 Bolts", 			"Get 1000 Bolts", 			"Get 10000 Bolts", 
		 "Get Caught 5 Times", 		"Get Caught 50 Times", 		"Get Caught 500 Times", 
		 "Reach High Speed Lvl 4", 
		 "Survive 10 Seconds", 		"Survive 30 Seconds", 		"Survive 60 Seconds", 		"Survive 120 Seconds", 		"Survive 180 Seconds",
		 "1 Jump Height Upgrade", 	"5 Jump Height Upgrades", 	"Max Jump Height Upgrade",
		 "1 Dash Power Upgrade", 	"5 Dash Power Upgrades", 	"Max Dash Power Upgrade",
		 "1 Dash Time Upgrade", 	"5 Dash Time Upgrades", 	"Max Dash Time Upgrade",
		 "1 Thruster Upgrade", 		"5 Thruster Upgrades", 		"Max Thruster Upgrade",
		 "Buy Gold Robo Runner", 	"Buy Blue Robo Runner", 	"Buy Green Robo Runner", 	"Buy Red Robo Runner", 		"Buy White Robo Runner"
	};
	protected string[] listValueStrings = {
		 "1000",  "10000",  "100000",
		 "50",  "500",  "5000",
		 "100", "1000", "10000",
		 "100", "1000", "10000",
		 "30",  "300", "3000",
		 "100", "1000", "10000",
		 "5",  "50",  "500",
		 "1",
		 "10", "30", "60", "120", "180",
		 "1", "5", "10",
		 "1", "5", "10",
		 "1", "5", "10",
		 "1", "5", "10",
		 "1", "1", "1", "1", "1"
	};

	/// <summary>
	/// The array is static, so the flags outlive scene loads and are shared by every instance; this
	/// class only reads them. Its 44 slots match the 44 objective strings one for one.
	/// </summary>
	[HideInInspector]
	public static bool[] listObjectiveBool = new bool[44]; // determines which objective has been met, to disable lock icon

	/// <summary>
	/// Only a met objective changes anything: its icon is drawn at sorting order 2 and icon2 is
	/// hidden. Unmet slots keep whatever the scene set up.
	/// </summary>
	void ToggleAchievedIcon(int p_index, Transform p_obj)
	{
		if(listObjectiveBool[p_index] == true)
		{
			p_obj.FindChild("icon").renderer.sortingOrder = 2;
			p_obj.FindChild("icon2").gameObject.SetActive(false);
		}
	}

	void PopulateAchievements()
	{
		Transform parent = GameObject.Find("maps").transform;
		
		// The counter runs across all groups, so slots are labelled in one continuous order. With
		// three slots in group 1, the first slot of group 2 gets index 3, "Jump 50 Times".
		int listCounter = 0;
		
		for(int i = 0; i < parent.childCount; i++)
		{
			int counterIndex = i+1;
			// Groups are looked up by the names "1", "2" and so on, up to the child count. A
			// missing name is skipped rather than ending the walk.
			Transform child = parent.FindChild(""+counterIndex);
			
			if(child == null)
				continue;
			
			for(int j = 0; j < child.childCount; j++)
			{
				int index = j+1;
				// Slots inside a group are also found by the names "1" to "n", and each slot needs
				// a "New Text" child with a TextMesh.
				Transform achievement = child.FindChild(""+index);
				
				achievement.FindChild("New Text").GetComponent<TextMesh>().text = listObjectiveStrings[listCounter];
				ToggleAchievedIcon(listCounter, achievement);
				
				++listCounter;
				
				if(listCounter >= listObjectiveStrings.Length)
					break;
			}
		}
	}

	void Start()
	{
		Initialize();
		PopulateAchievements();

		if(Application.loadedLevelName == "achievements")
		{
			Transform charHolder = GameObject.Find("characterholder").transform;
			// Unbought runners are tinted to 25% grey; bought ones keep their sprite color.
			float col = 0.25F;
			if(listObjectiveBool[39] == false)		charHolder.FindChild("characters_1").GetComponent<SpriteRenderer>().color = new Color(col, col, col);
			if(listObjectiveBool[40] == false)		charHolder.FindChild("characters_2").GetComponent<SpriteRenderer>().color = new Color(col, col, col);
			if(listObjectiveBool[41] == false)		charHolder.FindChild("characters_3").GetComponent<SpriteRenderer>().color = new Color(col, col, col);
			if(listObjectiveBool[42] == false)		charHolder.FindChild("characters_4").GetComponent<SpriteRenderer>().color = new Color(col, col, col);
			if(listObjectiveBool[43] == false)		charHolder.FindChild("characters_5").GetComponent<SpriteRenderer>().color = new Color(col, col, col);
		}
	}

	void Listeners()
	{
		// A ray with a zero direction only reports the collider under the pointer's world
		// position.
		RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
		if(hit)
		{
			GameObject objectHit = hit.transform.gameObject;
			if(objectHit == backToMainButton)		ListenBackToMain(hit);
		}
	}

	void Update()
	{
		ListenerHandler(new ButtonHandler.TouchListener(Listeners));
	}
}
