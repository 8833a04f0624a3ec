/*
 * Lights one dot of a page indicator to match SwipeManager's current entry. The "on" and "off"
 * children each hold dots named "1", "2" and so on, and UpdateRenderer shows a dot in one set and
 * hides it in the other.
 */
using UnityEngine;

public class IndicatorHandler : MonoBehaviour
{
	public int currIndicator;

	public void UpdateRenderer (string p_child, bool p_enabled)
	{
		transform.FindChild ("on").FindChild (p_child).renderer.enabled = p_enabled;
		transform.FindChild ("off").FindChild (p_child).renderer.enabled = !p_enabled;
	}

	// START
	private void Start ()
	{
		currIndicator = 0;
		UpdateRenderer ("1", true);
	}

	// UPDATE
	private void Update ()
	{
		// UPDATE INDICATOR
		if (currIndicator != SwipeManager.s_currentEntry)
		{
			// Entries are zero-based but dot names start at "1", so entry 2 turns off dot "3".
			UpdateRenderer (""+(currIndicator+1), false);

			currIndicator = SwipeManager.s_currentEntry;

			UpdateRenderer (""+(currIndicator+1), true);
		}
	}
}
