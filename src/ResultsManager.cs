/*
 * Runs the results pop-up. Start hides every renderer. Once a parent manager is set and no
 * animation is playing, Update hands Listeners to ListenerHandler, and Listeners routes a hit on
 * the results layer to the restart, home, clothes or share handler. ChangeShopable swaps the shop
 * sprite and starts the hint pulse, and CloseResults leaves for the main scene.
 */
using UnityEngine;
using System.Collections;

public class ResultsManager : ButtonManager {
	#region GameObjects
	public GameObject restartLevelButton;
	public GameObject homeButton;
	public GameObject clothesButton;
	public GameObject shareButton;
	public GameObject hint;
	#endregion

	public Sprite shopableMesh;
	public Sprite origMesh;
	public SpriteRenderer shopMeshFilter;
	private Vector3 hintOrigScale;

	/// <summary>
	/// Recurses through every descendant, setting enabled on each renderer and skipping objects
	/// without one.
	/// </summary>
	public void ToggleRenderers (Transform p_trans, bool p_toggle) {
		if(p_trans.renderer != null) {
			p_trans.renderer.enabled = p_toggle;
		}
		foreach(Transform child in p_trans) {
			ToggleRenderers(child, p_toggle);
		}
	}
	
	void Start () {
		Initialize();
		ToggleRenderers(transform, false);
		// Zero means the hint's base scale is not yet captured; AnimateHint records it once, so
		// every run pulses from the same base.
		hintOrigScale = Vector3.zero;
	}

	public void StopAnimateHint() {
		// Stops the coroutine by name, matching the string StartCoroutine call in ChangeShopable.
		StopCoroutine("AnimateHint");
	}

	IEnumerator AnimateHint() {
		Transform hintTrans = shopMeshFilter.transform.FindChild("hint");
		if(hintOrigScale == Vector3.zero) {
			hintOrigScale = hintTrans.localScale;
		}

		Vector3 origScale = hintOrigScale;
		float speed = 10.0f;

		// Pulses to 80%, then 120%, then back to 100%, pauses 0.5 s and repeats until stopped.
		while(true) {
			yield return new WaitForFixedUpdate();
			Vector3 destScale = origScale*0.8f;

			while(true) {
				yield return new WaitForFixedUpdate();
				// Closes fixedDeltaTime*10 of the remaining gap each step, e.g. 0.2 of it at 0.02
				// s, then snaps once within 0.1.
				hintTrans.localScale = Vector3.Lerp(hintTrans.localScale, destScale, Time.fixedDeltaTime * speed);

				if(Vector3.Distance(hintTrans.localScale, destScale) < 0.1f) {
					hintTrans.localScale = destScale;
					break;
				}
			}

			destScale = origScale*1.2f;

			while(true) {
				yield return new WaitForFixedUpdate();
				hintTrans.localScale = Vector3.Lerp(hintTrans.localScale, destScale, Time.fixedDeltaTime * speed);
				
				if(Vector3.Distance(hintTrans.localScale, destScale) < 0.1f) {
					hintTrans.localScale = destScale;
					break;
				}
			}

			destScale = origScale;
			
			while(true) {
				yield return new WaitForFixedUpdate();
				hintTrans.localScale = Vector3.Lerp(hintTrans.localScale, destScale, Time.fixedDeltaTime * speed);
				
				if(Vector3.Distance(hintTrans.localScale, destScale) < 0.1f) {
					hintTrans.localScale = destScale;
					break;
				}
			}

			yield return new WaitForSeconds(0.5f);
		}
	}

	public void ChangeShopable (bool p_canShop) {
		if(p_canShop) {
			shopMeshFilter.sprite = shopableMesh;
			// Sorting order 5 draws the hint in front; the -1 below sends it behind.
			shopMeshFilter.transform.FindChild("hint").GetComponent<SpriteRenderer>().sortingOrder = 5;
			StartCoroutine("AnimateHint");
		} else {
			shopMeshFilter.sprite = origMesh;
			shopMeshFilter.transform.FindChild("hint").GetComponent<SpriteRenderer>().sortingOrder = -1;
		}
	}

	void RestartByKey () {
		PlayerPrefs.SetString(Kongregate.username+"_MONEY", ""+PlayerStats.s_money);
		PlayerPrefs.Save();
		PlayerStats.InitializeValues();

		if(Application.loadedLevelName == "game") {		
			Camera.main.GetComponent<GameManager>().StopAllCoroutines();
			Destroy(GameObject.Find("starholder"));
		}
		
		LoadLevel("game", true);
	}

	void Listeners () {
		// A zero direction makes this a point test at the pointer; the mask ignores objects
		// outside RESULTS_LAYER.
		RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 10f, 1 << LayerMask.NameToLayer("RESULTS_LAYER"));
		if(hit) {
			GameObject hittedObject = hit.transform.gameObject;
			if(hittedObject == restartLevelButton) {
				ListenRestartLevel(hit);
			} else if(hittedObject == homeButton) {
				ListenBackToMain(hit);
			} else if(hittedObject == clothesButton) {
				ListenClothes(hit);
			} else if(hittedObject == shareButton) {
				ListenShare(hit);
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

	public void CloseResults () {
		if(Application.loadedLevelName == "game") {		
			Camera.main.GetComponent<GameManager>().StopAllCoroutines();
			Destroy(GameObject.Find("starholder"));
		}
		
		LoadLevel("main", false);
	}
}
