/*
 * Declares static state that every instance and other scripts share: a friends-ID string, a
 * next-loading time and two in-progress flags. It also keeps per-instance fields for a cached
 * texture, follow-up actions after login and a user id.
 */
using UnityEngine;

public class FacebookController : MonoBehaviour {
	/// <summary>
	/// The string starts empty rather than null.
	/// </summary>
	public static string friends_ids = string.Empty;
	public static float friends_ids_next_loading = 0; 
	/// <summary>
	/// Both static flags start false and are shared by all instances.
	/// </summary>
	public static bool is_already_screen_posting_or_posted = false;
	public static bool is_already_getting_friends = false;
	
	Texture2D cached_texture;
	bool is_need_post_screenshot_after_login;
	bool is_need_get_friends_after_login;
	private	string _userId = string.Empty;

	void completionHandler(string error, object result) {
	}	

	void Start () {
	}
	
	public void LoginForRead() {
	}
	
	public void LoginForPublish() {
	}
	
	public void Logout() {
	}	
	
	public void PostScreenShot(Texture2D texture) {
	}
	
	void OnScreenShotPosted() {
	}
	
	public void GetFriends() {
	}
	
	public void GetUserID() {
	}

	#region FB event handling functions
	void OnEnable(){
	}

	void OnDisable(){
	}

	void sessionOpenedEvent(){
	}
	void facebokDialogCompleted(){
		
	}
	#endregion				
}
