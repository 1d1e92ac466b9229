using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Job 13: the global fuel. A unit is spent on each race start; units come back, whole ones only, one per
// 600 seconds counted from the saved start time ("fuel_time", local DateTime text).
public class FuelTests
{
	// Boots to the main menu past the tutorial level, so level 1 is open.
	static void Boot(bool delete_prefs = true)
	{
		MenuContent.Boot(menu => menu.levels[0].SetPoints(100), delete_prefs);
	}

	// A player's taps: main_play, level 1 on the map, its map_go to the garage.
	static void Tap(params string[] buttons)
	{
		foreach (string button in buttons)
			MenuContent.Tap(button);
	}

	[Fact]
	public void RaceStartSpendsOneUnitAndPlansTheRefreshNotice()
	{
		Boot();
		MyNotifications.is_active = 1;
		Tap("main_play", "level_1/lvl_1", "map_go");
		Assert.Same(Menu.I.w_garage, WindowGUI.current);
		Tap("butt_go");
		Engine.Run(120);
		Assert.Equal(Main.current_level.scene_id, SceneManager.GetActiveScene().name);
		Assert.Equal(Fuel.fuel_max - 1, Main.GET_SecurePlayersPrefs("gf", -1));
		Assert.True(PlayerPrefs.HasKey("fuel_time"));
		// Full again one unit (600 s) after the saved start.
		DateTime start = DateTime.Parse(PlayerPrefs.GetString("fuel_time"));
		Assert.Equal(start.AddSeconds(600), MyNotifications.active_notifications["fuel"].date_time);
	}

	[Fact]
	public void RaceStartWithNoFuelLeftShowsTheLowFuelWindow()
	{
		Boot();
		Main.SET_SecurePlayersPrefs("gf", 0);
		Main.SET_NormalPlayersPrefsString("fuel_time", DateTime.Now.ToString());
		Tap("main_play", "level_1/lvl_1", "map_go", "butt_go");
		Engine.Run(120);
		Assert.Equal("garage", SceneManager.GetActiveScene().name);
		Assert.Same(Menu.I.w_fuel_low, WindowGUI.current);
		Assert.Equal(0, Main.GET_SecurePlayersPrefs("gf", -1));
	}

	// A 25-minute absence (1500 s) brings back two whole units; the 300 s left over count toward the next.
	[Theory]
	[InlineData(9, 25, 11)]
	[InlineData(10, 25, 12)]
	[InlineData(5, 9, 5)]
	public void AbsenceRefillsWholeUnitsOnly(int fuel, int minutes_away, int expected)
	{
		PlayerPrefs.DeleteAll();
		Main.SET_SecurePlayersPrefs("gf", fuel);
		Main.SET_NormalPlayersPrefsString("fuel_time", DateTime.Now.AddMinutes(-minutes_away).ToString());
		Boot(false);
		Assert.Equal(expected, Main.GET_SecurePlayersPrefs("gf", -1));
		if (expected < Fuel.fuel_max)
		{
			double since = (DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("fuel_time"))).TotalSeconds;
			Assert.InRange(since, minutes_away * 60 % 600 - 2, minutes_away * 60 % 600 + 30);
		}
	}
}
