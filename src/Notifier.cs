using UnityEngine;

/// <summary>
/// Short-lived message popup that survives a scene change and removes itself after 3 seconds.
/// </summary>
public class Notifier : MonoBehaviour
{
	void Awake()
	{
		if(Application.loadedLevelName != "game")
		{
			// Outside the game scene the popup is shrunk to a tenth of its size.
			transform.localScale *= 0.1F;
		}
		else
		{
			// In the game it rides on the camera so it stays on screen while the view scrolls.
			transform.parent = Camera.main.transform;
		}

		Destroy(this.gameObject, 3);
		DontDestroyOnLoad(this.gameObject);
	}

	public void SetText(string p_text)
	{
		transform.GetChild(0).GetChild(0).GetComponent<TextMesh>().text = "" + p_text;
	}

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
