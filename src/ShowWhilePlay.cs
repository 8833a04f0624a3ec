/*
 * Hides the renderers and colliders of this object and all its descendants at start. It shows them
 * once the game enters the play state, then removes itself.
 */
using UnityEngine;

public class ShowWhilePlay : MonoBehaviour {

	// Use this for initialization
	void Start () {
		SetEnablility(false, transform); 
	}
	
	void SetEnablility(bool p_isEnabled, Transform p_trans)
	{
		if (p_trans.renderer)
			p_trans.renderer.enabled = p_isEnabled;
		if (p_trans.collider)
			p_trans.collider.enabled = p_isEnabled;
		foreach(Transform t in p_trans)
		{
			SetEnablility(p_isEnabled, t);
		}
	}

	// Update is called once per frame
	void Update () {
		if (GameManager.s_state == GameManager.STATE_PLAY)
		{
			SetEnablility(true, transform); 
			
			Destroy(this);
		}
	}
}
