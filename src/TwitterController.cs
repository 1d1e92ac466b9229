/*
 * Runs the Twitter share flow around the menu's loading circle. Login shows the circle, and the
 * login, post and request callbacks hide it, reset the menu's Twitter toggle and update the share
 * flags. loginSucceeded posts cached_texture when is_need_post_screenshot_after_login is set, and
 * the static posted flag is shared by every instance.
 */
using UnityEngine;

public class TwitterController : MonoBehaviour {

	bool is_need_post_screenshot_after_login;
	Texture2D cached_texture;
	public static bool is_already_screen_posting_or_posted;

	void Start () {
		Menu.I.LoadingCircle (false);
	}

	public void Login () {
		Menu.I.LoadingCircle (true);
	}

	public void Logout () {
	}

	public void PostScreenShot (Texture2D texture) {
		
	}

	void OnScreenShotPosted () {
		Menu.I.LoadingCircle (false);
		// Once this is set, loginFailed leaves the loading circle alone; requestDidFailEvent
		// clears it again.
		is_already_screen_posting_or_posted = true;
		if (Screenshoter.I != null) {
			Screenshoter.I.ScreenshotSaved(ShareType.to_twitter);
		}
	}
		
	
	
#region TwitterCallbackHandlers

	void OnEnable() {

	}
	
	void OnDisable() {

	}

	void twitterInitializedEvent() {
		
		Main.DebugLog("twitterInitializedEvent");
		
	}	

	void loginSucceeded(string username) {

		Menu.I.LoadingCircle (false);
		if (Menu.I != null) {
			Menu.I.TwitterToggle(false);
		}
		if (is_need_post_screenshot_after_login && cached_texture != null) {
			PostScreenShot (cached_texture);
		}

		Main.DebugLog("Successfully logged in to Twitter: " + username);
	}
	
	void loginFailed(string error) {
		if (!is_already_screen_posting_or_posted) {
			Menu.I.LoadingCircle (false);
		}
		if (Menu.I != null) {
			Menu.I.TwitterToggle(false);
		}
		// Clearing the flag drops any pending post, so a later successful login will not post the
		// cached texture.
		is_need_post_screenshot_after_login = false;

		Main.DebugLog("Twitter login failed: " + error);
	}
	
	void requestDidFailEvent(string error) {
		Main.DebugLog ("requestDidFailEvent: " + error);

		Menu.I.LoadingCircle (false);
		is_already_screen_posting_or_posted = false;
		if (CarController.I != null) {
			Main.allow_to_show_hint_on_gameover = true;
			// Messages about host resolution or the network connection get the internet error
			// hint, and any other message gets the generic error.
			if (error.Contains("Unable to resolve host") || error.Contains("Could not reach the desired host") || error.Contains("network connection") ) {
				CarController.I.ShowHint (Translate.I.DoTranslate("ERROR_INTERNET"), HintType.big);
			} else {
				CarController.I.ShowHint (Translate.I.DoTranslate("ERROR_UNKNOWN"), HintType.big);
			}
		}
	}	
	
	void requestDidFinishEvent(object result) {
		
	}

#endregion
}
