/*
 * Once on Start, scales the object by aspect ratio times 1.4 across and 0.95 down, then nudges it
 * 0.05 along its own up axis.
 */
using UnityEngine;

public class AdjustBg2 : MonoBehaviour
{
	public const float WIDTH = 200f;
	public const float HEIGHT = 300f;

	//START
	private void Start ()
	{
		float l_screenWidth = Screen.width;
		float l_screenHeight = Screen.height;
		
		float l_ratio = l_screenWidth / l_screenHeight;

		transform.localScale = new Vector3 (l_ratio * 1.4f, 0.95f, 1);
		transform.localPosition += transform.up * 0.05f;

		Destroy (this);
	}
}
