/*
 * Forwards analytics session and event calls through Application.ExternalCall to functions of the
 * same names on the hosting web page. Each static method passes its arguments straight through,
 * and the session is ended when the application quits.
 */
using UnityEngine;
 
public class FlurryManager : MonoBehaviour 
{
    public const string KEY = "YOUR_FLURRY_API_KEY";
	public const string VERSION = "1.9.6";
    void Awake()
    {
    }
 
    void OnGUI()
    {
    }
 
    void OnApplicationQuit ()
    {
        EndSession();
    }
	
	public static void SetAppVersion(string p_version) {
		Application.ExternalCall("SetAppVersion", p_version);
	}
    public static void StartSession(string p_key)
    {
        Application.ExternalCall("StartSession", p_key);
    }
	
	public static void EndSession() {
		Application.ExternalCall("EndSession");
	}
	
	public static void PauseSession() {
		Application.ExternalCall("PauseSession");
	}
	
	public static void LogEvent(string p_name) {
		Application.ExternalCall("LogEvent", p_name);
	}
	
	public static void TimedEvent(string p_name) {
		Application.ExternalCall("TimedEvent", p_name);
	}
	public static void EndTimedEvent(string p_name) {
		Application.ExternalCall("EndTimedEvent", p_name);
	}
}
