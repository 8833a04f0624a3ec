/*
 * Covers the screen with a texture that stays black for half a second, then fades toward
 * transparent and removes itself. The timer advances in FixedUpdate, while OnGUI reads it and
 * steps through the turnToBlack, fadeInColor and done states. After 1.5 seconds it writes a
 * screenshot and destroys this component.
 */
using UnityEngine;


public class LoadingManager : MonoBehaviour 
{
    public enum eLoadingTransitionState{
        turnToBlack,
        fadeInColor,
        done
    };

    eLoadingTransitionState m_state;

    float m_timer;
    Texture2D m_blockTexture;
    Color m_origColor = new Color();

    void Awake()
    {
        m_state = eLoadingTransitionState.turnToBlack;
        m_timer = 0.0f;
        
        m_origColor = Color.black;

        m_blockTexture = Resources.Load("textures/loading/transition") as Texture2D;
    }

    void FixedUpdate()
    {
        m_timer += Time.fixedDeltaTime;
    }

    void OnGUI()
    {
        // Under 0.5 seconds it draws opaque black and returns before the state machine runs.
        if(m_timer < 0.5f)
        {
            m_origColor = Color.black;
            GUI.color = m_origColor;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_blockTexture);
            return;
        }

        switch (m_state)
        {
            // turnToBlack lasts a single OnGUI call; it only moves to fadeInColor, and the texture
            // is drawn black below.
            case eLoadingTransitionState.turnToBlack:
                m_origColor = Color.black;
                m_state = eLoadingTransitionState.fadeInColor;
                break;

            case eLoadingTransitionState.fadeInColor:
                // Until 1.5 seconds each call lerps the color toward clear by fixedDeltaTime times
                // 1.5 times the timer, so the fade speeds up over time; with a 0.02 fixed step at
                // a timer of 1.0, each call closes 3 percent of the remaining distance.
                if(m_timer > 1.5f)
                {
                    Application.CaptureScreenshot("eggrun.png");

                    m_state = eLoadingTransitionState.done;
                    m_origColor = Color.clear;
                    Destroy(this);
                    return;
                }
                else
                    m_origColor = Color.Lerp(m_origColor, Color.clear, 
                        Time.fixedDeltaTime*(m_timer*1.5f));
                    
                break;
        }

        GUI.color = m_origColor;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_blockTexture);
    }
}
