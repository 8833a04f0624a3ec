/*
 * Runs a popup keypad for redeeming a code worth 100 bolts. DownloadText fetches the current code
 * and its day as comma-separated text, Listeners routes presses on the popup's layer to button
 * handlers, and Confirm compares the entered text with the code. Redemption is recorded in
 * PlayerPrefs under username, day and code, and isDownloading and isDone block keypad presses
 * while a download runs or a result message shows.
 */
using UnityEngine;
using System.Collections;
using System.Net;
using System.IO;

public class FreeMoney : ButtonManager {
	
	public GameObject button_0;
	public GameObject button_1;
	public GameObject button_2;
	public GameObject button_3;
	public GameObject button_4;
	public GameObject button_5;
	public GameObject button_6;
	public GameObject button_7;
	public GameObject button_8;
	public GameObject button_9;
	public GameObject button_a;
	public GameObject button_b;
	public GameObject button_c;
	public GameObject button_d;
	public GameObject button_e;
	public GameObject button_f;
	public GameObject button_ok;
	public GameObject button_back;
	public GameObject button_cancel;
	public GameObject button_fb;
	public GameObject button_tw;
	
	public TextMesh textDisplay;

	/// <summary>
	/// Filled from the server reply together with code; both form part of the PlayerPrefs
	/// redemption key.
	/// </summary>
	private string currDay;
	private string currText;
	private string code;
	private bool isDownloading;
	private bool isDone;
	
	public void SetText(string p_str) {
		currText = p_str;
		textDisplay.text = currText;
	}
	
	public void AddText(string p_str) {
		// Stops at five characters; the length check reads currText, while the new text is built
		// from what the display currently shows.
		if(currText.Length >= 5) return;
		currText = (textDisplay.text + p_str);
		textDisplay.text = currText;
	}
	
	public void DeleteText() {
		// An empty string is left alone, so Substring never gets a negative length.
		if(currText.Length <= 0) return;
		currText = currText.Substring(0, currText.Length - 1);
		textDisplay.text = currText;
	}
	
	/// <summary>
	/// Runs three seconds after a successful redemption: plays the closing transition, clears the
	/// parent's submenu flag and drops parentManager, which stops Update from listening.
	/// </summary>
	void Close() {
		if(Application.loadedLevelName == "clothes")
			Camera.main.GetComponent<ClothesMenu>().isFreeMoneyOpen = false;
		transform.GetComponent<PopUpTransition>().EndMe(4);
		transform.GetComponent<ButtonManager>().parentManager.isSubMenuOpen = false;
		transform.GetComponent<ButtonManager>().parentManager = null;
	}
	
	void EmptyText() {
		textDisplay.text = string.Empty;
		currText = string.Empty;
		isDone = false;
	}
	
	public void Confirm() {
		if(currText == code) {
			// A stored 0, also the default for a missing key, means this username has not used
			// this code on this day on this device.
			if(PlayerPrefs.GetInt(Kongregate.username + "_" + currDay + "_" + code,0) == 0) {
				textDisplay.text = "Get 100 Bolts!";
				isDone = true;
				Invoke("Close",3.0f);
				PlayerStats.Add100Money();
				PlayerPrefs.SetInt(Kongregate.username + "_" + currDay + "_" + code,1);
				PlayerPrefs.Save();
			} else {
				textDisplay.text = "Code Already Used";
				isDone = true;
				Invoke("EmptyText",3.0f);
			}
		} else {
			textDisplay.text = "Invalid/Expired Code";
			isDone = true;
			Invoke("EmptyText",3.0f);
		}
	}
	
	IEnumerator DownloadTextFromServer() {
		isDownloading = true;
		WWW www = new WWW("http://codes.example/gamefiles/hash/gamefiles/getroboruncode.php");
		yield return www; 
		
		string datatext = string.Empty;
		
		if(www.error != null) {
			Debug.Log ("ERROR: " + www.error);
			SetText("Error: Cannot Connect");
		} else {
			datatext = www.text;

			// A reply under 20 characters is read directly as code and day; a longer one triggers
			// a second request to the same address. Both paths expect at least one comma.
			if(datatext.Length < 20) {
				Debug.Log ("CODE: " + datatext);
				string[] data = datatext.Split(',');
				code = data[0];
				currDay = data[1];
				SetText(string.Empty);

			} else  {
				var request = WebRequest.Create ("http://codes.example/gamefiles/hash/gamefiles/getroboruncode.php") as HttpWebRequest;

				try {
					// GetResponse blocks, so the frame waits until the reply or an error arrives.
					using (var stream = request.GetResponse ().GetResponseStream ()) {
						using (var reader = new StreamReader (stream)) {
							datatext = reader.ReadToEnd();
							
							Debug.Log ("DATA: " + datatext);
							
							string[] data = datatext.Split(',');
							
							Debug.Log ("0: " + data[0]);
							Debug.Log ("1: " + data[1]);

							code = data[0];
							currDay = data[1];
							SetText(string.Empty);
						}
					}
				}
				catch(WebException ex) {	
					Debug.Log ("STATUS: " + ex.Status);
			        // The error message appears only when the failed response exists and its
			        // ContentLength is not zero; otherwise the display keeps its text.
			        if (ex.Response != null && ex.Response.ContentLength != 0)
			        {
			           using (var stream = ex.Response.GetResponseStream ()) 
			           {
			              using (var reader = new StreamReader (stream))
			              {
							Debug.Log ("ERROR: " + reader.ReadToEnd());
							SetText("Error: Cannot Connect");
			               
						  }
					   }
					}
				}
			}
		}
		
		// Unblocks keypad input once either path has finished.
		isDownloading = false;
	}
	
	public void DownloadText() {
		// Same reset as Start, then the download; the coroutine sets isDownloading to true as soon
		// as it starts.
		isDownloading = false;
		isDone = false;
		currText = string.Empty;
		code = string.Empty;
		currDay = string.Empty;
		SetText("Downloading...");
		StartCoroutine(DownloadTextFromServer());
	}
	
	void Start() {
		Initialize();
		isDownloading = false;
		isDone = false;
		currText = string.Empty;
		code = string.Empty;
		currDay = string.Empty;
		SetText("Downloading...");
		textDisplay.renderer.sortingOrder = 12;
	}
	
	void Listeners () {
		// A zero-direction ray of length 10 from the pointer's world point hits the collider under
		// it, restricted to FREEMONEY_LAYER.
		RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),Vector2.zero, 10.0f, 1 << LayerMask.NameToLayer("FREEMONEY_LAYER"));
		
		if(hit) {
			GameObject go = hit.transform.gameObject;
			// Cancel is tested before the isDownloading and isDone gates, so the popup can close
			// while waiting or while a message shows.
			if(go == button_cancel) ListenCloseFreeMoney(hit, 4);
			
			if(isDownloading) return;
			if(isDone) return;

			// Keys 0 to 9 and a to f pass the values 0 to 15.
			if(go == button_0) {
				ListenFreeMoneyInputButtons(hit, 0);
			} else if(go == button_1) {
				ListenFreeMoneyInputButtons(hit, 1);
			} else if(go == button_2) {
				ListenFreeMoneyInputButtons(hit, 2);
			} else if(go == button_3) {
				ListenFreeMoneyInputButtons(hit, 3);
			} else if(go == button_4) {
				ListenFreeMoneyInputButtons(hit, 4);
			} else if(go == button_5) {
				ListenFreeMoneyInputButtons(hit, 5);
			} else if(go == button_6) {
				ListenFreeMoneyInputButtons(hit, 6);
			} else if(go == button_7) {
				ListenFreeMoneyInputButtons(hit, 7);
			} else if(go == button_8) {
				ListenFreeMoneyInputButtons(hit, 8);
			} else if(go == button_9) {
				ListenFreeMoneyInputButtons(hit, 9);
			} else if(go == button_a) {
				ListenFreeMoneyInputButtons(hit, 10);
			} else if(go == button_b) {
				ListenFreeMoneyInputButtons(hit, 11);
			} else if(go == button_c) {
				ListenFreeMoneyInputButtons(hit, 12);
			} else if(go == button_d) {
				ListenFreeMoneyInputButtons(hit, 13);
			} else if(go == button_e) {
				ListenFreeMoneyInputButtons(hit, 14);
			} else if(go == button_f) {
				ListenFreeMoneyInputButtons(hit, 15);
			} else if(go == button_ok) {
				ListenFreeMoneyOk(hit);
			} else if(go == button_back) {
				ListenFreeMoneyBack(hit);
			} else if(go == button_fb) {
				ListenFreeMoneyFb(hit);
			} else if(go == button_tw) {
				ListenFreeMoneyTw(hit);
			}
		}
	}
	
	void Update () {
		// Listening needs an attached parent manager and no animation playing; closing sets
		// parentManager to null, which ends input handling.
		if(parentManager == null) return;
		if(animation.isPlaying) return;
		
		ListenerHandler(new ButtonHandler.TouchListener(Listeners));
	}
	
	public void CloseFreeMoney() {
		transform.GetComponent<PopUpTransition>().EndMe(4);
		parentManager.isSubMenuOpen = false;
		parentManager = null;
		
		if(Application.loadedLevelName == "clothes")
			Camera.main.GetComponent<ClothesMenu>().isFreeMoneyOpen = false;
	}
}
