/*
 * Runs the main menu. On start it initializes player stats and the inherited button handling,
 * opens the help popup the first time a user plays, and hides or animates the more-games button
 * depending on whether more-apps content is cached. Update stops listening while a sub menu is
 * open, and otherwise hands Listeners to ListenerHandler, which routes the clicked button to the
 * matching inherited Listen method. The three open flags track which popup is showing; HelpManager
 * and OptionsManager clear isHelpOpen and isOptionsOpen when they close.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : ButtonManager 
{
    public GameObject playButton;
    public GameObject optionsButton;
    public GameObject achievementsButton;
    public GameObject clothesButton;
    public GameObject helpButton;
    public GameObject statsButton;
    public GameObject shareButton;
    public GameObject moreGamesButton;

    Vector3 hintOrigScale = Vector3.zero;

    public bool isHelpOpen;
    public bool isStatsOpen;
    public bool isOptionsOpen;

    void Start()
    {
        // Player stats are initialized before Initialize and the first-time check, so values are
        // in place before any popup opens.
        PlayerStats.InitializeValues();

        Initialize();

        isHelpOpen = false;
        isStatsOpen = false;
        isOptionsOpen = false;

        // if new player
        if (PlayerPrefs.GetInt(Kongregate.username + "_FIRST_TIME", 0) == 0)
        {
            // play help!
            LoadSubMenu("helpholder", PopUpTransition.TRANSITION_MAINEASE_IN);
            // The help flag is set through the main camera's MainMenu, and only when the loaded
            // scene is main.
            if (Application.loadedLevelName == "main")
                Camera.main.GetComponent<MainMenu>().isHelpOpen = true;
            
            // Storing 1 under the per-user first-time key means help opens automatically just once
            // for each user name, and Save writes it out at once.
            PlayerPrefs.SetInt(Kongregate.username + "_FIRST_TIME", 1);
            PlayerPrefs.Save();
        }

        GameObject.Find("version").GetComponent<TextMesh>().text = "1.9.6";

        // With nothing cached the button is hidden, so its pulse animation starts only when there
        // is content to show.
        if (!Chartboost.CBBinding.hasCachedMoreApps())
            moreGamesButton.SetActive(false);
        else
            StartCoroutine(AnimateMoreGames());
    }

    /// <summary>
    /// Pulses the button's first child forever: it shrinks to 0.8 of its original scale, grows to
    /// 1.2, returns to 1.0, then pauses half a second. Each step lerps by deltaTime times 10 on
    /// every fixed update and snaps to the target once within 0.1 units; for a scale of (1,1,1) the
    /// shrink target is (0.8,0.8,0.8), and the snap happens once each axis is within about 0.058 of
    /// it.
    /// </summary>
    IEnumerator AnimateMoreGames()
    {
            Transform hintTrans = moreGamesButton.transform.GetChild(0);
            // The first scale seen is kept in hintOrigScale, so a restarted pulse does not take a
            // shrunken or grown scale as its base.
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
                        destScale, Time.deltaTime*speed);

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
                        destScale, Time.deltaTime*speed);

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
                        destScale, Time.deltaTime*speed);

                    if (Vector3.Distance(hintTrans.localScale, destScale) < 0.1f)
                    {
                        hintTrans.localScale = destScale;
                        break;
                    }
                }

                // The half-second pause sits between full pulses, after the scale is back at its
                // original value.
                yield return new WaitForSeconds(0.5f);
            }
    }

    #region Listeners
    
    void Listeners()
    {
        Vector2 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // A zero direction makes the raycast hit only the collider under the cursor point.
        RaycastHit2D hit = Physics2D.Raycast(v, Vector2.zero);

        if (hit)
        {
            GameObject go = hit.transform.gameObject;

            if (go == playButton) 
            {
                ListenPlayGame(hit);
            }
            else if (go == optionsButton) 
            {
                ListenOptions(hit);
            }

            else if (go == achievementsButton) 
            {
                ListenAchievements(hit);
            }

            else if (go == clothesButton) 
            {
                ListenClothes(hit);
            }

            else if (go == helpButton)
            {
                ListenHelp(hit);
            }

            else if (go == statsButton)
            {
                ListenStats(hit);
            }

            else if (go == shareButton)
            {
                ListenShare(hit);
            }

            else if (go == moreGamesButton)
            {
                ListenMoreGames(hit);
            }
        }
    }
    #endregion

    void Update()
    {
        // While a popup is open the menu buttons behind it do not react to clicks.
        if (isSubMenuOpen)
            return;

        ListenerHandler(Listeners);
    }
}
