/*
 * Runs the options popup. On start it shows on or off sprites for music and sound effects from the
 * per-user saved settings, which default to on when nothing is saved. Update waits for a parent
 * manager and for the popup animation to finish, then passes Listeners to ListenerHandler, which
 * routes a clicked button to the inherited close, music, sound, Facebook or Twitter handler.
 * CloseOptions plays the ease-out transition, clears the parent's sub-menu flag and drops the
 * parent reference, so Update stops listening afterwards.
 */
using UnityEngine;

public class OptionsManager : ButtonManager {

    /* buttons */
    public GameObject closeButton;
    public GameObject bgmButton;
    public GameObject sfxButton;
    public GameObject facebookButton;
    public GameObject twitterButton;

    /* children rendererd mesh */
    public SpriteRenderer bgmSpriteRenderer;
    public SpriteRenderer sfxSpriteRenderer;

    /* meshes */
    public Sprite spriteBgmOn;
    public Sprite spriteBgmOff;
    public Sprite spriteSfxOn;
    public Sprite spriteSfxOff;

    void Start() 
    {
        Initialize();

        // init from save file
        if (PlayerPrefs.GetInt(Kongregate.username + "_BGM_ON", 1) == 0)
        {
            // Only a stored 0 shows the off sprite; a missing key reads as 1 and shows on.
            bgmSpriteRenderer.sprite = spriteBgmOff;
        }
        else
        {
            bgmSpriteRenderer.sprite = spriteBgmOn;
        }

        // Sound effects follow the same rule, under their own per-user key.
        if (PlayerPrefs.GetInt(Kongregate.username + "_SFX_ON", 1) == 0)
        {
            sfxSpriteRenderer.sprite = spriteSfxOff;
        }
        else
        {
            sfxSpriteRenderer.sprite = spriteSfxOn;
        }
    }

    #region Listeners
    void Listeners()
    {
        Vector2 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
         
        // A zero direction makes the raycast hit only the collider under the cursor.
        RaycastHit2D hit = Physics2D.Raycast(v, Vector2.zero);
        if (hit) 
        {
            GameObject go = hit.transform.gameObject;

            if (go == closeButton) 
                ListenClose(hit, PopUpTransition.TRANSITION_MAINEASE_OUT);
            
            else if (go == bgmButton)
                ListenBgm(hit);
            
            else if (go == sfxButton)
                ListenSfx(hit);

            else if (go == facebookButton)
                ListenFacebook(hit);

            else if (go == twitterButton)
                ListenTwitter(hit);
        }
    }
    #endregion
    
    void Update() 
    {
        if(parentManager == null)
            return;

        // Input is ignored while the popup animates in or out.
        if (animation.isPlaying)
            return;

        ListenerHandler(Listeners);
    }

    public void CloseOptions()
    {
        transform.GetComponent<PopUpTransition>().EndMe(PopUpTransition.TRANSITION_MAINEASE_OUT);
        parentManager.isSubMenuOpen = false;

        // With parentManager cleared, Update returns early, so no further clicks are handled while
        // the popup closes.
        this.parentManager = null;

        // The MainMenu options flag is cleared only when the loaded scene is main.
        if (Application.loadedLevelName == "main")
            Camera.main.GetComponent<MainMenu>().isOptionsOpen = false;
    }
}
