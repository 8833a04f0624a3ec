/*
 * Drives a help popup that shows one of five help sprites on a background renderer and reacts to
 * close, next and previous clicks. Each frame Update waits until a parent manager is set and the
 * popup animation has stopped, then passes Listeners to the inherited ListenerHandler, which casts
 * a ray at the point under the mouse and routes the hit by comparing the hit object with the
 * button fields. ChangeBg records the page in bgIndex and swaps the sprite, and CloseHelp resets
 * to the first page before running the ease-out transition and clearing the open flags.
 */
using UnityEngine;

public class HelpManager : ButtonManager {

    /* buttons */
    public GameObject closeButton;
    public GameObject nextButton;
    public GameObject prevButton;

    /* meshes */
    public Sprite help1Mesh;
    public Sprite help2Mesh;
    public Sprite help3Mesh;
    public Sprite help4Mesh;
    public Sprite help5Mesh;
    
    public SpriteRenderer bgSpriteRenderer;

    public int bgIndex;    

    void Start() 
    {
        Initialize();
        bgIndex = 0;
    }

    /// <summary>
    /// Indices 0 to 4 map to help1Mesh through help5Mesh; any other value still updates bgIndex but
    /// leaves the current sprite in place.
    /// </summary>
    public void ChangeBg(int p_bg)
    {
        bgIndex = p_bg;

        switch(p_bg)
        {
            case 0:
            {
                bgSpriteRenderer.sprite = help1Mesh;
                break;
            }

            case 1:
            {
                bgSpriteRenderer.sprite = help2Mesh;
                break;
            }

            case 2:
            {
                bgSpriteRenderer.sprite = help3Mesh;
                break;
            }

            case 3:
            {
                bgSpriteRenderer.sprite = help4Mesh;
                break;
            }

            case 4:
            {
                bgSpriteRenderer.sprite = help5Mesh;
                break;
            }
        }
    }

    #region Listeners
    void Listeners()
    {
        Vector2 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
         
        // A zero direction makes the raycast test only the point itself, so it hits the collider
        // under the cursor.
        RaycastHit2D hit = Physics2D.Raycast(v, Vector2.zero);
        if (hit) 
        {
            GameObject go = hit.transform.gameObject;

            if (go == closeButton) 
                ListenCloseHelp(hit, PopUpTransition.TRANSITION_MAINEASE_OUT);
            
            else if (go == nextButton)
                ListenHelpBg(hit, bgIndex);

            else if (go == prevButton)
                ListenPrevHelpBg(hit, bgIndex);
        }
    }
    #endregion
    
    void Update() 
    {
        if(parentManager == null)
            return;

        // Input is ignored while the open or close animation plays, so a click cannot land
        // mid-transition.
        if (animation.isPlaying)
            return;

        ListenerHandler(Listeners);
    }

    public void CloseHelp()
    {
        // Resetting to page 0 makes the next opening start on the first help page.
        ChangeBg(0);
        
        transform.GetComponent<PopUpTransition>().EndMe(PopUpTransition.TRANSITION_MAINEASE_OUT);
        
        parentManager.isSubMenuOpen = false;

        // The MainMenu help flag is cleared only when the loaded scene is main.
        if (Application.loadedLevelName == "main")
            Camera.main.GetComponent<MainMenu>().isHelpOpen = false;
    }
}
