using UnityEngine;

// The menu windows' content as the saved loader scene holds it: each window's buttons (a button or block the
// menu holds a field for is that object, moved into its window), the replay list's and the rating window's
// parts, the achievements list, and the window scripts.
public static partial class Scenes
{
	// The named buttons in a window or block; one the menu holds a field for is that blank, moved there.
	static void Buttons(Menu menu, Component window, params string[] names)
	{
		foreach (string name in names)
		{
			Transform held = menu.transform.Find(name);
			if (held != null)
				AsButton(held.gameObject, window.transform, name);
			else
				Button(window.gameObject, name);
		}
	}

	// A block of the menu in its window or block.
	static Transform In(GameObject block, Component window)
	{
		block.transform.SetParent(window.transform);
		return block.transform;
	}

	static void MenuWindows(Menu menu)
	{
		// The main menu, the map and the garage show the user panel with its shop button and pack offers.
		menu.w_main_menu.isShowUserPanel = menu.w_map.isShowUserPanel = menu.w_garage.isShowUserPanel = true;
		Buttons(menu, menu.user_panel.transform, "donate_button");
		Buttons(menu, In(menu.starter_pack_block, menu.user_panel.transform), "starter_pack_button", "starter_pack_button2", "starter_pack_button3");
		Buttons(menu, menu.w_main_menu, "main_play", "main_settings", "main_achievements", "main_achievements_big", "main_credits", "main_reset",
			"main_rating", "main_info", "help", "game_exit");
		Buttons(menu, menu.w_settings, "main_sound", "main_music", "graphics_toggle", "lang_selector", "fps_toggle", "notification_toggle", "settings_close");
		Buttons(menu, In(menu.tilt_toggle_butt, menu.w_settings), "tilt_toggle");
		Buttons(menu, In(menu.vibration_butt, menu.w_settings), "vibration_toggle");
		Buttons(menu, In(menu.restore_purchase_butt, menu.w_settings), "restore_purchase");
		// The nickname field shows with the settings.
		menu.Canvas_InputField.SetActive(false);
		// The map goes back to the main menu.
		Buttons(menu, menu.w_map, "map_back");
		menu.w_map.back_window = menu.w_main_menu;
		Buttons(menu, menu.lvl_panel_tr, "panel_hide");
		Buttons(menu, In(menu.lvl_panel_halloween_pack.gameObject, menu.lvl_panel_tr), "halloween_pack_button");
		Buttons(menu, In(menu.replay_panel, menu.lvl_panel_tr), "replay_tab_all", "replay_tab_friends");
		In(menu.replay_lines_container, menu.replay_panel.transform);
		Transform garage = menu.w_garage.transform;
		Buttons(menu, garage, "butt_back", "butt_upgrade", "butt_paint", "butt_video1500", "butt_video500", "freecoins", "butt_addFuel", "hp_info_button");
		Buttons(menu, In(menu.CarVideo, menu.car_locked_block.transform), "car_video");
		Buttons(menu, In(menu.CarVideoUpdateAll, garage), "car_all upgrade");
		Buttons(menu, In(menu.car_take_photo_garage, garage), "take_photo");
		// The upgrades and the decals (their shop items stand in them) under the block a locked car hides.
		Transform upgrades = In(menu.upgrades_panel_main, garage);
		In(menu.upgrades_panel, upgrades);
		In(menu.decals_panel, upgrades);
		Buttons(menu, menu.decals_panel.transform, "d_empty");
		Buttons(menu, menu.w_item_buy, "item_cancel");
		AsButton(menu.buy_button_item_ok_rewarded.gameObject, menu.w_item_buy.transform, "item_ok_rewarded");
		Buttons(menu, menu.w_garage_no_money, "no_money_ok", "no_money_cancel");
		Buttons(menu, menu.w_fuel_low, "rewarded_fuel", "fuel_low_cancel");
		Buttons(menu, menu.w_hp_info, "hp_info_cancel");
		Buttons(menu, menu.w_bad_car, "bad_car_go", "bad_car_cancel");
		Buttons(menu, menu.w_take_photo, "take_photo_action", "photo_back", "screenshot_to_disk", "screenshot_to_facebook", "screenshot_to_twitter");
		Buttons(menu, menu.w_donate, "donate_cancel", "donate_coins_rewarded");
		// The shop's coin videos, 1500 coins and, past three views a day, 500.
		AsButton(menu.storeVideo1500, menu.w_donate.transform, "1500");
		AsButton(menu.storeVideo500, menu.w_donate.transform, "500");
		Buttons(menu, menu.w_starter_pack, "starter_pack_close");
		Buttons(menu, menu.w_special_pack_2, "special_pack_2_close");
		Buttons(menu, menu.w_special_pack_3, "special_pack_3_close");
		Buttons(menu, menu.w_halloween_pack, "halloween_pack_close");
		// The results: its main block (the restart the code hides in it), the 5x offer beside it (the code shrinks
		// the main block while the offer shows), the photo preview and its block with the share buttons.
		Transform results = In(menu.complete_main_block, menu.w_complete);
		Buttons(menu, results, "complete_to_garage", "doubleaward", "coins_rewarded_button");
		Buttons(menu, In(menu.restart_button, results), "restart_with_fuel");
		Buttons(menu, In(menu.FiveRewardBlock, menu.w_complete), "videobtn");
		Buttons(menu, menu.w_complete, "complete_screenshot_preview");
		Buttons(menu, In(menu.complete_screenshot_block, menu.w_complete), "complete_photo_back", "screenshot_to_disk", "screenshot_to_facebook", "screenshot_to_twitter");
		menu.complete_screenshot_block.SetActive(false);
		Buttons(menu, menu.w_pause, "pause_cancel", "restart_with_fuel", "restart_without_fuel", "pause_to_garage");
		menu.w_pause.gameObject.AddComponent<PauseAdCtrl>();
		Buttons(menu, menu.w_save_fuel, "save_fuel_ok");
		Buttons(menu, menu.w_revive, "rewarded_revive", "revive_cancel");
		Buttons(menu, menu.w_intro_1, "intro_1_go");
		Buttons(menu, menu.w_intro_2, "intro_2_go");
		Buttons(menu, In(menu.help_next, menu.w_help), "help_page_next");
		Buttons(menu, In(menu.help_prev, menu.w_help), "help_page_prev");
		Buttons(menu, menu.w_help, "help_close");
		Buttons(menu, menu.w_about, "about_main_logo", "about_back");
		Buttons(menu, menu.w_reset_profile, "reset_ok", "reset_cancel");
		Buttons(menu, menu.w_exit, "exit_ok", "exit_cancel");
		Buttons(menu, menu.w_saves, "save_local", "save_server");
		Buttons(menu, menu.w_saves_confirm, "saves_confirm_ok", "saves_confirm_cancel");
		Buttons(menu, menu.w_restore_purchases, "restore_purchases_cancel");
		Buttons(menu, menu.w_notifications, "notif_ok", "notif_cancel");
		Buttons(menu, menu.w_rate_me, "rate_me_now", "rate_me_later", "rate_me_never");
		Buttons(menu, menu.w_gdpr, "gdpr_agree", "gdpr_terms");
		Buttons(menu, menu.w_bonus_1000, "bonus_1000_close");
		Buttons(menu, menu.w_unlock_full_game, "unlock_ok", "unlock_cancel");
		Buttons(menu, menu.w_cheats, "cheat_1000_coins", "cheat_0_coins", "cheat_all_lvl", "cheat_unlock_car", "cheat_cancel");
		Buttons(menu, menu.w_achiements, "achiev_back");
		Achievements(menu);
		RatingWindow(menu);
		// The fixed labels: the settings' title, centred on its place, and the map's region names.
		TranslateTextMesh title = Label(menu.w_settings, "SETTINGS");
		title.script_centering = title.gameObject.AddComponent<TextCentering>();
		string[] regions = { "LVL_CITY", "LVL_DESERT", "LVL_FOREST", "LVL_WINTER" };
		for (int i = 0; i < regions.Length; i++)
			Label(menu.w_map, regions[i]).transform.localPosition = new Vector3(-3 + 2 * i, 3, 0);
		// The logo that shows at the start, the loading window's hint.
		Blanks(menu.w_logos.gameObject, "logo", 1)[0].AddComponent<MeshRenderer>().gameObject.AddComponent<LogoAnimator>();
		Add<HintsInLoading>(menu.w_loader.gameObject);
	}

	// A fixed label: a text of the table's key, translated when it shows and at each language switch.
	static TranslateTextMesh Label(Component window, string key)
	{
		GameObject go = new GameObject("label_" + key.ToLower(), typeof(MeshRenderer), typeof(TextMesh));
		go.transform.SetParent(window.transform);
		TranslateTextMesh label = go.AddComponent<TranslateTextMesh>();
		label.translate_key = key;
		return label;
	}

	// A replay row: its texts, a collider to tap and the selection mark, hidden until chosen.
	static GameObject ReplayLine()
	{
		return Engine.Prefab(() =>
		{
			GameObject line = new GameObject("replay_line_gui");
			line.AddComponent<BoxCollider>();
			ReplayGUI gui = line.AddComponent<ReplayGUI>();
			Engine.FillReferences(gui);
			gui.r_selected.AddComponent<MeshRenderer>();
			gui.r_selected.SetActive(false);
			return line;
		});
	}

	// The achievements list, scrolled: the first level, zombies, points and flips.
	static void Achievements(Menu menu)
	{
		GameObject list = new GameObject("achievements_list");
		list.transform.SetParent(menu.w_achiements.transform);
		Add<ScrollUniversal>(list);
		(AchivType id, int count)[] kinds = { (AchivType.FIRST_LVL, 0), (AchivType.ZOMBIES_KILL, 100), (AchivType.GRAND_TOTAL_POINTS, 10000), (AchivType.FLIPS, 20) };
		GameObject[] items = Blanks(list, "achievement", kinds.Length);
		menu.achievements = new Achievement[kinds.Length];
		for (int i = 0; i < kinds.Length; i++)
		{
			Achievement a = items[i].AddComponent<Achievement>();
			a.id = kinds[i].id;
			a.count = kinds[i].count;
			a.is_check_in_PlayerPrefs = a.id == AchivType.ZOMBIES_KILL || a.id == AchivType.FLIPS;
			Engine.FillReferences(a);
			menu.achievements[i] = a;
		}
	}

	// The rating window's tabs (each a "bg" and a "rating_tab" button), its world and local filters and the flag
	// template (its script wakes when the window first shows).
	static void RatingWindow(Menu menu)
	{
		Buttons(menu, menu.w_rating, "rating_back", "rating_filter_world", "rating_filter_local");
		RatingController rc = menu.w_rating.gameObject.AddComponent<RatingController>();
		GameObject[] tabs = Blanks(menu.w_rating.gameObject, "tab", 5);
		rc.tab_items = new TabItem[tabs.Length];
		for (int i = 0; i < tabs.Length; i++)
		{
			rc.tab_items[i] = tabs[i].AddComponent<TabItem>();
			rc.tab_items[i].id = i;
			new GameObject("bg", typeof(MeshRenderer)).transform.SetParent(rc.tab_items[i].transform);
			Button(rc.tab_items[i].gameObject, "rating_tab");
		}
		rc.segment_renderers = new[] { menu.w_rating.transform.Find("rating_filter_world").GetComponent<Renderer>(), menu.w_rating.transform.Find("rating_filter_local").GetComponent<Renderer>() };
		rc.flag_prefab = Engine.Prefab(() => new GameObject("flag", typeof(MeshRenderer)));
		// The chosen tab lit, the others dimmed.
		rc.tab_active = Color.white;
		rc.tab_inactive = new Color(1, 1, 1, 0.4f);
		Engine.FillReferences(rc);
	}
}
