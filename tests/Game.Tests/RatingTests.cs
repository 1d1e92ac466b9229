using System.Linq;
using UnityEngine;
using Xunit;

// Job 16: the replay list of a level and the rating window.
public class RatingTests
{
	// The main menu reached from the boot scene, with a player known to the server.
	internal static void Boot(int player_id = 7, int country_id = 0)
	{
		var w = new System.IO.StreamWriter("/tmp/h9b_log.txt", true) { AutoFlush = true };
		System.Console.SetOut(w); System.Console.SetError(w);
		PlayerPrefs.DeleteAll();
		BridgePHP.player = new Player { id = player_id, name = "me", country_id = country_id };
		BridgePHP.is_loading = false;
		RatingController.is_loading = false;
		ReplayController.current_replay = null;
		ReplayController.is_friends_coroutine_working = false;
		Main.current_level = null;
		Scenes.Register();
		Engine.LoadNow("boot");
		Engine.Run(300);
	}

	// A player's tap on this object, and the frames its press takes.
	internal static void Tap(GameObject go)
	{
		Scenes.Tap(go);
		Engine.Run(10);
	}

	// A tap on the named menu button and the frames its press takes.
	internal static void Tap(string button)
	{
		Scenes.Tap(button);
		Engine.Run(10);
	}

	// A button of that name under the parent, as the window holds it.
	internal static GameObject Button(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		return go;
	}

	static Replay Row(int pos, int user_id, string name, int time, string path = "1i2i0")
	{
		return new Replay { pos = pos, user_id = user_id, name = name, time = time, points = 1000 - pos, path = path };
	}

	// The replay row template and the panel's background (3.5 high: five rows fit).
	static void ReplayPanel()
	{
		Menu.I.replay_line_gui = Engine.Prefab(() =>
		{
			GameObject line = new GameObject("replay_line_gui");
			ReplayGUI gui = line.AddComponent<ReplayGUI>();
			Engine.FillReferences(gui);
			gui.r_selected.AddComponent<MeshRenderer>();
			return line;
		});
		GameObject bg = Menu.I.lvl_panel_replay_bg.gameObject;
		bg.GetComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(4f, 3.5f, 0f)) };
	}

	static ReplayGUI[] Lines()
	{
		return Menu.I.replay_lines_container.GetComponentsInChildren<ReplayGUI>().Where(l => l).ToArray();
	}

	[Fact]
	public void ReplayTabsListTheLevelsReplaysAndARowIsSelected()
	{
		Boot();
		ReplayPanel();
		Level lvl = Menu.I.levels[1];
		Main.current_level = lvl;
		lvl.replay = new[] { Row(1, 3, "Alice", 12345), Row(2, 7, "me", 13000), Row(3, 4, "Bob", 14000, "") };
		lvl.replay_next_time_loading = Time.time + 60f;
		lvl.replay_friends = new[] { Row(1, 5, "Friend", 11000) };
		lvl.replay_next_time_loading_friends = Time.time + 60f;

		Tap("replay_tab_all");
		ReplayGUI[] lines = Lines();
		Assert.Equal(3, lines.Length);
		Assert.Equal("1.  Alice", lines[0].r_pos_name.text);
		Assert.Equal("2:03.45", lines[0].r_time.text);
		Assert.Equal("<color=" + RatingController.orange_color + ">2.  me</color>", lines[1].r_pos_name.text);

		Tap(lines[0].gameObject);
		Assert.Same(lvl.replay[0], ReplayController.current_replay);
		Assert.True(lines[0].r_selected.activeSelf);
		Assert.False(lines[1].r_selected.activeSelf);

		Tap("replay_tab_friends");
		lines = Lines();
		Assert.Single(lines);
		Assert.Equal("1.  Friend", lines[0].r_pos_name.text);
		Assert.True(Menu.I.replay_tab_friends_bg.activeSelf);
	}

	static Rating[] Ratings(params string[] names)
	{
		return names.Select((n, i) => new Rating { pos = i + 1, id = 100 + i, name = n, country_id = 276, points = 900 - i }).ToArray();
	}

	// The rating window's content: two tabs (each a "bg" and a "rating_tab" button), the world and
	// local filter buttons, and the flag template.
	static RatingController RatingWindow(out GameObject[] tab_buttons, out GameObject world, out GameObject local)
	{
		RatingController rc = Menu.I.w_rating.GetComponent<RatingController>();
		Transform window = Menu.I.w_rating.transform;
		rc.tab_items = new TabItem[2];
		tab_buttons = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			rc.tab_items[i] = new GameObject("tab_" + i).AddComponent<TabItem>();
			rc.tab_items[i].id = i;
			rc.tab_items[i].transform.SetParent(window);
			Button("bg", rc.tab_items[i].transform).AddComponent<MeshRenderer>();
			tab_buttons[i] = Button("rating_tab", rc.tab_items[i].transform);
		}
		world = Button("rating_filter_world", window);
		local = Button("rating_filter_local", window);
		rc.segment_renderers = new Renderer[] { world.AddComponent<MeshRenderer>(), local.AddComponent<MeshRenderer>() };
		rc.flag_prefab = Engine.Prefab(() =>
		{
			GameObject flag = new GameObject("flag");
			flag.AddComponent<MeshRenderer>();
			return flag;
		});
		return rc;
	}

	[Fact]
	public void RatingWindowShowsTheServersListsByTabAndFilter()
	{
		Boot(player_id: 101, country_id: 804);
		RatingController rc = RatingWindow(out GameObject[] tabs, out GameObject world, out GameObject local);
		rc.tab_active = Color.red;

		Tap("main_rating");
		Assert.Same(Menu.I.w_rating, WindowGUI.current);
		Assert.Equal("Ukraine", rc.local_segment_textmesh.text);
		// The server's answers for the first two tabs of the world list.
		rc.LoadRatingFromWWW(0, 0, Ratings("Ann", "me", "Bea"));
		rc.LoadRatingFromWWW(1, 0, Ratings("Cid"));
		Engine.Frame();
		Assert.Equal("Ann\n<color=" + RatingController.orange_color + ">me</color>\nBea\n", rc.r_name.text);
		Assert.Equal(3, rc.flag_container.Cast<Transform>().Count());
		Assert.Equal("DE", rc.flag_container.Cast<Transform>().First().GetComponent<Renderer>().material.mainTexture.name);

		Tap(tabs[1]);
		Assert.Equal("Cid\n", rc.r_name.text);
		Assert.Equal(Color.red, GameObject.Find("tab_1/bg").GetComponent<Renderer>().material.color);

		// The country's list is not loaded: the panel is empty and the local filter lit.
		Tap(local);
		Assert.Equal("", rc.r_name.text);
		Assert.Equal(1f, rc.segment_renderers[1].material.color.a);
		Assert.Equal(0.2f, rc.segment_renderers[0].material.color.a);

		Tap(world);
		Assert.Equal("Cid\n", rc.r_name.text);
	}
}
