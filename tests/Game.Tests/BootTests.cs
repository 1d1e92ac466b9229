/*
 * Boots the game once through ShopAdsTests.Boot, then checks the resulting state: the active scene
 * is "garage", the main menu window is current and active, menu music plays, and the captured
 * console log shows a full-screen ad request answered with result 0.
 */
using System;
using System.IO;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BootTests
{
	[Fact]
	public void BootReachesTheMainMenuWithMusicAndAnInterstitialThatGrantsNothing()
	{
		// Console.Out is process-wide, so it is redirected only around Boot and restored in
		// finally; with test parallelization turned off for the assembly, no other test writes
		// into this log meanwhile.
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try
		{
			ShopAdsTests.Boot();
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Equal("garage", SceneManager.GetActiveScene().name);
		Assert.Same(Menu.I.w_main_menu, WindowGUI.current);
		Assert.True(Menu.I.w_main_menu.gameObject.activeSelf);
		Assert.True(SoundScript.MenuMusic.isPlaying);
		// The start asks for a full-screen ad; the ad network answers not watched and nothing is granted.
		Assert.Contains("+++ ShowFullScreenAd: " + (int)AdTool.AdShowType.TableScreenAd01, log.ToString());
		Assert.Contains("+++AdVedioCallBack handleResult: 0", log.ToString());
		// The value stored under "co", read with a default of 0, must still be 0.
		Assert.Equal(0, Main.GET_SecurePlayersPrefs("co", 0));
	}
}
