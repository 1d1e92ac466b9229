using UnityEngine;
using Xunit;

// Job 14: achievements. Race ends add to the saved counters (Achievement.SaveCount, as CarController's end of
// race does); the achievements window lists them, obtains the ones whose counter reached the target, and
// marks each completion (flag "a"+id, the count).
public class AchievementTests
{
	[Fact]
	public void WindowListsProgressAndRewardsACompletionOnce()
	{
		MenuContent.Boot();
		// The window's list: the first level, 100 zombies, points and flips.
		Achievement zombies = Menu.I.achievements[1];
		global::Achievement.SaveCount((int)AchivType.ZOMBIES_KILL, 60);
		MenuContent.Tap("main_achievements");
		Assert.Same(Menu.I.w_achiements, WindowGUI.current);
		Assert.Equal("60", zombies.additional_label_stat.text);
		Assert.False(zombies.status);
		Assert.Equal("0/4", Menu.I.achievements_count_label.text);

		// The next race kills 60 more: 120 of 100.
		MenuContent.Tap("achiev_back");
		Assert.Same(Menu.I.w_main_menu, WindowGUI.current);
		global::Achievement.SaveCount((int)AchivType.ZOMBIES_KILL, 60);
		MenuContent.Tap("main_achievements");
		Assert.True(zombies.status);
		Assert.Equal(1, Main.GET_SecurePlayersPrefs("a1", 0));
		Assert.Equal(120, Main.GET_SecurePlayersPrefs("a1c", 0));
		Assert.Equal("1/4", Menu.I.achievements_count_label.text);

		// Opened again: still obtained, counted once.
		MenuContent.Tap("achiev_back");
		MenuContent.Tap("main_achievements");
		Assert.True(zombies.status);
		Assert.Equal("1/4", Menu.I.achievements_count_label.text);
	}
}
