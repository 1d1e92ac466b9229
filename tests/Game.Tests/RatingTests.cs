using System.Linq;
using UnityEngine;
using Xunit;

// Job 16: the replay list of a level and the rating window.
public class RatingTests
{
	// The main menu reached from the boot scene, with a player known to the server.
	internal static void Boot(int player_id = 7, int country_id = 0)
	{
		BridgePHP.player = new Player { id = player_id, name = "me", country_id = country_id };
		MenuContent.Boot();
	}

	// A tap on the named menu button and the frames its press takes.
	internal static void Tap(string button)
	{
		Scenes.Tap(button);
		Engine.Run(10);
	}

	static Replay Row(int pos, int user_id, string name, int time, string path = "1i2i0")
	{
		return new Replay { pos = pos, user_id = user_id, name = name, time = time, points = 1000 - pos, path = path };
	}

	static ReplayGUI[] Lines()
	{
		return Menu.I.replay_lines_container.GetComponentsInChildren<ReplayGUI>().Where(l => l).ToArray();
	}

	[Fact]
	public void ReplayTabsListTheLevelsReplaysAndARowIsSelected()
	{
		Boot();
		// Level 1 scored, past the tutorial: its panel lists its replays.
		Main.SET_SecurePlayersPrefs("l0", 100);
		Main.SET_SecurePlayersPrefs("l1", 100);
		Level lvl = Menu.I.levels[1];
		lvl.replay = new[] { Row(1, 3, "Alice", 12345), Row(2, 7, "me", 13000), Row(3, 4, "Bob", 14000, "") };
		lvl.replay_next_time_loading = Time.time + 60f;
		lvl.replay_friends = new[] { Row(1, 5, "Friend", 11000) };
		lvl.replay_next_time_loading_friends = Time.time + 60f;

		Tap("main_play");
		Tap("level_1/lvl_1");
		Tap("replay_tab_all");
		ReplayGUI[] lines = Lines();
		Assert.Equal(3, lines.Length);
		Assert.Equal("1.  Alice", lines[0].r_pos_name.text);
		Assert.Equal("2:03.45", lines[0].r_time.text);
		Assert.Equal("<color=" + RatingController.orange_color + ">2.  me</color>", lines[1].r_pos_name.text);

		Scenes.Tap(lines[0].gameObject);
		Engine.Run(10);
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

	[Fact]
	public void RatingWindowShowsTheServersListsByTabAndFilter()
	{
		Boot(player_id: 101, country_id: 804);
		RatingController rc = Menu.I.w_rating.GetComponent<RatingController>();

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

		Tap("tab_1/rating_tab");
		Assert.Equal("Cid\n", rc.r_name.text);
		Assert.Equal(rc.tab_active, rc.tab_items[1].transform.Find("bg").GetComponent<Renderer>().material.color);
		Assert.NotEqual(rc.tab_active, rc.tab_items[0].transform.Find("bg").GetComponent<Renderer>().material.color);

		// The country's list is not loaded: the panel is empty and the local filter lit.
		Tap("rating_filter_local");
		Assert.Equal("", rc.r_name.text);
		Assert.Equal(1f, rc.segment_renderers[1].material.color.a);
		Assert.Equal(0.2f, rc.segment_renderers[0].material.color.a);

		Tap("rating_filter_world");
		Assert.Equal("Cid\n", rc.r_name.text);
	}
}
