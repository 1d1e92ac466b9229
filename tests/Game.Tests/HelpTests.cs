using UnityEngine;
using Xunit;

// Job 23, the help pages: help opens page 0, help_page_next turns to the next page the player has completed
// (saved as "h"+type), help_page_prev turns back, help_close goes back to the window before.
public class HelpTests
{
	static readonly HelpPage[] pages = { 0, HelpPage.fire, HelpPage.nitro, HelpPage.tilt, HelpPage.fuel };

	static void Boot()
	{
		MenuContent.Boot(menu =>
		{
			menu.help_items = new HelpItem[pages.Length];
			for (int i = 0; i < pages.Length; i++)
			{
				GameObject page = new GameObject("help_page_" + i);
				page.transform.SetParent(menu.w_help.transform);
				menu.help_items[i] = new HelpItem { type = pages[i], go = page };
				// Pages 0..2 were met in races, pages 3 and 4 not yet.
				if (i < 3)
					new HelpItem { type = pages[i] }.SetCompleted();
			}
		});
	}

	static int ShownPage()
	{
		int shown = -1;
		for (int i = 0; i < Menu.I.help_items.Length; i++)
			if (Menu.I.help_items[i].go.activeSelf)
			{
				Assert.Equal(-1, shown);
				shown = i;
			}
		return shown;
	}

	[Fact]
	public void PagesTurnUpToTheLastCompletedAndBack()
	{
		Boot();
		MenuContent.Tap("help");
		Assert.Same(Menu.I.w_help, WindowGUI.current);
		Assert.Equal(0, ShownPage());
		Assert.False(Menu.I.help_prev.activeSelf);
		MenuContent.Tap("help_page_next");
		MenuContent.Tap("help_page_next");
		Assert.Equal(2, ShownPage());
		MenuContent.Tap("help_page_next");
		Assert.Equal(2, ShownPage());
		MenuContent.Tap("help_page_prev");
		Assert.Equal(1, ShownPage());
		Assert.True(Menu.I.help_prev.activeSelf);
		MenuContent.Tap("help_close");
		Assert.Same(Menu.I.w_main_menu, WindowGUI.current);
	}
}
