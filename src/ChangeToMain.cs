/*
 * Loads the scene named "main" as soon as this component starts, and draws a notice label whenever
 * m_isPirated is true. IsPirated compares the edited source value and the absolute URL against one
 * fixed address, and only on the Windows and OS X web player platforms.
 */
using UnityEngine;

public class ChangeToMain : MonoBehaviour
{
    string m_editedSrcValue = string.Empty;
    string m_absoluteUrl = string.Empty;
    bool m_isPirated = false;

    string m_loc;
    string debug1;
    string debug2;
    string debug3;
    string debug4;

    /// <summary>
    /// Returns false on every other platform; on a web player either mismatch alone makes it true,
    /// and the URL comparison ignores case while the source comparison does not.
    /// </summary>
    bool IsPirated()
    {
        bool val = false;
        
        if(Application.platform == RuntimePlatform.WindowsWebPlayer ||
            Application.platform == RuntimePlatform.OSXWebPlayer)
        {
            if(m_editedSrcValue != "http://studio.example/sandbox/roborun/roborunweb.unity3d")
                val = true;

            if(string.Compare(m_absoluteUrl, "http://studio.example/sandbox/roborun/roborunweb.unity3d", true) != 0)
                val = true;
        }

        return val;
    }

    void Start()
    {
        Application.LoadLevel("main");
    }

    void OnGUI()
    {
        if(m_isPirated == true)
        {
            GUILayout.Label("This game is pirated. You can play the original game at " +
                "http://studio.example/play-free-games/robo-run/");
        }
    }
}
