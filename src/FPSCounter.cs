/*
 * Every `frequency` seconds, divides the frames elapsed by the real time elapsed and shows the
 * rounded result in this object's GUIText.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(GUIText))]
public class FPSCounter : MonoBehaviour
{
	public float frequency = 0.5f;

	public int FramesPerSec{ get; protected set; }

	private void Start ()
	{
		StartCoroutine(FPS());
	}

	private IEnumerator FPS()
	{
		while (true)
		{
			int lastFrameCount = Time.frameCount;
			float lastTime = Time.realtimeSinceStartup;

			yield return new WaitForSeconds (frequency);

			float timeSpan = Time.realtimeSinceStartup - lastTime;
			int frameCount = Time.frameCount - lastFrameCount;

			// For example, 30 frames over 0.5 seconds gives 60 fps.
			FramesPerSec = Mathf.RoundToInt(frameCount/timeSpan);

			gameObject.guiText.text = FramesPerSec.ToString () + " fps";
		}
	}
}
