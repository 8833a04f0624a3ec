/*
 * Plays the coin's animation when a collider whose name contains "player" enters it, then destroys
 * the coin once the animation stops.
 */
using UnityEngine;
using System.Collections;

public class CoinManager : MonoBehaviour
{
	private IEnumerator DestroyOnFinish ()
	{
		while (true)
		{
			if (animation.isPlaying == false)
				break;

			// The coroutine checks once per frame, at the end of the frame, whether the animation
			// is still playing.
			yield return new WaitForEndOfFrame ();
		}

		Destroy (gameObject);
	}

	private void OnTriggerEnter (Collider p_col)
	{
		if (p_col.name.Contains ("player"))
		{
			animation.Play ();
			StartCoroutine (DestroyOnFinish ());
		}
	}
}
