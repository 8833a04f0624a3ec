/*
 * Plays sprite-sheet animations by moving this object's material texture offset across a grid of
 * columns by rows tiles. Start scales the texture to one tile. PlayAnimation(int) stops any
 * running animation, picks the frame rate and the frame range, and starts a coroutine that turns
 * each frame number into a tile through ComputeIndex. Looping animations run until another is
 * started, while one-shot ones clear isPlaying and playing when they finish.
 */
using UnityEngine;
using System.Collections;

public class AnimatedTiledTexture : MonoBehaviour {
	public const int ANIMATE_ONCE = 0;
	public const int ANIMATE_LOOP = 1;
	
	public const int ANIMATION_JUMP = 0;
	public const int ANIMATION_RUN = 1;
	public const int ANIMATION_DOUBLEJUMP = 2;
	public const int ANIMATION_IDLE = 3;
	public const int ANIMATION_DEAD = 4;
	public const int ANIMATION_DASH = 5;
	public const int ANIMATION_GLIDE = 6;
	
	public int columns = 6;
	public int rows = 6;
	public float framesPerSecond = 10f;

	[HideInInspector] public bool isPlaying;
	[HideInInspector] public int playing;
	
	// Use this for initialization
	void Start () {
		Vector2 offsets = new Vector2 (1f / columns, 1f / rows);
		renderer.sharedMaterial.SetTextureScale ("_MainTex", offsets);
	}
	
	public void PlayAnimation(int p_animation) {
		StopAllCoroutines ();
		switch (p_animation) {
		case ANIMATION_JUMP:
			framesPerSecond = 10f;
			StartCoroutine(PlayAnimation(ANIMATE_ONCE, 9, 13));
			break;
		// RUN sets no frame rate, so it plays at whichever rate was set last.
		case ANIMATION_RUN:
			StartCoroutine(PlayAnimation(ANIMATE_LOOP, 0, 8));
			break;
		case ANIMATION_DOUBLEJUMP:
			framesPerSecond = 8f;
			StartCoroutine(PlayAnimation(ANIMATE_ONCE, 14, 18));
			break;
		case ANIMATION_IDLE:
			framesPerSecond = 4f;
			StartCoroutine(PlayAnimation(ANIMATE_LOOP, 25, 31));
			break;
		case ANIMATION_DEAD:
			framesPerSecond = 15f;
			StartCoroutine(PlayAnimation(ANIMATE_ONCE, 44, 48));
			break;
		case ANIMATION_DASH:
			framesPerSecond = 30f;
			StartCoroutine(PlayAnimation(ANIMATE_LOOP, 19, 24));
			break;
		case ANIMATION_GLIDE:
			framesPerSecond = 30f;
			StartCoroutine(PlayAnimation(ANIMATE_LOOP, 32, 43));
			break;
		}
		playing = p_animation;
	}
	
	/// <summary>
	/// Flips the row order, so frame numbers count rows from the top while texture offsets count
	/// rows from the bottom; rows serves as both row width and row count. With rows 6 and p_index
	/// 9, left is 2, giving 36 - 12 + 3 = 27.
	/// </summary>
	int ComputeIndex(int p_index) {
		int up = rows;
		int down = rows * rows;
		int left = (((int)Mathf.Floor (p_index / rows)) + 1);
		return down - up * left + p_index % rows;
	}
		
	IEnumerator PlayAnimation(int p_type, int p_min, int p_max) {
		isPlaying = true;
		int curr = 0;
		int currMax = p_max - p_min + 1;
		int index = ComputeIndex(p_min + curr);
		
		while (true) {
			// While the game is paused the current frame is held, not advanced.
			if (GameManager.s_state == GameManager.STATE_PAUSED) {
				yield return new WaitForEndOfFrame();
				continue;
			}
			// x is the fractional part of index / columns, and y is the row divided by rows; index
			// 27 with 6 columns gives x 0.5 and y 4/6.
			Vector2 offset = new Vector2 ( index / (float)(columns) - (index / (columns)) ,
			                              (index / (columns)) / (float)(rows) );
			renderer.sharedMaterial.SetTextureOffset ("_MainTex", offset);
			
			curr = (curr + 1) % (currMax);
			index = ComputeIndex(p_min + curr);
			
			// curr wraps to 0 only after the last frame has been shown, so a one-shot range of 9
			// to 13 shows five frames and then ends.
			if (p_type == ANIMATE_ONCE && curr == 0) {
				break;
			} else {
				yield return new WaitForSeconds(1f / framesPerSecond);
			}
		}		
		
		isPlaying = false;
		playing = -1;
	}
}
