/*
 * Detects button presses from mouse and touch, plays press animations and spaces out repeated
 * clicks. UniversalClick reports a click only when the button is released over the same transform
 * that got the press; the press itself plays a sound and starts a scale coroutine. Clicks stay
 * blocked until CanClick or OpenClick enables them, and while the loading overlay is open. After a
 * click, ListenerHandler holds the listener back until the timer has run down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ButtonHandler : MonoBehaviour {
	
    public delegate void TouchListener();

	public const int ANIMATION_NONE = 0;
	public const int ANIMATION_WOBBLE = 1;
	public const int ANIMATION_DOWN = 2;
	public const int ANIMATION_UP = 3;

	[HideInInspector] public ButtonManager parentManager;
	[HideInInspector] public float timer;
	[HideInInspector] public bool isSubMenuOpen;
	/// <summary>
	/// Transform that got the last press; a release counts as a click only on this one.
	/// </summary>
	Transform m_downMe;
	bool m_canClick = false;
	
	public void OpenClick() {
		m_canClick = true;
	}
	
	void CanClick() {
		m_canClick = true;
	}
	
	/// <summary>
	/// Unless restarting, shows the loading overlay above other sprites and waits a second before
	/// loading; s_isLoadingOpen then blocks UniversalClick.
	/// </summary>
	public IEnumerator WaitLoadLevel(string p_level, bool p_isRestart) {
		if (!p_isRestart) {
			GameManager.s_isLoadingOpen = true;
			GameObject loading = GameObject.Find ("loading");
			loading.renderer.enabled = true;
			
			if (Application.loadedLevelName != "game") {
				loading.animation.Play();
			} else {
				loading.transform.parent.animation.Play ();
			}
			
			loading.GetComponent<SpriteRenderer> ().sortingOrder = 100;
			loading.transform.GetChild (0).GetComponent<SpriteRenderer>().sortingOrder = 101;
			yield return new WaitForSeconds(1f);
		}
		if (p_level == "game") {
			yield return new WaitForSeconds(.5f);
		}
		Application.LoadLevel (p_level);
	}
	
	/// <summary>
	/// Each call either lowers timer by one fixed step or, once timer is at or below zero, calls
	/// p_func. With timer 0.5 and a 0.02 step, about 25 calls go by before the listener runs.
	/// </summary>
	public void ListenerHandler(TouchListener p_func) {
	    if (isSubMenuOpen)
	        return;
		
		if (timer <= 0f) {
			timer = 0;
            p_func();
		} else
			timer -= Time.fixedDeltaTime;
	}
	
	
	#region ANIMATIONS
	/// <summary>
	/// Shrinks toward 80% of the stored scale for 0.1 s, eases back for the next 0.1 s, then snaps
	/// to the original; it stops early if the transform is destroyed.
	/// </summary>
	IEnumerator Wobble(Transform p_trans) {
		Vector3 origScale = p_trans.GetComponent<ButtonStats> ().myScale;
        Vector3 destScale = origScale * .8f;

		float m_timer = 0f;
		while (true){
			m_timer += Time.deltaTime;
			
			if (p_trans == null)
				break;
			
			if (m_timer < .1f) {
			    p_trans.localScale = Vector3.Lerp(p_trans.localScale, destScale, Time.deltaTime * 6);
                yield return new WaitForEndOfFrame();
            } else {
			    p_trans.localScale = Vector3.Lerp(p_trans.localScale, origScale, Time.deltaTime * 6);
                yield return new WaitForFixedUpdate();
                if (m_timer > (.1 * 2)) {
			        p_trans.localScale = origScale;
                    break;
                }
            }
		}
	}

	/// <summary>
	/// Eases toward 110% of the stored scale and snaps to it once just over 0.08 s has passed.
	/// </summary>
	IEnumerator Up(Transform p_trans) {
		Vector3 destScale = p_trans.GetComponent<ButtonStats>().myScale * 1.1f;
		float m_timer = 0f;
		while (true) {
			p_trans.localScale = Vector3.Lerp(p_trans.localScale, destScale, Time.deltaTime * 16);
			yield return new WaitForEndOfFrame();

			m_timer += Time.deltaTime;
			if (m_timer > .08f) {
				p_trans.localScale = destScale;
				break;
			}
		}
	}
	
	IEnumerator Down(Transform p_trans) {
		Vector3 destScale = p_trans.GetComponent<ButtonStats>().myScale * 0.9f;
		while (true) {
			p_trans.localScale = Vector3.Lerp (p_trans.localScale, destScale, Time.deltaTime * 16);
			
			{
				// The yielded bool only makes the coroutine wait one frame. The scale keeps easing
				// toward 90% until a touch ends or the mouse button is released, and then Up takes
				// over.
				yield return Input.GetMouseButtonUp(0);
                if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended)
				{
					StartCoroutine(Up(p_trans));
					break;
				}
			}
			
			if (Input.GetMouseButtonUp(0)) //mouse control
			{
				StartCoroutine(Up(p_trans));
				break;
			}
		}
	}
	
	void AnimateMe(Transform p_trans, int p_animationType) {
		switch (p_animationType) {
		case ANIMATION_WOBBLE:
			StartCoroutine (Wobble (p_trans));
			break;
		case ANIMATION_DOWN:
			StartCoroutine (Down (p_trans));
			break;
		case ANIMATION_UP:
			StartCoroutine (Up (p_trans));
			break;
		case ANIMATION_NONE:
			break;
		}
	}
	#endregion
	
	#region PUBLIC METHODS
	/// <summary>
	/// Clicks stay off for half a second after each Initialize, until CanClick runs.
	/// </summary>
	public void Initialize() {
		timer = 0;
		m_canClick = false;
		Invoke("CanClick", .5f);
	}
	
	public Vector3 UniversalPosition() {
		if (Input.touchCount > 0)
			return Input.touches[0].position;
		return Input.mousePosition;
	}
	
	public bool UniversalClick(Transform p_trans, int p_animationType) {
		return UniversalClick (p_trans, p_animationType, .5f);
	}
	public bool UniversalClick(Transform p_trans, int p_animationType, float p_timer) {
		if (!m_canClick)
			return false;
		
		if (GameManager.s_isLoadingOpen)
			return false;
					
		if (Input.GetMouseButtonUp(0)) {
			if (m_downMe == p_trans) {
				// Starts the delay that ListenerHandler counts down.
				timer = p_timer;
				return true;
			}
		} else if (Input.GetMouseButtonDown(0)) {
            SoundManager.PlayButtonSfx();
			AnimateMe (p_trans, p_animationType);
			m_downMe = p_trans;
		}
		return false;
	}
	
	/// <summary>
	/// Gives the press sound and animation without the checks or press tracking that UniversalClick
	/// does.
	/// </summary>
	public void UniversalBackdoorClick(Transform p_trans, int p_animationType) {
		SoundManager.PlayButtonSfx ();
		AnimateMe (p_trans, p_animationType);
	}
	#endregion
}
