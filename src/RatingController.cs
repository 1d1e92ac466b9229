/*
 * Shows a leaderboard as three parallel text columns (position, name, points) with one flag per
 * row, drawn from a cache of rating arrays indexed by tab and segment. ChangeTab and ChangeSegment
 * clear the panel and call LoadRating, which redraws from the cache when it is under 60 seconds
 * old. LoadRatingFromWWW stores a fetched array with its load time and redraws. Update turns mouse
 * drag, scroll wheel or touch drag into a fractional rating_scroll offset and redraws through
 * FillRatingPanel, which clamps that offset and draws at most 11 rows from it. The static
 * is_loading flag blocks tab and segment changes and drives the spinning loading indicator.
 */
using UnityEngine;
using JsonFx.Json;
using UnityEngine.Networking;

/// <summary>
/// One leaderboard row: FillRatingPanel shows pos, name and points, compares id with the local
/// player to highlight the row, and uses country_id to pick the flag.
/// </summary>
public class Rating
{
	public int pos;
	public int id;
	public string name;
	public int country_id;
	public int points;
	public int pumpkins;
}

public class RatingController : MonoBehaviour
{	
    /// <summary>
    /// Rich-text color wrapped around the local player's row, both here and in ReplayController's
    /// replay list.
    /// </summary>
    public static string orange_color = "#F75C32";
	public static string orange_color_light = "#F8A48EFF";
	/// <summary>
	/// Set to the instance whose Awake ran last, so other code reaches the controller through it.
	/// </summary>
	public static RatingController I;
	public TextMesh r_pos;
	public TextMesh r_name;
	public TextMesh r_points;
	RatingTab current_tab;
	public TabItem[] tab_items;
	public Color tab_active;
	public Color tab_inactive;
	bool is_init_complete;
	RatingSegment current_segment;
	public Renderer[] segment_renderers;
	public TextMesh local_segment_textmesh;
	public Transform loading_go;
	/// <summary>
	/// While true, ChangeTab and ChangeSegment keep the current tab and segment and only repaint
	/// highlights; LoadRatingFromWWW clears it, and Update shows the spinner while this or
	/// BridgePHP.is_loading is set.
	/// </summary>
	public static bool is_loading;
	public TextMesh error_label;
	public GameObject flag_prefab;
	public Transform flag_container;
	public GameObject google_play_rating_butt;
	public GameObject game_center_rating_butt;
	float speedFactor = 10f;
	public Transform scroll_point;
	public float scroll_top_pos;
	public float scroll_bottom_pos;
	/// <summary>
	/// Multiplies every input delta so short lists scroll slowly; FillRatingPanel sets it between
	/// 0.1 and 1 by list length.
	/// </summary>
	float scroll_mult_count = 1f;
	float deltaY;
	/// <summary>
	/// Cached rows indexed by [tab, segment]; the 5 by 2 shape bounds the tab and segment ids that
	/// LoadRating can index.
	/// </summary>
	public Rating[,][] rating = new Rating[5,2][];
	/// <summary>
	/// Time.time at which each rating cell was stored; 0 marks a cell that was never stored.
	/// </summary>
	float[,] rating_load_time = new float[5,2];
	/// <summary>
	/// First visible row kept as a float so small drag deltas can build up; FillRatingPanel
	/// truncates it to an index.
	/// </summary>
	float rating_scroll = 0;

    private void Awake()
    {
		RatingController.I = this;
		// Both platform buttons start hidden, and only the Google Play one is turned back on, only
		// on that platform.
		this.google_play_rating_butt.SetActive(false);
		this.game_center_rating_butt.SetActive(false);
		if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY)
			this.google_play_rating_butt.SetActive(true);
	}
	
	void OnEnable ()
	{
		scroll_point.gameObject.SetActive(false);
		// Runs each time the panel opens, so a still-fresh cached rating for the remembered tab is
		// redrawn without a new request.
		this.InitSegment();
		this.ChangeTab((int)current_tab);
		UpdateFilterGUI();
	}
	
	public void InitSegment()
	{
		// Keeps retrying on every call until a country name is found; a missing name shows ?? and
		// leaves is_init_complete false.
		if (!this.is_init_complete)
		{
			string country_name = BridgePHP.GetCountryNameFromID(BridgePHP.player.country_id);
			if (country_name == string.Empty)
			{
				country_name = "??";
			}
			else
			{
				is_init_complete = true;
			}
			if (local_segment_textmesh != null)
				local_segment_textmesh.text = country_name;
		}
	}
	
	public void ChangeTab (int rating_tab_id)
	{
		if (!RatingController.is_loading)
		{
			this.CleanRating();
			this.current_tab = (RatingTab)rating_tab_id;
			this.LoadRating(rating_tab_id, (int)current_segment);
		}
		// Highlights are repainted even when loading blocked the change, so the tab that is still
		// current stays lit.
		foreach (TabItem t_item in this.tab_items)
		{
			foreach (Transform child in t_item.transform)
			{
				// Only the child named bg of each tab item is recolored.
				if (child.name == "bg")
					child.gameObject.GetComponent<Renderer>().material.color = (t_item.id != (int)current_tab)? tab_inactive : tab_active;
			}
		}
	}
	
	public void ChangeSegment (int segment_id)
	{
		if (!RatingController.is_loading)
		{
			this.CleanRating();
			this.current_segment = (RatingSegment)segment_id;
			this.LoadRating((int)current_tab, segment_id);
		}
		// Also runs while loading, so it repaints the segment that stays current.
		UpdateFilterGUI();
	}
	
	void UpdateFilterGUI()
	{
		int i = 0;
		foreach (Renderer r in segment_renderers)
		{
			Color c = Color.white;
			// The renderer whose index equals current_segment stays opaque; every other one drops
			// to 20% alpha.
			if (i != (int)current_segment)
				c.a = 0.2f;
			r.material.color = c;
			// When the gamepad cursor rests on this segment, the cursor colors take the same alpha
			// so the focus matches the dimming.
			if (Menu.IsGamepadAvailable() && Menu.I.current_button == r.gameObject)
			{
				Menu.I.joystick_color_2.a = c.a;
				Menu.I.joystick_color_1.a = Menu.I.joystick_color_2.a;
			}
			i++;
		}
	}
	
	public void LoadRating (int rating_tab_id, int segment_id)
	{
		float rat_load_time = rating_load_time[rating_tab_id, segment_id];
		// The cache counts as stale when it was never filled, never timed, or is older than 60
		// seconds; otherwise FillRatingPanel redraws the cached rows.
		if (rating[rating_tab_id, segment_id] == null || rat_load_time == 0 || Time.time - rat_load_time > 60f)
		{
			
		}
		else
		{
			FillRatingPanel();
		}
	}
	
	public void LoadRatingFromWWW (int rating_tab_id, int segment_id, Rating[] rat)
	{
		// Tab ids at or beyond the first dimension (5) are ignored, and is_loading stays as it was
		// for them.
		if (rating_tab_id < rating.GetLength(0))
		{
			is_loading = false;
			rating[rating_tab_id, segment_id] = rat;
			rating_load_time[rating_tab_id, segment_id] = Time.time;
			// A newly arrived list always starts at the top.
			rating_scroll = 0f;
			FillRatingPanel();
		}
	}
	
	void CleanRating ()
	{
		// Clears the three text columns and destroys every flag, so the next fill starts from
		// nothing.
		r_pos.text = r_name.text = r_points.text = string.Empty;
		error_label.text = string.Empty;
		foreach (Transform child in flag_container)
		{
			Destroy(child.gameObject);
		}
	}
	
	void FillRatingPanel ()
	{
		if (rating != null)
		{
			Rating[] current_rating = rating[(int)current_tab, (int)current_segment];
			// A null or empty list returns without touching the panel.
			if (current_rating != null && current_rating.Length > 0)
			{
				this.CleanRating();
				
				int all_players_count = current_rating.Length;
				int max_visible_player_id = 11;
				// Clamps to the last full page: with 25 players and 11 visible, rating_scroll
				// stays within 0 to 14; with 11 or fewer it is pinned to 0.
				rating_scroll = Mathf.Clamp(rating_scroll, 0, (all_players_count > max_visible_player_id? all_players_count - max_visible_player_id : 0));
				// Shorter lists get a smaller input multiplier: 12 players (under 14) give 0.1, 20
				// players (under 26) give 0.5, and 41 or more give 1.
				if (all_players_count < (max_visible_player_id + 3))
					scroll_mult_count = 0.1f;
				else if (all_players_count < (max_visible_player_id + 8))
					scroll_mult_count = 0.3f;
				else if (all_players_count < (max_visible_player_id + 15))
					scroll_mult_count = 0.5f;
				else if (all_players_count < (max_visible_player_id + 30))
					scroll_mult_count = 0.65f;
				else
					scroll_mult_count = 1f;
				
				int count = 0;
				// Rows start at the truncated scroll offset; count is the on-screen row number,
				// used for the flag offset and the 11-row stop.
				for (int i = (int)rating_scroll; i < all_players_count; i++)
				{
					count++;
					// Every entry ends with a newline so the three TextMesh columns stay aligned
					// row for row.
					string color_start = string.Empty, color_end = "\n";
					// A local player id of 0 is never highlighted, so an unset player matches no
					// row.
					if (BridgePHP.player.id != 0 && BridgePHP.player.id == current_rating[i].id)
					{
						color_start = "<color=" + orange_color + ">";
						color_end = "</color>\n";
					}
					
					string country_name = BridgePHP.GetCountryNameFromID(current_rating[i].country_id);
					string player_name = current_rating[i].name;
					int points = current_rating[i].points;
					
					//create flags:
					if (BridgePHP.I != null && country_name != string.Empty)
					{
						// Each flag sits 0.405 units lower per row, starting from the prefab's own
						// position taken as local to flag_container, so row 3 sits 0.81 below row
						// 1; rows without a country name get no flag.
						GameObject g = Instantiate(flag_prefab, flag_container.TransformPoint(flag_prefab.transform.position - Vector3.up * ((count-1) * 0.405f)), flag_prefab.transform.rotation);
						g.GetComponent<Renderer>().material.mainTexture = BridgePHP.I.GetCountryTextureFromID(current_rating[i].country_id);
						g.transform.SetParent(flag_container);
					}
					
					r_pos.text += color_start + current_rating[i].pos + color_end;
					r_name.text += color_start + player_name + color_end;
					r_points.text += color_start + points + color_end;
					// Stops after the 11th drawn row even if more remain.
					if (count > max_visible_player_id - 1)
						break;
				}
				if (!Menu.IsGamepadAvailable())
				{
					if (all_players_count > max_visible_player_id)
					{
						if (!scroll_point.gameObject.activeSelf)
							scroll_point.gameObject.SetActive(true);
						Vector3 pos = scroll_point.localPosition;
						// The scroll thumb moves linearly with the offset: offset 7 out of a
						// possible 14 puts it halfway between scroll_top_pos and
						// scroll_bottom_pos.
						pos.y = Mathf.Lerp(scroll_top_pos, scroll_bottom_pos, rating_scroll / (all_players_count - max_visible_player_id));
						scroll_point.localPosition = pos;
					}
					else
					{
						if (scroll_point.gameObject.activeSelf)
							scroll_point.gameObject.SetActive(false);
					}
				}
				else
				{
					// With a gamepad present the thumb is always hidden.
					scroll_point.gameObject.SetActive(false);
				}
			}
		}
	}
	
	void Update ()
	{
		if (RatingController.is_loading || BridgePHP.is_loading)
		{
			if (!loading_go.gameObject.activeSelf)
				loading_go.gameObject.SetActive(true);
			// Spins the loading indicator at 150 degrees per second around its forward axis.
			loading_go.Rotate(Vector3.forward * -150.0f * Time.deltaTime);
		}
		else
		{
			if (loading_go.gameObject.activeSelf)
				loading_go.gameObject.SetActive(false);
		}
		
		if (!Menu.IsGamepadAvailable())
		{
			if (!Main.isTouch)
			{
				//pressing mouse button
				if (Input.GetMouseButton (0) && Physics.Raycast (Menu.I.cam_menu.ScreenPointToRay (Input.mousePosition), 40, Menu.I.raycastLayers))
				{
					//get the input movement
					deltaY = 2f * Input.GetAxis ("Mouse Y") * Main.screen_mouse_mult * scroll_mult_count;
					// Only counts frames where the left button is held and a ray from the menu
					// camera hits raycastLayers within 40 units; moving the mouse up raises the
					// offset.
					rating_scroll += deltaY;
					FillRatingPanel ();
				}
				
				//scroll wheel
				deltaY = Input.GetAxis("Mouse ScrollWheel") * 20 * scroll_mult_count;
				// Wheel values inside ±0.01 are ignored to skip needless redraws; turning the
				// wheel up lowers the offset, moving the list toward its top.
				if (deltaY < -0.01f || deltaY > 0.01f)
				{
					rating_scroll -= deltaY;
					FillRatingPanel ();
				}
			}
			else
			{
				// Touch devices scroll through processTouchInput instead of the mouse and wheel.
				processTouchInput ();
			}
		}
	}
	
	void processTouchInput ()
	{
		//one finger drag-touch
		if (Input.touchCount == 1)
		{
			//get the input touch:
			Touch firstTouch = Input.GetTouch (0);

			//check if the first touch is the dragging one
			if (firstTouch.phase == TouchPhase.Moved && Physics.Raycast (Menu.I.cam_menu.ScreenPointToRay (firstTouch.position), 40, Menu.I.raycastLayers))
			{//firstTouch is the dragging one:
				Vector2 fixedDelta = Main.FixTouchDelta (firstTouch);
				// Only a single moving touch over the raycast layers scrolls; its delta is scaled
				// by frame time, speedFactor of 10, the screen multiplier and the list-length
				// factor.
				deltaY = fixedDelta.y * speedFactor * Time.deltaTime * Main.screen_touch_mult * scroll_mult_count;
				rating_scroll += deltaY;
				FillRatingPanel ();
			}
		}
	}
}
