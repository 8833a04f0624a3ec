/*
 * Fills the stats pop-up from PlayerStats and AchievementListener when it starts, and shows the
 * outfit picked by PlayerStats.s_currentClothes. Once a parent manager is set and no animation is
 * playing, Update hands Listeners to ListenerHandler. A hit on the close button calls ListenClose
 * with the main ease-out transition. CloseStats plays that ease-out and clears the parent manager,
 * which halts input handling.
 */
using UnityEngine;

public class StatsManager : ButtonManager {
	#region GameObjects
	public GameObject closeButton;
	#endregion

	#region Textures
	public SpriteRenderer clothesSpriteRenderer;
	public Sprite spriteClothes1;
	public Sprite spriteClothes2;
	public Sprite spriteClothes3;
	public Sprite spriteClothes4;
	public Sprite spriteClothes5;
	public Sprite spriteClothes6;
	#endregion

	// Use this for initialization
	void Start () {
		Initialize();
		
		// Every label is found by child name under bg/stats or bg/money, so the hierarchy names
		// must match these strings.
		Transform statsMenu = transform.FindChild("bg").FindChild("stats");

		statsMenu.FindChild("level").GetComponent<TextMesh>().text = ""+PlayerStats.s_level;
		statsMenu.FindChild("multiplier").GetComponent<TextMesh>().text = ""+PlayerStats.s_multiplier;
		statsMenu.FindChild("longestrun").GetComponent<TextMesh>().text = ""+PlayerStats.s_longestRun;
		statsMenu.FindChild("highestscore").GetComponent<TextMesh>().text = ""+PlayerStats.s_highestScore;
		transform.FindChild("bg").FindChild("money").FindChild("quantity").GetComponent<TextMesh>().text = ""+PlayerStats.s_money;
		
		Transform achievementstats = statsMenu.FindChild("achievementstats");
		achievementstats.FindChild("caught").GetComponent<TextMesh>().text = "Total Get Caught: "+AchievementListener.s_endgames;
		achievementstats.FindChild("dash").GetComponent<TextMesh>().text = "Total Dash: "+AchievementListener.s_dash;
		achievementstats.FindChild("djump").GetComponent<TextMesh>().text = "Total Double Jump: "+AchievementListener.s_djumps;
		achievementstats.FindChild("glide").GetComponent<TextMesh>().text = "Total Glide Time: "+AchievementListener.s_glides+" sec";
		achievementstats.FindChild("jump").GetComponent<TextMesh>().text = "Total Jump: "+AchievementListener.s_jumps;
		achievementstats.FindChild("maxSurvive").GetComponent<TextMesh>().text = "Longest Survive Time: "+AchievementListener.s_survivesecs+" sec";
		achievementstats.FindChild("meters").GetComponent<TextMesh>().text = "Total Distance: "+AchievementListener.s_meters+" m";
		achievementstats.FindChild("money").GetComponent<TextMesh>().text = "Total Bolts: "+AchievementListener.s_bolts;

		ChangeClothes();
	}

	void Listeners () {
		// No layer mask is used here, so a collider on any layer at the pointer can be hit.
		RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
		if(hit) {
			GameObject hittedObject = hit.transform.gameObject;
			if(hittedObject == closeButton) {
				ListenClose(hit, PopUpTransition.TRANSITION_MAINEASE_OUT);
			}
		}
	}

	void Update () {
		if(parentManager == null) {
			return;
		}
		if(animation.isPlaying) {
			return;
		}
		
		ListenerHandler(new TouchListener(Listeners));	
	}

	public void ChangeClothes () {
		// Indices 0 to 5 map to the six sprites; any other value leaves the current sprite
		// unchanged.
		switch(PlayerStats.s_currentClothes) {
			case 0:
				clothesSpriteRenderer.sprite = spriteClothes1;
				break;
			case 1:
				clothesSpriteRenderer.sprite = spriteClothes2;
				break;
			case 2:
				clothesSpriteRenderer.sprite = spriteClothes3;
				break;
			case 3:
				clothesSpriteRenderer.sprite = spriteClothes4;
				break;
			case 4:
				clothesSpriteRenderer.sprite = spriteClothes5;
				break;
			case 5:
				clothesSpriteRenderer.sprite = spriteClothes6;
				break;
		}
	}
	
	public void CloseStats (){
		transform.GetComponent<PopUpTransition>().EndMe(PopUpTransition.TRANSITION_MAINEASE_OUT);
		// Clearing parentManager makes Update return early, so the closing pop-up ignores further
		// touches.
		parentManager.isSubMenuOpen = false;
		parentManager = null;
		// Only the main scene's MainMenu tracks whether stats are open.
		if(Application.loadedLevelName == "main") {
			Camera.main.GetComponent<MainMenu>().isStatsOpen = false;
		}
	}
}
