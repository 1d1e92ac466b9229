using UnityEngine;
using Xunit;

// Job 14: achievements. Race ends add to the saved counters (Achievement.SaveCount, as CarController's end of
// race does); the achievements window lists them, obtains the ones whose counter reached the target, and
// marks each completion (flag "a"+id, the count).
public class AchievementTests
{
	static void Boot()
	{
		MenuContent.Boot(menu =>
		{
			menu.achievements = new[]
			{
				Achievement(menu, AchivType.ZOMBIES_KILL, 10),
				Achievement(menu, AchivType.FLIPS, 5),
			};
		});
	}

	static Achievement Achievement(Menu menu, AchivType id, int count)
	{
		GameObject go = new GameObject("ach_" + id);
		go.transform.SetParent(menu.w_achiements.transform);
		Achievement a = go.AddComponent<Achievement>();
		a.id = id;
		a.count = count;
		a.is_check_in_PlayerPrefs = true;
		Engine.FillReferences(a);
		return a;
	}

	[Fact]
	public void WindowListsProgressAndRewardsACompletionOnce()
	{
		Boot();
		Achievement zombies = Menu.I.achievements[0];
		global::Achievement.SaveCount((int)AchivType.ZOMBIES_KILL, 6);
		MenuContent.Tap("main_achievements");
		Assert.Same(Menu.I.w_achiements, WindowGUI.current);
		Assert.Equal("6", zombies.additional_label_stat.text);
		Assert.False(zombies.status);
		Assert.Equal("0/2", Menu.I.achievements_count_label.text);

		// The next race kills 6 more: 12 of 10.
		MenuContent.Tap("achiev_back");
		Assert.Same(Menu.I.w_main_menu, WindowGUI.current);
		global::Achievement.SaveCount((int)AchivType.ZOMBIES_KILL, 6);
		MenuContent.Tap("main_achievements");
		Assert.True(zombies.status);
		Assert.Equal(1, Main.GET_SecurePlayersPrefs("a1", 0));
		Assert.Equal(12, Main.GET_SecurePlayersPrefs("a1c", 0));
		Assert.Equal("1/2", Menu.I.achievements_count_label.text);

		// Opened again: still obtained, counted once.
		MenuContent.Tap("achiev_back");
		MenuContent.Tap("main_achievements");
		Assert.True(zombies.status);
		Assert.Equal("1/2", Menu.I.achievements_count_label.text);
	}
}
