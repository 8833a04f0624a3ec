/*
 * Runs the in-game pause panel. At start it hides every renderer under the panel, using
 * ToggleRenderers to walk the hierarchy. ChangeShopable swaps the sprite on shopMeshFilter and,
 * when shopping is possible, raises a sibling hint's sorting order and starts a looping pulse on
 * it. Update listens only once a parent manager is set and the panel animation is idle, casting
 * against the pause layer alone. ClosePause ends the panel, stops the hint pulse, returns the game
 * to the ready state, restores music volume and clears the player's pause-button flags.
 */
using UnityEngine;
using System.Collections;

public class PauseManager : ButtonManager 
{
    public GameObject homeButton;
    public GameObject pausePlayButton;
    public GameObject restartLevelButton;
    public GameObject clothesButton; 

    public Sprite shopableMesh;
    public Sprite origMesh;
    public SpriteRenderer shopMeshFilter;

    public TextMesh objectiveText;
    
    Vector3 hintOrigScale;

    /// <summary>
    /// Sets enabled on this transform's renderer if it has one, then recurses into every child, so
    /// the whole subtree is shown or hidden; children without renderers are passed through to their
    /// own children.
    /// </summary>
    public void ToggleRenderers(Transform p_trans, bool p_toggle)
    {
        if (p_trans.renderer != null)
        {
            p_trans.renderer.enabled = p_toggle;
        }

        foreach (Transform t in p_trans)
        {
            ToggleRenderers(t, p_toggle);
        }
    }

    void Start() 
    {
        Initialize();

        // Zero marks the hint's original scale as not yet captured, and AnimateHint records the
        // real scale on its first run.
        hintOrigScale = Vector3.zero;

        ToggleRenderers(this.transform, false);
    }

    public void StopAnimateHint()
    {
        // Stopping by name works only because ChangeShopable starts the coroutine with the string
        // "AnimateHint"; a coroutine started from an IEnumerator would not be stopped this way.
        StopCoroutine("AnimateHint");
    }

    /// <summary>
    /// Pulses the hint forever: it shrinks to 0.8 of its original scale, grows to 1.2, returns to
    /// 1.0, then pauses half a second. Each step lerps by fixedDeltaTime times 10 and snaps to the
    /// target once within 0.1 units; with a 0.02 fixed step, each update covers 20 percent of the
    /// remaining distance.
    /// </summary>
    IEnumerator AnimateHint()
    {
        Transform hintTrans = shopMeshFilter.transform.parent.FindChild("hint");
        // Keeping the first captured scale stops a restart in mid-pulse from taking a shrunken or
        // grown scale as its base.
        if (hintOrigScale == Vector3.zero)
            hintOrigScale = hintTrans.localScale;

        Vector3 origScale = hintOrigScale;  

        float speed = 10f;

        while (true)
        {
            yield return new WaitForFixedUpdate();

            Vector3 destScale = origScale * 0.8f;

            while (true)
            {
                yield return new WaitForFixedUpdate();

                hintTrans.localScale = Vector3.Lerp(hintTrans.localScale, 
                    destScale, Time.fixedDeltaTime*speed);

                if (Vector3.Distance(hintTrans.localScale, destScale) < 0.1f)
                {
                    hintTrans.localScale = destScale;
                    break;
                }
            }

            destScale = origScale * 1.2f;

            while (true)
            {
                yield return new WaitForFixedUpdate();

                hintTrans.localScale = Vector3.Lerp(hintTrans.localScale, 
                    destScale, Time.fixedDeltaTime*speed);

                if (Vector3.Distance(hintTrans.localScale, destScale) < 0.1f)
                {
                    hintTrans.localScale = destScale;
                    break;
                }
            }

            destScale = origScale;

            while (true)
            {
                yield return new WaitForFixedUpdate();

                hintTrans.localScale = Vector3.Lerp(hintTrans.localScale, 
                    destScale, Time.fixedDeltaTime*speed);

                if (Vector3.Distance(hintTrans.localScale, destScale) < 0.1f)
                {
                    hintTrans.localScale = destScale;
                    break;
                }
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// The hint is looked up as a sibling named "hint" under shopMeshFilter's parent; its sorting
    /// order is set to 5 when shopping is possible and to -1 otherwise, and the pulse starts only
    /// in the first case.
    /// </summary>
    public void ChangeShopable(bool p_canShop)
    {
        if (p_canShop)
        {
            shopMeshFilter.sprite = shopableMesh;
            shopMeshFilter.transform.parent.FindChild("hint").
                GetComponent<SpriteRenderer>().sortingOrder = 5;

            StartCoroutine("AnimateHint");
        }
        else
        {
            shopMeshFilter.sprite = origMesh;
            shopMeshFilter.transform.parent.FindChild("hint").
                GetComponent<SpriteRenderer>().sortingOrder = -1;
        }
    }

    #region Listeners
    void Listeners()
    {
        Vector2 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The raycast reaches 10 units and uses a one-bit mask built from PAUSE_LAYER, so only
        // colliders on that layer respond.
        RaycastHit2D hit = Physics2D.Raycast(v, Vector2.zero, 
            10f, 1 << LayerMask.NameToLayer("PAUSE_LAYER"));

        if (hit) 
        {
            GameObject go = hit.transform.gameObject;

            if (go == homeButton)
                ListenBackToMain(hit);

            else if (go == pausePlayButton)
                ListenPausePlay(hit);

            else if (go == restartLevelButton)
                ListenRestartLevel(hit);
            
			else if (go == clothesButton)
				ListenClothes(hit);
        }
    }
    #endregion
    
    void Update() 
    {
        if (parentManager == null)
            return;

        // Input is ignored while the panel animates in or out.
        if (animation.isPlaying)
            return;

        // In STATE_RESULTS the panel destroys itself, yet the listeners still run this frame.
        if (GameManager.s_state == GameManager.STATE_RESULTS)
            GameObject.Destroy(gameObject);

        ListenerHandler(Listeners);
    }

    public void ClosePause()
    {
        // Unlike the other popups, the pause panel closes with the plain ease-out transition.
        transform.GetComponent<PopUpTransition>().EndMe(PopUpTransition.TRANSITION_EASE_OUT);
        parentManager.isSubMenuOpen = false;

        // The hint pulse is stopped so it does not keep running after the panel closes.
        StopAnimateHint();

        // Sets game state back to STATE_READY and restores full music volume.
        GameManager.s_state = GameManager.STATE_READY;

        SoundManager.instance.bgmSrc.volume = 1.0f;

        // Both pause-press flags on the player side are cleared as the panel closes.
        GameObject.FindWithTag("Player").GetComponent<Controls>().isOverPauseButton = false;
        ControlPlayer.s_isPauseOnDown = false;
    }
}
