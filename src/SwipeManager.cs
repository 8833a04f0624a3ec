/*
 * Scrolls a target transform along y, or along x when isHorizontal, by dragging and flicking on
 * this object's collider. After a half-second start delay, Update handles press and release, makes
 * the target follow the pointer while held, continues a flick with decaying momentum, and pulls
 * the target back inside GetMin and GetMax once released. The static s_currentEntry, shared by
 * every instance, sets those bounds and, with isAutoLock, steps on release.
 */
using UnityEngine;

public class SwipeManager : MonoBehaviour {

	public const int CLICK_TYPE_DOWN = 0;
	public const int CLICK_TYPE_UP = 1;
	
	public bool isHorizontal = false;
	public Transform target;
	public bool isAutoLock = false;
	
	//	Drag Vars
	float m_inputPos;
	float m_inputOrigPos;

	//	Swipe Vars
	float m_minSwipeDistance = 10.0f;
	float m_swipeTime;
	float m_swipeDist;
	float m_swipeControl;
	float m_swipeDirection;
	float m_startTime;

	/// <summary>
	/// Set on every down press and cleared only when the press hits this object, so a press
	/// elsewhere halts momentum.
	/// </summary>
	bool m_ignoreSwipe;
	bool m_isDown = false;
	Vector3 m_startPos = new Vector3();
	Vector3 m_lastPos = new Vector3();

	//	Autolock Vars
	public static int s_currentEntry = 0;
	
	bool m_canClick = false;
	
	void CanClick() {
		m_canClick = true;
	}
	void Start() {
		s_currentEntry = 0;
		m_canClick = false;
		Invoke("CanClick",0.5f);
	}

	public Vector3 UniversalPosition() {
		// A reading of exactly (0,0,0) reuses the last position.
		if(Input.mousePosition != new Vector3())
			m_lastPos = Input.mousePosition;
		
		return m_lastPos;
	}

	public bool UniversalClick(int p_type) {
		
		if(p_type == CLICK_TYPE_UP) {
			if(Input.GetMouseButtonUp(0)) {
				return true;
			}
			return false;
		} else if(p_type == CLICK_TYPE_DOWN) {
			if(Input.GetMouseButtonDown(0)) {
				return true;
			}
			return false;
		}

		return false;
	}
	
	public float GetMax() {
		float dist=0;
		// Vertical bounds add 7.3 units per entry up to and including s_currentEntry, less 1.5:
		// entry 0 gives 5.8, entry 1 gives 13.1. Horizontal bounds subtract the widths of children
		// named "1" onward.
		for(int i=0;i <= s_currentEntry; i++) {
			if(!isHorizontal)
				dist += 7.3f;
			else
				dist -= target.FindChild(string.Empty + (i+1)).collider.bounds.size.x;
		}
		
		if(!isHorizontal)
			return dist - 1.5f;
		else
			return dist - (-1 * (s_currentEntry+1)) - target.FindChild(string.Empty + (s_currentEntry+1)).localPosition.x;
	}
	
	public float GetMin() {
		float dist = 0;
		// Stops before s_currentEntry, so vertically entry 0 gives 0 and entry 1 gives the height
		// of child "1".
		for(int i=0;i < s_currentEntry; i++) {
			if(!isHorizontal)
				dist += target.FindChild(string.Empty + (i+1)).collider.bounds.size.y;
			else {
				dist -= target.FindChild(string.Empty + (i+1)).collider.bounds.size.x;
			}
		}
		
		if(!isHorizontal)
			return dist;
		else
			return dist - (-1 * (s_currentEntry+1)) - target.FindChild(string.Empty + (s_currentEntry+1)).localPosition.x;
	}
	
	void IfCloseSet(Vector3 p_targetPos) {
		// Snaps only when exactly at the target; otherwise moves a fraction 5 × deltaTime of the
		// gap each frame.
		if(Vector3.Distance(target.position, p_targetPos) <= 0.0f) {
			target.position = p_targetPos;
		} else {
			target.position = Vector3.Lerp(target.position, p_targetPos, Time.deltaTime * 5.0f);
		}
	}
	
	void LimitSwipe() {
		// Vertical overshoot is clamped at once, horizontal overshoot eases back through
		// IfCloseSet.
		if(!isHorizontal) {
			if(target.position.y >= GetMax()) {
				target.position = new Vector3(target.position.x, GetMax(), target.position.z);
			} else if(target.position.y <= GetMin()) {
				target.position = new Vector3(target.position.x, GetMin(), target.position.z);
			}
		} else {
			if(target.position.x >= GetMax()) {
				IfCloseSet(new Vector3(GetMax(), target.position.y, target.position.z));
			} else if(target.position.x <= GetMin()) {
				IfCloseSet(new Vector3(GetMin(), target.position.y, target.position.z));
			}
		}
	}

	void UpdateSwipe() {
		// Momentum runs while the remaining distance exceeds 10 pixels after a press held longer
		// than 0.05 s.
		if(m_swipeTime > 0.05f && m_swipeDist > m_minSwipeDistance && (m_swipeDist / m_swipeTime) * 0.0001f >= 0) {
			
			// Each frame removes m_swipeControl × 100 with auto-lock or × 10 without from the
			// distance while m_swipeControl creeps toward 10, so the speed falls until the
			// condition above fails.
			if(isAutoLock) {
				m_swipeDist -= m_swipeControl * 100.0f;
				m_swipeControl = Mathf.Lerp(m_swipeControl, 10.0f, Time.deltaTime * 0.5f);
			} else {
				m_swipeDist -= m_swipeControl * 10.0f;
				m_swipeControl = Mathf.Lerp(m_swipeControl, 10.0f, Time.deltaTime * 0.5f);
			}
						
			// Moves by distance / time × direction × 0.0001 per frame: 300 pixels in 0.2 s moves
			// 0.15 units on the first frame, when m_swipeControl is still 0.
			if(!isHorizontal) {
				target.position = new Vector3(target.position.x, target.position.y + (((m_swipeDist / m_swipeTime) * m_swipeDirection) * 0.0001f), target.position.z);
			} else
				target.position = new Vector3(target.position.x + (((m_swipeDist / m_swipeTime) * m_swipeDirection) * 0.0001f), target.position.y, target.position.z);
		}
	}

	private bool ProcessPressDown() {
		// Pressing
		if(UniversalClick(CLICK_TYPE_DOWN)) {
			m_ignoreSwipe = true;

			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(UniversalPosition());
			if(Physics.Raycast(ray, out hit, 100.0f)) {
				if(hit.transform != this.transform) {
					// A press that misses this object ends this frame's Update early, leaving
					// m_ignoreSwipe set.
					return false;
				}
			} else {
				return false;
			}

			if(!isHorizontal) {
				m_inputPos = UniversalPosition().y;
			} else {
				m_inputPos = UniversalPosition().x;
			}
			
			m_inputOrigPos = m_inputPos;
			
			m_isDown = true;
			m_ignoreSwipe = false;
			
			// Post process
			m_swipeControl = 0.0f;
			
			m_swipeTime = 0.0f;
			m_swipeDist = 0.0f;
			
			m_startPos = UniversalPosition();
			m_startTime = Time.time;
		}

		return true;
	}

	private void PostProcessPressDown() {
		// While held, the target follows the pointer at 0.001 units per pixel, but stops moving
		// once it is outside GetMin to GetMax.
		if(m_isDown) {
			if(!isHorizontal) {
				if(target.position.y > GetMax() || target.position.y < GetMin()) return;
				float diff = (m_inputPos - UniversalPosition().y) * 0.001f;
				target.position = new Vector3(target.position.x, target.position.y - diff, target.position.z);
				m_inputPos = UniversalPosition().y;
			} else {
				if(target.position.x > GetMax() || target.position.x < GetMin()) return;
				float diff = (m_inputPos - UniversalPosition().x) * 0.001f;
				target.position = new Vector3(target.position.x - diff, target.position.y, target.position.z);
				m_inputPos = UniversalPosition().x;
			}
		}
	}

	private bool ProcessPressUp() {
		// Releasing
		if(UniversalClick(CLICK_TYPE_UP)) {
			// Cleared before the hit test, so releasing anywhere ends the drag.
			m_isDown = false;
			
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(UniversalPosition());
			if(Physics.Raycast(ray, out hit, 100.0f)) {
				if(hit.transform != this.transform) {
					return false;
				}
			} else {
				return false;
			}

			if(!isHorizontal) {
				// Only a release more than 10 pixels from the press point moves the target and
				// records a flick.
				if(Mathf.Abs(m_inputOrigPos - UniversalPosition().y) > m_minSwipeDistance) {
					float diff = (m_inputPos - UniversalPosition().y) * 0.001f;
					diff = Mathf.Lerp(diff, UniversalPosition().y * 0.001f, Time.deltaTime * 0.001f);
					target.position = new Vector3(target.position.x, target.position.y - diff, target.position.z);
					m_inputPos = UniversalPosition().y;
					
					if(!m_ignoreSwipe) {
						m_swipeTime = Time.time - m_startTime;
						m_swipeDist = (UniversalPosition() - m_startPos).magnitude;
						
						if (m_swipeTime > 0.05f && m_swipeDist > m_minSwipeDistance) {
							m_swipeDirection = Mathf.Sign(UniversalPosition().y - m_startPos.y);
						}
					}
				}
			} else {
				if(Mathf.Abs(m_inputOrigPos - UniversalPosition().x) > m_minSwipeDistance) {
					float diff = (m_inputPos - UniversalPosition().x) * 0.001f;
					diff = Mathf.Lerp(diff, UniversalPosition().x * 0.001f, Time.deltaTime * 0.001f);
					target.position = new Vector3(target.position.x - diff, target.position.y, target.position.z);
					m_inputPos = UniversalPosition().x;
					
					if(!m_ignoreSwipe) {
						m_swipeTime = Time.time - m_startTime;
						m_swipeDist = (UniversalPosition() - m_startPos).magnitude;
						
						if (m_swipeTime > 0.05f && m_swipeDist > m_minSwipeDistance) {
							m_swipeDirection = Mathf.Sign(UniversalPosition().x - m_startPos.x);
						}
					}
				} else {
					// Only the horizontal branch returns false on a short release, skipping the
					// rest of this frame's Update.
					return false;
				}
			}

			// Autolock
			if(isAutoLock) {
				// Auto-lock compares x with GetMax even in vertical mode, and moves one entry,
				// clamped to 0 through childCount - 1, when the gap passes 0.2 units either way.
				if(target.position.x - GetMax() < -0.2f) {
					s_currentEntry = Mathf.Clamp(s_currentEntry + 1, 0, target.childCount - 1);
				} else if(target.position.x - GetMax() > 0.2f) {
					s_currentEntry = Mathf.Clamp(s_currentEntry - 1, 0, target.childCount - 1);
				}
			}
		}

		return true;
	}

	private void CheckIgnore() {
		if(!m_ignoreSwipe) {
			UpdateSwipe();
		}
	}

	private void PullBackSwipe() {
		if(!m_isDown) {
			LimitSwipe();
		}
	}

	void Update () {
		if(!m_canClick) return;
		if(!ProcessPressDown()) return;
		if(!ProcessPressUp()) return;

		// Post process
		PostProcessPressDown();

		CheckIgnore();

		PullBackSwipe();
	}
}
