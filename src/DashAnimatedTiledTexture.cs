/*
 * Animates a sprite sheet by stepping the shared material's texture offset over a columns-by-rows
 * grid. Start scales the texture to one cell and hides the renderer; StartAnimation shows it and
 * runs PlayAnimation until StopAnimation hides it again.
 */
using UnityEngine;

public class DashAnimatedTiledTexture : MonoBehaviour
{
    public int columns = 3;
    public int rows = 3;
    public float framesPerSecond = 10f;
 
    void Start()
	{
		Vector2 size = new Vector2(1.0f / columns, 1.0f / rows);
        renderer.sharedMaterial.SetTextureScale("_MainTex", size);
		renderer.enabled = false;
	}
	
	public void StartAnimation() {
		renderer.enabled = true;
		StartCoroutine("PlayAnimation");
	}
	
	public void StopAnimation() {
		renderer.enabled = false;
		StopCoroutine("PlayAnimation");
	}
	
	
	int ComputeIndex(int p_index) {
		int sqrtRow = rows;
		int sqrRow = rows * rows;
		int factor = (int)Mathf.Floor(p_index/rows) + 1;
		
		// Reverses the row order while keeping the column p_index % rows: with rows 3, inputs 0, 3
		// and 6 give 6, 3 and 0.
		return sqrRow - (sqrtRow * factor) + (p_index%rows);
	}
	
	System.Collections.IEnumerator PlayAnimation()
	{
		int index = 9;
		while (true)
		{
			if(GameManager.s_state == GameManager.STATE_PAUSED) {
				yield return new WaitForEndOfFrame();
				continue;
			}
			
			Vector2 offset = new Vector2((float)index/columns - index/columns, (float)(index/columns) / rows);
			renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
			
			index = ComputeIndex((index + 1) % 9);
			yield return new WaitForSeconds(1.0f/framesPerSecond);
		}   
	}
}
