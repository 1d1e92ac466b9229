using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Shop packs, rewarded videos, photos and reminders, started from the menu buttons as a player taps them.
// The store answers unpaid and the ad network not watched unless a test sets the next answer.
public class ShopAdsTests
{
	static void Boot()
	{
		PlayerPrefs.DeleteAll();
		Start();
	}

	// A start of the game on the saved prefs, with the game's statics from earlier tests cleared.
	static void Start()
	{
		typeof(Adunion4Unity).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		AdMangager.Instance = null;
		Menu.is_coins_doubler = false;
		Menu.is_already_use_rewarded = false;
		Fuel.is_unlimit = false;
		MyNotifications.is_init = false;
		AndroidJavaClass.NextChargePaid = false;
		AndroidJavaClass.NextVideoWatched = false;
		Scenes.Register();
		Engine.LoadNow("boot");
		Engine.Run(300);
	}

	// A tap, then the frames the store or the ad network takes to answer.
	static void Tap(string button, bool paid = false, bool watched = false)
	{
		AndroidJavaClass.NextChargePaid = paid;
		AndroidJavaClass.NextVideoWatched = watched;
		Scenes.Tap(button);
		Engine.Run(30);
	}

	static int Coins()
	{
		return Main.GET_SecurePlayersPrefs("co", 0);
	}

	[Fact]
	public void CoinPackIsGrantedOnlyWhenTheStoreAnswersPaid()
	{
		Boot();
		Tap("donate_button");
		Assert.Same(Menu.I.w_donate, WindowGUI.current);
		Tap("d5");
		Assert.Equal(0, Coins());
		Tap("d5", paid: true);
		Assert.Equal(5000, Coins());
	}
}
