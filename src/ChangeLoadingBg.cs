/*
 * Clears GameManager's loading flag on Awake, then removes this component.
 */
using UnityEngine;

public class ChangeLoadingBg : MonoBehaviour
{
	private void Awake ()
	{
		GameManager.s_isLoadingOpen = false;
		Destroy (this);
	}
}
