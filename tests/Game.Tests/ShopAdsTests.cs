using System;
using System.IO;
using UnityEngine;
using Xunit;

// Shop packs, rewarded videos, photos and reminders, started from the menu buttons as a player taps them.
// The store answers unpaid and the ad network not watched unless a test sets the next answer.
public class ShopAdsTests
{
	internal static void Boot()
	{
		MenuContent.Boot();
	}

	// A start of the game on the saved prefs, with the game's statics from earlier tests cleared.
	static void Start()
	{
		MenuContent.Boot(delete_prefs: false);
	}

	// A tap, then the frames the store or the ad network takes to answer.
	static void Tap(string button, bool paid = false, bool watched = false)
	{
		AndroidJavaClass.NextChargePaid = paid;
		AndroidJavaClass.NextVideoWatched = watched;
		Scenes.Tap(button);
		Engine.Run(30);
	}

	// The map past the tutorial race (level 0 scored): the user panel offers the shop.
	static void ToMap()
	{
		Main.SET_SecurePlayersPrefs("l0", 100);
		Tap("main_play");
	}

	// The garage for level 1 (car 0), then browsed on to the given car.
	static void InGarageOnCar(int car)
	{
		ToMap();
		Tap("level_1/lvl_1");
		Tap("map_go");
		for (int i = 0; i < car; i++)
			Tap("car_next");
	}

	// The tutorial race driven to its results, each page done as it asks: its first finish pays car 0's price, 1000 coins, 200 more offered for
	// a video (and no 5x offer, which only later levels draw).
	static void ToResults()
	{
		Boot();
		Tap("main_play");
		Tap("lvl_1");
		Tap("map_go");
		Scenes.Drive(600);
		Tap("butt_fire");
		Scenes.Drive(600);
		Tap("butt_nitro");
		Scenes.Drive(600);
		// The tilt page waits for a tilt of the device; the fuel page and the finish follow.
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Engine.Run(10);
		Input.acceleration = Vector3.zero;
		Scenes.Drive(600);
		Scenes.Drive(600);
		Engine.Run(400);
	}

	static int Coins()
	{
		return Main.GET_SecurePlayersPrefs("co", 0);
	}

	[Fact]
	public void CoinPackIsGrantedOnlyWhenTheStoreAnswersPaid()
	{
		Boot();
		ToMap();
		Tap("donate_button");
		Assert.Same(Menu.I.w_donate, WindowGUI.current);
		Tap("d5");
		Assert.Equal(0, Coins());
		Tap("d5", paid: true);
		Assert.Equal(5000, Coins());
	}

	// The garage offers car 0's pack after three level 1 races, car 2's once level 2 is scored, car 6's always.
	[Theory]
	[InlineData("starter_pack_button", 0, "d6", 5000, 0)]
	[InlineData("starter_pack_button2", 2, "d7", 15000, 2)]
	[InlineData("starter_pack_button3", 6, "d11", 0, 6)]
	[InlineData(null, 0, "d8", 1000, -1)]
	public void PackWindowGrantsItsFlagCoinsAndUpgradesOncePaid(string window_button, int car, string pack, int coins, int upgraded_car)
	{
		Boot();
		PlayerPrefs.SetInt("play_level_1", 3);
		Main.SET_SecurePlayersPrefs("l2", 100);
		InGarageOnCar(car);
		if (window_button != null)
			Tap(window_button);
		else
			// The halloween pack opens as the game's popup after the fifth halloween race.
			Menu.I.w_halloween_pack.Show(false);
		WindowGUI window = WindowGUI.current;
		Tap(pack);
		Assert.False(Main.HAS_KeyPlayersPrefs(pack));
		Assert.Same(window, WindowGUI.current);
		Tap(pack, paid: true);
		Assert.Equal(1, Main.GET_SecurePlayersPrefs(pack));
		Assert.Equal(coins, Coins());
		Assert.NotSame(window, WindowGUI.current);
		foreach (ShopItem item in Menu.I.shop_items)
			if (!item.is_decal && upgraded_car >= 0)
				Assert.Equal(item.MaxLvl(), item.CurrentLvl(upgraded_car));
	}

	[Fact]
	public void RestorePurchaseShowsThatNothingWasRestored()
	{
		Boot();
		Tap("main_settings");
		// The game hides the restore button in its settings (src/Menu.UpgradesHelpSettings.cs, first commit): its handler runs as a tap would.
		MenuContent.Click(Menu.I.restore_purchase_butt.transform.Find("restore_purchase").gameObject);
		Assert.True(Menu.I.w_restore_purchases.gameObject.activeSelf);
		Assert.Equal(Translate.I.DoTranslate("RESTORE_PURCHASES_FAIL"), Menu.I.w_restore_purchases_label.text.Replace("\n", " ").Trim());
		Assert.Equal(0, Coins());
	}

	[Fact]
	public void PackFlagCountsOnTheNextStartOnlyWithItsHash()
	{
		Boot();
		ToMap();
		Tap("donate_button");
		Tap("d4", paid: true);
		// The bought pack takes no more taps.
		Assert.False(Array.Find(Menu.I.donate_items, item => item.name == "d4").GetComponent<Collider>().enabled);
		PlayerPrefs.SetInt("d7", 1);
		Start();
		Assert.True(Menu.is_coins_doubler && Fuel.is_unlimit);
		// d7 set without its hash is reset to 0.
		Assert.Equal(0, PlayerPrefs.GetInt("d7"));
	}

	[Theory]
	[InlineData("freecoins", 500, 0)]
	[InlineData("butt_video1500", 1500, 1)]
	public void GarageVideoGivesCoinsOnlyWhenWatched(string button, int coins, int views_today)
	{
		Boot();
		InGarageOnCar(0);
		Tap(button);
		Assert.Equal(0, Coins());
		Tap(button, watched: true);
		Assert.Equal(coins, Coins());
		Assert.Equal(views_today, PlayerPrefs.GetInt("watchGargeVideoTime_tordero"));
	}

	// Three views today: the garage offers 500 coins; on the next day the count starts again with 1500.
	[Theory]
	[InlineData(0, "butt_video500", 500, 4)]
	[InlineData(1, "butt_video1500", 1500, 1)]
	public void GarageVideoCounterStartsAgainOnTheNextDay(int days_since_last_view, string offered, int coins, int views)
	{
		Boot();
		DateTime last = DateTime.Now.AddDays(-days_since_last_view);
		PlayerPrefs.SetInt("watchGargeVideo_year_tordero", last.Year);
		PlayerPrefs.SetInt("watchGargeVideo_month_tordero", last.Month);
		PlayerPrefs.SetInt("watchGargeVideo_day_tordero", last.Day);
		PlayerPrefs.SetInt("watchGargeVideoTime_tordero", 3);
		InGarageOnCar(0);
		Tap(offered, watched: true);
		Assert.Equal(coins, Coins());
		Assert.Equal(views, PlayerPrefs.GetInt("watchGargeVideoTime_tordero"));
	}

	[Theory]
	[InlineData("doubleaward", 2000, "2000")]
	[InlineData("coins_rewarded_button", 1200, "1000+200")]
	[InlineData("videobtn", 5000, "5000")]
	public void ResultsVideoRewardIsGivenOncePerRace(string button, int coins, string shown)
	{
		ToResults();
		// The 5x offer, which later levels' finishes draw, shown as that draw shows it.
		if (button == "videobtn")
		{
			Menu.I.FiveRewardBlock.SetActive(true);
			Menu.I.complete_main_block.transform.localScale = Vector3.zero;
		}
		Tap(button);
		Assert.Equal(1000, Coins());
		Tap(button, watched: true);
		Assert.Equal(coins, Coins());
		Assert.Equal(shown, Menu.I.complete_coins_label.text);
		// The other offer, once one is taken, gives nothing more.
		Tap(button == "doubleaward" ? "coins_rewarded_button" : "doubleaward", watched: true);
		Assert.Equal(coins, Coins());
	}

	[Fact]
	public void FuelVideoGivesAUnitOnceWatched()
	{
		Boot();
		Fuel.I.SetGlobalFuel(0);
		InGarageOnCar(0);
		Tap("butt_addFuel");
		Assert.True(Menu.I.rewarded_fuel.activeSelf);
		Tap("rewarded_fuel");
		Assert.Equal(0, Fuel.GetGlobalFuel());
		Tap("rewarded_fuel", watched: true);
		Assert.Equal(1, Fuel.GetGlobalFuel());
		Assert.False(Menu.I.rewarded_fuel.activeSelf);
		Assert.True(DateTime.Parse(PlayerPrefs.GetString("fuel_reward")) > DateTime.Now.AddMinutes(59));
	}

	[Fact]
	public void CarVideoCountsViewsAndGivesTheCarAtTheFifth()
	{
		Boot();
		PlayerPrefs.SetInt("watchBuyCar_tordero2", 3);
		InGarageOnCar(2);
		Tap("car_video");
		Tap("car_video", watched: true);
		Assert.Equal("4/5", Menu.I.item_Videoprice.text);
		Assert.False(Car.CurrentAvailable(2));
		Tap("car_video", watched: true);
		Assert.True(Car.CurrentAvailable(2));
		Assert.Equal(1, PlayerPrefs.GetInt("buyCarIsVideo_tordero2"));
		// The car got by videos offers all its upgrades and decals for one more.
		Tap("car_all upgrade", watched: true);
		Assert.All(Array.FindAll(Menu.I.shop_items, item => item.is_decal), decal => Assert.Equal(decal.MaxLvl(), decal.CurrentLvl(2)));
	}

	[Fact]
	public void UpgradeVideoGivesTheOfferedLevelFree()
	{
		Boot();
		Main.SET_SecurePlayersPrefs("co", 1000);
		InGarageOnCar(0);
		Tap("wh");
		Tap("item_ok");
		Tap("nit");
		Assert.True(Menu.I.buy_button_item_ok_rewarded.gameObject.activeSelf);
		ShopItem nitro = Array.Find(Menu.I.shop_items, item => item.buy_button.name == "nit");
		Tap("item_ok_rewarded");
		Assert.Equal(0, nitro.CurrentLvl());
		Tap("item_ok_rewarded", watched: true);
		Assert.Equal(1, nitro.CurrentLvl());
		Assert.Equal(900, Coins());
	}

	[Fact]
	public void GaragePhotoIsPreviewedAndSavedToTheGallery()
	{
		string gallery = Path.Combine(Path.GetTempPath(), "h9a_gallery_" + Guid.NewGuid().ToString("N"));
		ScreenshotManager.GalleryFolder = gallery;
		Boot();
		InGarageOnCar(0);
		// The game keeps the garage's photo button hidden (shared/KEEP.md): its handler runs as a tap would.
		MenuContent.Click(Menu.I.car_take_photo_garage.transform.Find("take_photo").gameObject);
		Assert.Same(Menu.I.w_take_photo, WindowGUI.current);
		Tap("take_photo_action");
		Engine.Run(60);
		Screenshoter photo = Screenshoter.I;
		Assert.True(photo.screenshot_preview_block.activeSelf);
		Assert.Same(photo.garage_screenshot_final, photo.screenshot_renderer.material.mainTexture);
		Tap("screenshot_to_disk");
		Tap("screenshot_to_facebook");
		Tap("screenshot_to_twitter");
		string[] saved = Directory.GetFiles(gallery, "*.png", SearchOption.AllDirectories);
		Assert.Single(saved);
		Assert.True(new FileInfo(saved[0]).Length > 0);
		Directory.Delete(gallery, true);
	}

	// The results window shows the race's photo as a small preview.
	[Fact]
	public void RacePhotoPreviewOpensBigAndGoesBack()
	{
		ToResults();
		Screenshoter photo = Screenshoter.I;
		Assert.True(photo.complete_screenshot_renderer.gameObject.activeSelf);
		Assert.IsType<RenderTexture>(photo.complete_screenshot_renderer.material.mainTexture);
		Tap("complete_screenshot_preview");
		Engine.Run(60);
		Assert.False(Menu.I.complete_main_block.activeSelf);
		Assert.True(Menu.I.complete_screenshot_block.activeSelf);
		Tap("complete_photo_back");
		Assert.True(Menu.I.complete_main_block.activeSelf);
		Assert.False(Menu.I.complete_screenshot_block.activeSelf);
	}

	// A profile not yet asked about notifications: the question window comes first on the start.
	[Theory]
	[InlineData("notif_ok", 1, 2)]
	[InlineData("notif_cancel", 0, 0)]
	public void NotificationAnswerDecidesTheRemindersPlanned(string answer, int saved, int planned)
	{
		Boot();
		Main.SET_SecurePlayersPrefs("is_notifications", -1);
		Start();
		Assert.Same(Menu.I.w_notifications, WindowGUI.current);
		Tap(answer);
		Assert.Equal(saved, Main.GET_SecurePlayersPrefs("is_notifications"));
		Assert.Same(Menu.I.w_main_menu, WindowGUI.current);
		MyNotifications.Init();
		Assert.Equal(planned, MyNotifications.active_notifications.Count);
		if (planned > 0)
			Assert.Equal(DateTime.Now.AddDays(7).Date, MyNotifications.active_notifications["7days"].date_time.Date);
		Start();
		Assert.Empty(MyNotifications.active_notifications);
	}

	[Fact]
	public void FuelReminderIsCancelledByTheUnlimitedFuelPackAndADueOneIsDropped()
	{
		Boot();
		Fuel.I.DecreaseGlobalFuel();
		Assert.True(MyNotifications.active_notifications["fuel"].is_active);
		ToMap();
		Tap("donate_button");
		Tap("d4", paid: true);
		Assert.False(MyNotifications.active_notifications["fuel"].is_active);
		MyNotifications.PushLocalStart(DateTime.Now.AddSeconds(10), "soon", "l_rnd", 4);
		Engine.Run(6 * 60);
		Assert.False(MyNotifications.active_notifications["l_rnd"].is_active);
	}

	[Fact]
	public void ResultsStillTakeTapsAfterTheFiveTimesOfferEndsAndTheCoinVideo()
	{
		Boot();
		Main.SET_SecurePlayersPrefs("l0", 100);
		Tap("main_play");
		Tap("level_1/lvl_1");
		Tap("map_go");
		Tap("butt_go");
		Engine.Run(180);
		Tap("intro_2_go");
		Scenes.Drive(600);
		Engine.Run(400);
		Assert.Same(Menu.I.w_complete, WindowGUI.current);
		// The finish draws the 5x offer one time in four; set here as that draw sets it.
		Menu.I.isShowFive = true;
		Menu.I.fiveTime = Time.time;
		Menu.I.FiveRewardBlock.SetActive(true);
		Menu.I.complete_main_block.transform.localScale = Vector3.zero;
		Engine.Run(10 * 60);
		Assert.False(Menu.I.FiveRewardBlock.activeSelf);

		Tap("coins_rewarded_button", watched: true);
		Assert.Contains("+", Menu.I.complete_coins_label.text);
		Tap("complete_to_garage");
		Engine.Run(180);
		Assert.Equal("garage", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}
}
