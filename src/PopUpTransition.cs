/*
 * Start parks the pop-up off-screen at x = -100. StartMe brings it into view (at z = 10 in the
 * "game" scene) and plays an ease-in clip. EndMe plays an ease-out clip, after which EndMeNow
 * waits for the clip to stop and parks the pop-up again.
 */
using UnityEngine;
using System.Collections;

public class PopUpTransition : Transition {
	// Use this for initialization
	void Start () {
		if(Camera.main.isOrthoGraphic) {
			transform.position = new Vector3(-100, 0, 0);
		} else {
			transform.position = new Vector3(-100, 0, 0);
		}
	}
	
	public void StartMe(int p_transition) {
		// Cancels a pending EndMeNow, so a close still running cannot move the pop-up off-screen
		// after it has been reopened.
		StopAllCoroutines();

		if(Application.loadedLevelName == "game") {
			transform.localPosition = new Vector3(0, 0, 10);
		} else {
			transform.localPosition = new Vector3(0, 0, 0);
		}

		switch(p_transition) {
			case TRANSITION_EASE_IN:
				animation.Play("easein");
				break;
			case TRANSITION_MAINEASE_IN:
				animation.Play("maineasein");
				break;
			default:
				animation.Play("easein");
				break;
		}
	}

	public void EndMe(int p_transition) {
		switch(p_transition) {
			case TRANSITION_EASE_OUT:
				animation.Play("easeout");
				break;
			case TRANSITION_MAINEASE_OUT:
				animation.Play("maineaseout");
				break;
			default:
				animation.Play("easeout");
				break;
		}		
		StartCoroutine(EndMeNow());
	}
	
	IEnumerator EndMeNow() {
		while(true) {
			if(animation.isPlaying) {
				yield return new WaitForEndOfFrame();
			} else {
				break;
			}
		}

		if(Camera.main.isOrthoGraphic) {
			transform.position = new Vector3(-100, 0, 0);
		} else {
			transform.position = new Vector3(-100, 0, 0);
		}
	}
}
