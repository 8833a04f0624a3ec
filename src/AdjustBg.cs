/*
 * Widens this object to fit the screen's aspect ratio and sets draw order for every TextMesh once
 * on Awake, then removes the component. Dividing floats keeps the ratio fractional: at 1920x1080
 * the ratio is about 1.778, so the x scale is about 1.19.
 */
using UnityEngine;

public class AdjustBg : MonoBehaviour
{
	private void Awake ()
	{
		float l_screenWidth = Screen.width;
		float l_screenHeight = Screen.height;
        
		float l_ratio = l_screenWidth / l_screenHeight;

		transform.localScale = new Vector3 (l_ratio * 0.67f, 1, 1);

        TextMesh[] l_texts = FindObjectsOfType<TextMesh> ();

        foreach (TextMesh l_text in l_texts)
        {
            l_text.renderer.sortingOrder = 10;

            // Every TextMesh is drawn at order 10 except one named "version", which drops to 1 and
            // so draws beneath the others.
            if (l_text.name == "version")
            {
                l_text.renderer.sortingOrder = 1;
            }
        }

		// Removing only this component leaves the object and the new scale in place.
		Destroy (this);
	}
}
