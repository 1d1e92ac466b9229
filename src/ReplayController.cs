/*
 * Lists replay entries for the current level in the menu and caches each level's all-players and
 * friends lists on the Level, with a 60-second expiry set in LoadReplayFromWWW. ChangeReplayTab
 * picks the list: the friends tab runs the LoadReplayFriends coroutine, which waits up to 15
 * seconds for social friend lists, and the other tab goes through LoadReplay. Both paths redraw
 * from the cache while it is valid, and is_friends_replay tells LoadReplayFromWWW which cache a
 * fetched array belongs to. FillReplayPanel builds one ReplayGUI line per visible entry, and
 * SelectReplay stores the clicked entry in the static current_replay and marks its line.
 */
using UnityEngine;
using System.Collections;
using JsonFx.Json;
using System.Collections.Generic;
using System.Text;
using UnityEngine.SocialPlatforms;

/// <summary>
/// One replay entry: FillReplayPanel reads time as hundredths of a second, and SelectReplay turns
/// the ghost button off when path is empty.
/// </summary>
public class Replay
{
	public int pos;
	public int id;
	public int user_id;
	public string name;
	public int time;
	public int points;
	public string path;
}

public class ReplayController : MonoBehaviour
{
	public static ReplayController I;
	Replay[] replay;
	public static Replay current_replay;
	public static ReplayType replay_type;
	public static bool is_loading;
	/// <summary>
	/// Tells LoadReplayFromWWW whether an arriving array goes to the friends cache or the
	/// all-players cache.
	/// </summary>
	bool is_friends_replay;
	public static WWW wwwReplay;
	
	public IEnumerator friends_coroutine;
	public static bool is_friends_coroutine_working = false;
	/// <summary>
	/// Counts friend lists that have arrived; LoadReplayFriends waits until it equals the number of
	/// lists it requested.
	/// </summary>
	public static int loaded_social_count;
	public const char split_char = 'i';
	
	void Start ()
	{
		ReplayController.I = this;
	}
	
	/// <summary>
	/// Writes y, z and a for each recorded point, with y and z rounded to two decimals, dots as
	/// decimal marks whatever the device's culture, and no trailing separator. For example,
	/// (1.234, 5.678, 3) and (0.5, 2, 1) give "1.23i5.68i3i0.5i2i1".
	/// </summary>
	public string GenerateJsonPath ()
	{
		StringBuilder result = new StringBuilder (string.Empty);
		for (int i = 0; i < SplineController.path_recording.Count; i++) 
		{
			result.Append ((Mathf.Round (SplineController.path_recording [i].y * 100f) / 100f).ToString (System.Globalization.CultureInfo.InvariantCulture));
			result.Append (split_char);
			result.Append ((Mathf.Round (SplineController.path_recording [i].z * 100f) / 100f).ToString (System.Globalization.CultureInfo.InvariantCulture));
			result.Append (split_char);
			result.Append (SplineController.path_recording [i].a.ToString (System.Globalization.CultureInfo.InvariantCulture));
			if (i < SplineController.path_recording.Count - 1)
				result.Append (split_char);
		}
		return result.ToString ();
	}
	
	public void LoadReplay (Level lvl)
	{
		// The all-players cache is refetched when it is empty or past its expiry time; otherwise
		// it is shown, but only if lvl is still the current level.
		if (lvl.replay == null || Time.time > lvl.replay_next_time_loading)
		{
			is_friends_replay = false;
		}
		else
		{
			replay = lvl.replay;
			if (Main.current_level != null && Main.current_level == lvl)
				FillReplayPanel ();
		}
	}
	
	public void LoadReplayFriendsStart ()
	{
		Menu.I.LoadingCircle (false, false);
		// Stops any earlier friends coroutine so only one waits at a time, and clears the running
		// flag because a stopped coroutine never reaches its own reset.
		if (friends_coroutine != null)
			StopCoroutine (friends_coroutine);
		is_friends_coroutine_working = false;
		
		if (Main.current_level != null)
		{
			friends_coroutine = LoadReplayFriends (Main.current_level);
			StartCoroutine (friends_coroutine);
		}
	}
	
	IEnumerator LoadReplayFriends (Level lvl)
	{
		is_friends_coroutine_working = true;
		if (lvl.replay_friends == null || Time.time > lvl.replay_next_time_loading_friends)
		{
			// Polls once per second, so maxtimePassed of 15 caps the wait at about 15 seconds.
			WaitForSeconds delay = new WaitForSeconds (1f);
			int timePassed = 0, maxtimePassed = 15;
			loaded_social_count = 0;
			int max_loaded_social_count = 0;
			
			bool is_facebook_login = false;
			if (Time.time > FacebookController.friends_ids_next_loading && is_facebook_login)
			{
				max_loaded_social_count++;
				Menu.I.facebook_controller.GetFriends ();
			}
			
			while (timePassed < maxtimePassed)
			{
				// When no friend list was requested, both counts are 0 and the loop ends on its
				// first pass.
				bool is_all_loadings = (loaded_social_count == max_loaded_social_count);
				Menu.I.LoadingCircle (!is_all_loadings, false);
				if (is_all_loadings)
				{
					break;
				}
				yield return delay;
				timePassed++;
			}
			Menu.I.LoadingCircle (false, false);
			// Friends replays are used when any signed-in network returned friend ids; otherwise
			// the invite prompt may be shown.
			bool is_have_friends_in_some_social = (is_facebook_login && FacebookController.friends_ids != string.Empty) || 
													(Social.localUser.authenticated && BridgePHP.sid_ids != string.Empty);
			if (is_have_friends_in_some_social)
				is_friends_replay = true;
			else
			{
				if (is_facebook_login && FacebookController.friends_ids == string.Empty 
					&& BridgePHP.sid_ids == string.Empty && Menu.I.replay_text_invite_friends != null)
					Menu.I.replay_text_invite_friends.SetActive(true);
			}
		}
		else
		{
			replay = lvl.replay_friends;
			if (Main.current_level != null && Main.current_level == lvl)
				FillReplayPanel ();
		}
		// Reset at the end of both branches so callers can see that the coroutine has finished.
		is_friends_coroutine_working = false;
	}
	
		
	public void LoadReplayFromWWW (Level lvl, Replay[] replays)
	{
		replay = replays;
		if (is_friends_replay)
		{
			lvl.replay_friends = replays;
			// Each cache stays valid for 60 seconds from the moment its data arrives.
			lvl.replay_next_time_loading_friends = Time.time + 60f;
		}
		else
		{
			lvl.replay = replays;
			lvl.replay_next_time_loading = Time.time + 60f;
		}
		// A reply for a level the menu has already left is cached but not drawn.
		if (Main.current_level != null && Main.current_level == lvl)
			FillReplayPanel ();
	}
	
	public void ChangeReplayTab (bool is_friend)
	{
		Menu.replay_is_friends = is_friend;
		Menu.I.replay_tab_friends_bg.SetActive (Menu.replay_is_friends);
		Menu.I.replay_tab_all_bg.SetActive (!Menu.replay_is_friends);
		if (Menu.I.replay_facebook_login != null)
			Menu.I.replay_facebook_login.SetActive (false);
		if (Menu.I.replay_text_invite_friends != null)
			Menu.I.replay_text_invite_friends.SetActive (false);
		if (Menu.I.replay_coming_soon != null)
			Menu.I.replay_coming_soon.SetActive (false);
		if (is_friend)
		{
			// The friends tab clears old lines at once because its load may wait on social data.
			CleanReplayPanel ();
			LoadReplayFriendsStart ();
		}
		else
		{
			if (Main.current_level != null)
				LoadReplay (Main.current_level);
		}
		Menu.I.SetStatusButtonGHOST (false);
	}
	
	public void CleanReplayPanel ()
	{
		foreach (Transform child in Menu.I.replay_lines_container.transform)
		{
			UnityEngine.Object.Destroy (child.gameObject);
		}
	}
	
	void FillReplayPanel ()
	{
		CleanReplayPanel ();
		Menu.I.replay_title.SetActive (false);
		Menu.I.replay_panel.SetActive (true);
		int all_players_count = 5;
		float top_indent = 0.6f;
		float player_line_height = 0.565f;
		Renderer lvl_panel_replay_bg_renderer = Menu.I.lvl_panel_replay_bg.GetComponent<Renderer> ();
		// Visible lines are capped by how many 0.565-unit lines fit below a 0.6 top margin; a
		// background 3.0 units tall gives (3.0 - 0.6) / 0.565 = 4.2, so 4 lines.
		all_players_count = Mathf.Clamp (replay.Length, 0, (int)((lvl_panel_replay_bg_renderer.bounds.size.y - top_indent) / player_line_height));
		
		int this_player_pos = 0;
		int start_pos = 0;
		// If the local player ranks below the visible window, the window shifts so their line is
		// the last one: the 7th entry with 4 lines starts at index 3 and shows entries 4 to 7.
		for (int i = 0; i < replay.Length; i++)
		{
			if (BridgePHP.player.id == replay[i].user_id)
			{
				this_player_pos = i + 1;
				if (this_player_pos > all_players_count)
					start_pos = this_player_pos - all_players_count;
			}
		}
		int count = 0;
		for (int i = start_pos; i < (all_players_count + start_pos); i++)
		{
			if (i < replay.Length)
			{
				float first_line_indent = 0.8f;
				float second_line_indent = 0.55f;
				GameObject replay_line_go = Instantiate (Menu.I.replay_line_gui, Menu.I.replay_lines_container.transform.TransformPoint (
						Menu.I.replay_line_gui.transform.position.x, 
						-(first_line_indent + second_line_indent * count), 
						0), Quaternion.identity);
				replay_line_go.name = "replay_line_gui";
				replay_line_go.transform.SetParent (Menu.I.replay_lines_container.transform);
				
				ReplayGUI replay_line = replay_line_go.GetComponent<ReplayGUI>();
				if (replay_line != null)
				{
					string color_start = string.Empty, color_end = string.Empty;
					if (BridgePHP.player.id != 0 && BridgePHP.player.id == replay[i].user_id)
					{
						color_start = "<color=" + RatingController.orange_color + ">";
						color_end = "</color>";
					}
					string player_name = replay[i].pos + ".  " + replay[i].name;
					// Labels of 17 or more characters are cut to 17 and end with two dots.
					player_name = (player_name.Length < 17)? player_name : (player_name.Substring(0, 17) + "..");
					replay_line.r_pos_name.text = color_start + player_name + color_end;
					replay_line.r_points.text = color_start + replay[i].points + color_end;
					// Time is in hundredths of a second: 12345 becomes 123.45 s and prints as
					// 2:03.45.
					replay_line.r_time.text = color_start + string.Format ("{0}:{1:00.00}", (int)(replay[i].time / 100f) / 60, (replay[i].time / 100f) % 60) + color_end;
					replay_line.current_replay = replay[i];
				}
				count++;
			}
		}
		Menu.I.JoystickLoadBoxColliders (null);
	}
	
	public void SelectReplay (GameObject click_go)
	{
		// Clicks are ignored while a request is in flight.
		if (BridgePHP.is_loading)
			return;
		ReplayGUI replayClicked = click_go.GetComponent<ReplayGUI> ();
		if (replayClicked != null)
		{
			if (replayClicked.current_replay != null)
			{
				current_replay = replayClicked.current_replay;
				if (current_replay.path == null || current_replay.path == string.Empty)
					Menu.I.SetStatusButtonGHOST (false);
				else
				{
					Menu.I.replay_error_label_2.text = string.Empty;
					Menu.I.SetStatusButtonGHOST (true);
				}
				Main.DebugLog ("Selected replay: " + replayClicked.r_pos_name.text);
			}
			else Main.DebugLogError ("Not selected replay!");
		}
		// Then every line is marked or unmarked by comparing its entry with current_replay by
		// reference.
		ReplayGUI[] replay_guiLines = Menu.I.replay_lines_container.GetComponentsInChildren<ReplayGUI> ();
		foreach (ReplayGUI replay_guiLine in replay_guiLines)
		{
			if (replay_guiLine)
			if (current_replay == replay_guiLine.current_replay)
			{
				bool is_my_replay = (BridgePHP.player.id != 0 && BridgePHP.player.id == current_replay.user_id);
				Renderer r_selected = replay_guiLine.r_selected.GetComponent<Renderer> ();
				if (r_selected != null)
				{
					// The local player's own entry is marked grey and every other entry white; the
					// color is set on the shared material.
					r_selected.sharedMaterial.color = is_my_replay? Color.grey : Color.white;
				}
				replay_guiLine.r_selected.SetActive (true);
			}
			else replay_guiLine.r_selected.SetActive (false);
		}
	}
}
