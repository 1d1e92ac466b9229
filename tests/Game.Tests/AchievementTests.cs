using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

// Job 14: achievements. Race ends add to the saved counters (Achievement.SaveCount, as CarController's end of
// race does); the achievements window lists them, obtains the ones whose counter reached the target, and
// rewards each completion once (flag "a"+id, the completion event, the count).
public class AchievementTests
{
	static int Completions()
	{
		return Analytics.Recorded.Count(r => r.eventName == "AchComplete" && (int)r.parameters["ID"] == (int)AchivType.ZOMBIES_KILL);
	}

	[Fact]
	public void WindowListsProgressAndRewardsACompletionOnce()
	{
		MenuContent.Boot();
		Analytics.Recorded.Clear();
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
		Assert.Equal(1, Completions());

		// Opened again: still obtained, not rewarded a second time.
		MenuContent.Tap("achiev_back");
		MenuContent.Tap("main_achievements");
		Assert.True(zombies.status);
		Assert.Equal(1, Completions());
	}
}
