/*
 * Holds the menu's shared static state and manages stored profile data. It resets that data while
 * keeping chosen settings, exports stored integer keys as a flat JSON object, and applies save
 * values received from the server. SETSaves relies on ResetProfile running first, then writes the
 * received pairs and refreshes achievements, help items, donate items, fuel and notifications from
 * them. The rest sets gravity for the current level, toggles the loading overlay, opens the
 * restore-purchase, save-confirm and multiplayer windows, and flags special packs from level
 * attempts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Collections.Generic;

public partial class Menu : MonoBehaviour {
    //static
    public static bool is_load_map = false;
    public static bool is_all_avaiable = false;
    public static bool is_show_intro_1 = false;
    public static bool is_show_intro_2 = true;
    public static bool is_paused = false;
    public static bool is_tutorial_paused = false;
    public static bool is_garage = true;
    public static bool is_adv_show_interstitial = false;
    public static bool is_coins_doubler = false;
    public static bool is_magnet_pumpkins = false;
    public static bool is_cheat_used = false;
    public static bool is_first_load_garage = true;
    public static bool is_unlock_full_game = false;
    public static bool is_site_lock = false;
    public static bool is_starter_pack = false;
    public static bool is_starter_pack_show_popup = false;
    public static bool is_special_pack_2 = false;
    public static bool is_special_pack_2_show_popup = false;
    public static bool is_halloween_pack_show_popup = false;
    public static bool is_promo_pack3_show = false;
    public static bool is_promo_pack4_show = false;
    public static int counter_rate_me = -1;
    public static float show_logos_time = 0.5f;
    public static bool replay_is_friends = false;
    public static float complete_distance_progress_scale = 5.9f;
    public static float complete_distance_last_progress_start_pos = 0.0412f;
    public static float complete_distance_last_progress_end_pos = -0.04025f;
    public static bool is_already_use_rewarded = false;
    public static int coins_rewarded = 0;
    public static int help_page_index = 0;
    public static int auto_tutorial_index = 0;
    public static int last_completed_tutorial_index = -1;
    public static float timer_show_tutorial = 0f;
    public static float last_time_show_tutorial = 0f;
    public static float show_tutorial_duration = 1.5f;
    public static List<ScreenPoser> screen_posers_list = new List<ScreenPoser>();
    public static List<ScreenScaler> screen_scalers_list = new List<ScreenScaler>();

    /// <summary>
    /// Low-gravity levels get -6. Other levels are set to -9.81 only when the current y is above
    /// -9, so a stronger pull already set, such as -12, is kept.
    /// </summary>
    private void CheckGravity() {
        if (Main.current_level.is_low_gravity) {
            if (Physics.gravity.y != -6f) {
                Physics.gravity = new Vector3(0, -6f, 0);
            }
        } else {
            if (Physics.gravity.y > -9f) {
                Physics.gravity = new Vector3(0, -9.81f, 0);
            }
        }
    }

    /// <summary>
    /// The block background shows only when both arguments are true. LoadingCircle(true) alone
    /// shows the circle but hides the block, and either object may be absent.
    /// </summary>
    public void LoadingCircle(bool is_enabled, bool with_block_screen=false) {
        if (loading_circle != null) loading_circle.SetActive(is_enabled);
        if (block_screen_bg!=null) {
            if (is_enabled && with_block_screen) {
                block_screen_bg.SetActive(true);
            } else {
                block_screen_bg.SetActive(false);
            }
        }
    }

    public void ResetProfile(bool is_save_settings, bool is_send_analytics) {
        // Values to keep are read before the wipe because DELETE_ALLPlayerPrefs removes them. When
        // is_save_settings is false they are read and then dropped.
        int rate_me_counter = Main.GET_SecurePlayersPrefs("rm", 0);
        int is_sound = Main.GET_SecurePlayersPrefs("isSound", 0);
        int is_music = Main.GET_SecurePlayersPrefs("isMusic", 0);

        int d2 = Main.GET_SecurePlayersPrefs("d2", 0);
        int d3 = Main.GET_SecurePlayersPrefs("d3", 0);
        int d4 = Main.GET_SecurePlayersPrefs("d4", 0);
        int d6 = Main.GET_SecurePlayersPrefs("d6", 0);
        int d7 = Main.GET_SecurePlayersPrefs("d7", 0);
        int d8 = Main.GET_SecurePlayersPrefs("d8", 0);
        int pp4 = Main.GET_SecurePlayersPrefs("pp4", 0);
        int dis_adv = Main.GET_SecurePlayersPrefs("dis_adv", 0);
        // Additional max fuel comes from the live fuel component, or 0 when there is none.
        int amf = Fuel.I!=null ? Fuel.I.GetAdditionalMaxFuel() : 0;
        // The analytics count covers non-random levels with nonzero points and is sent before
        // stored data is deleted.
        if (is_send_analytics) {
            int counter_levels = 0;
            foreach (Level lvl in levels) {
                if (!lvl.is_random_lvl && lvl.GetCurrentPoints() != 0) counter_levels++;
            }
            Main.AnalyticsResetProfile(counter_levels);
        }
        Main.DELETE_ALLPlayerPrefs();
        if (is_save_settings) {
            Main.SET_SecurePlayersPrefs("rm", rate_me_counter);
            Main.SET_SecurePlayersPrefs("isSound", is_sound);
            Main.SET_SecurePlayersPrefs("isMusic", is_music);
            // Tilt mode, language and notification state are taken from current in-memory values,
            // not from stored prefs.
            Main.SET_SecurePlayersPrefs("isTiltWithButtons", Main.isTiltWithButtons ? 1 : 0);
            Main.SET_SecurePlayersPrefs("lang", Translate.lang_id);
            Main.SET_SecurePlayersPrefs("is_notifications", MyNotifications.is_active);
            Main.SET_SecurePlayersPrefs("d2", d2);
            Main.SET_SecurePlayersPrefs("d3", d3);
            Main.SET_SecurePlayersPrefs("d4", d4);
            Main.SET_SecurePlayersPrefs("d6", d6);
            Main.SET_SecurePlayersPrefs("d7", d7);
            Main.SET_SecurePlayersPrefs("d8", d8);
            Main.SET_SecurePlayersPrefs("pp4", pp4);
            Main.SET_SecurePlayersPrefs("dis_adv", dis_adv);
            Main.SET_SecurePlayersPrefs("amf", amf);
        }
        Main.current_level = null;
    }

    /// <summary>
    /// Collects candidate keys, then writes only those present in stored prefs, read as integers,
    /// into a flat JSON object. Stored "a0"=1 and "gf"=500 give {"a0":1,"gf":500}, and with nothing
    /// stored the result is {}.
    /// </summary>
    public string GETSaves() {
        List<string> key_with_int_values = new List<string>();
        for (int i = 0; i < achievements.Length; i++) {//with save a "a" + i
            string prefix = "a" + i;
            // An achievement contributes "a"+i only when its status is set, and "a"+i+"c" only
            // when its count is nonzero.
            if (achievements[i].status) key_with_int_values.Add(prefix);
            if (achievements[i].count != 0) key_with_int_values.Add(prefix + "c");
        }
        for (int i = 0; i < Main.I.cars.Length; i++) {//with save a "c" + i
            string prefix = "c" + i;
            // A car's stat keys are listed only when its base key "c"+i is stored.
            if (Main.HAS_KeyPlayersPrefs(prefix)) {
                key_with_int_values.Add(prefix);
                key_with_int_values.Add(prefix + "sd");
                key_with_int_values.Add(prefix + "hp");
                key_with_int_values.Add(prefix + "arm");
                key_with_int_values.Add(prefix + "fuel");
                key_with_int_values.Add(prefix + "gun");
                key_with_int_values.Add(prefix + "nit");
                key_with_int_values.Add(prefix + "wh");
                key_with_int_values.Add(prefix + "d_0");
                key_with_int_values.Add(prefix + "d_1");
                key_with_int_values.Add(prefix + "d_2");
                key_with_int_values.Add(prefix + "d_3");
            }
        }
        for (int i = 0; i < levels.Length; i++) {//with save a "l" + i   
            // Level keys use the level id, not the array position, and random levels add no keys.
            string prefix = "l" + levels[i].id;
             if (!levels[i].is_random_lvl) {
                if (levels[i].current_points > 0) {
                    key_with_int_values.Add(prefix);
                }
                if (!levels[i].is_survive) {
                    key_with_int_values.Add(prefix + "att");
                }
                // The level at array index 0 gets no "d", time, pumpkin or coin keys.
                if (i != 0) {//after first
                    key_with_int_values.Add(prefix + "d");
                    // Time keys are listed only for non-survival levels with points above 0.
                    if (!levels[i].is_survive && levels[i].current_points > 0) {
                        key_with_int_values.Add(prefix + "t");//completed time
                        key_with_int_values.Add(prefix + "t0");//three stars target time
                        key_with_int_values.Add(prefix + "t1");
                        key_with_int_values.Add(prefix + "t2");
                    }
                     if (levels[i].is_halloween) {
                         key_with_int_values.Add(prefix + "p");//pumpkins
                    }
                    if (levels[i].is_transport) {
                        key_with_int_values.Add(prefix + "c");//coins
                    }
                }
            }
        }
        for (int i = 0; i < help_items.Length; i++) {//with save a "h" + i
            if (help_items[i].is_completed) {
                key_with_int_values.Add("h" + i);
            }
        }
        for (int i = 0; i < donate_items.Length; i++) {
            // Donate items are keyed by their GameObject names.
            string prefix = donate_items[i].gameObject.name;
            key_with_int_values.Add(prefix);
        }
        // These fixed keys, including the cheat and ad flags, are always candidates. Like every
        // key, they are written only if stored.
        key_with_int_values.Add("gf");
        key_with_int_values.Add("co");
        key_with_int_values.Add("rm");
        key_with_int_values.Add("cheat");
        key_with_int_values.Add("dis_adv");
        key_with_int_values.Add("amf");
        key_with_int_values.Add("pp4");
        //{"k1":"v1","k2":"v2"}
        StringBuilder sb = new StringBuilder("{");    
        int counter_valid_items = 0;
        for (int i = 0; i < key_with_int_values.Count; i++) {
            string key = key_with_int_values[i];
            if (Main.HAS_KeyPlayersPrefs(key)) {
                int val = Main.GET_NormalPlayersPrefsInt(key);
                // A comma goes before every entry after the first, so the object never ends with a
                // trailing comma.
                if (counter_valid_items > 0) sb.Append(",");
                sb.Append("\"");
                sb.Append(key);
                sb.Append("\"");
                sb.Append(":");
                sb.Append(val);
                counter_valid_items++;
            }
        }
        sb.Append("}");
        
        return sb.ToString();        
    }

    /// <summary>
    /// With is_server true, the profile is reset keeping settings and each received pair is stored.
    /// Achievements, help items, donate items, fuel and notifications are then refreshed from it.
    /// In both cases the pending sync data is cleared and is_first_sync is set to 1.
    /// </summary>
    public void SETSaves(bool is_server) {
        if (is_server) {
            // Settings are kept but no reset analytics are sent. A server pair with the same key
            // then overwrites a kept setting.
            ResetProfile(true, false);
            foreach (KeyValuePair<string, int> kvp in BridgePHP.save_keys_and_values) {
                Main.SET_SecurePlayersPrefs(kvp.Key, kvp.Value);
            }

            UpdateAchievements();
            UpdateHelpItemsStatus();
            CheckDonateItems();
            // Fuel is refreshed only when a fuel component exists and fuel is not unlimited.
            if (Fuel.I!=null && !Fuel.is_unlimit) Fuel.I.FuelUpdate();
            if (MyNotifications.is_init) MyNotifications.ClearAll(true);
            Main.AnalyticsSyncProfile("Server");
        }
        BridgePHP.save_keys_and_values.Clear();
        BridgePHP.save_time = "";
        BridgePHP.save_json = "";
        BridgePHP.is_need_sync_save_progress = false;
        Main.SET_SecurePlayersPrefs("is_first_sync", 1);
        // The main menu is shown unless the logos window is current.
        if (WindowGUI.current!=w_logos) w_main_menu.Show(false);
    }

    private void ConfirmSaves(bool is_server = false) {
        // The chosen source is stored in is_selected_server_save before the confirmation window
        // opens.
        is_selected_server_save = is_server;
        Main.SetText(save_confirm_label, Translate.I.DoTranslate(is_server ? "SERVER_CONFIRM" : "DEVICE_CONFIRM"), 7);
        w_saves_confirm.Show(false);
    }

    public bool CheckSaveWindow() {
        // Returns false on every call.
        return false;
    }

    void UseCheat() {
        is_cheat_used = true;
        // The stored cheat flag is one of the fixed keys that GETSaves exports.
        Main.SET_SecurePlayersPrefs("cheat", 1);
    }

    private void UpdateCaptureVideoButton() {
        Renderer renderer = capture_video.GetComponent<Renderer>();
        // The material follows Main.isCaptureVideo, and nothing changes when the object has no
        // renderer.
        if (renderer != null) renderer.material = Main.isCaptureVideo ? capture_video_on : capture_video_off;
    }

    private void EnableLogs() {
        Main.isLogs = true;
        // The flag is also stored under isLogs. The in-game hint appears only when a car
        // controller exists.
        Main.SET_SecurePlayersPrefs("isLogs", 1);
        Main.DebugLog("isLogs enabled.");
        if (CarController.I != null) CarController.I.ShowHint("isLogs enabled!", HintType.big_top, false, false);
    }

    public void ShowRestorePurchasesWindow(bool success) {
        // The result is shown only in the garage and only when neither save window is open;
        // otherwise it is dropped without notice.
        if (!w_saves.gameObject.activeSelf && !w_saves_confirm.gameObject.activeSelf) {
            if (is_garage) {
                string text = success ? Translate.I.DoTranslate("RESTORE_PURCHASES_OK") : Translate.I.DoTranslate("RESTORE_PURCHASES_FAIL");
                Main.SetText(w_restore_purchases_label, text, 8);
                w_restore_purchases.Show(false);
            }
        }
    }

    public void ShowMultiplayerWindow(bool is_first_screen) {
        // The levels screen is always hidden. The second screen sets the waiting text, and Show
        // runs only when the window is not already current.
        multiplayer_screen_1.SetActive(is_first_screen);
        multiplayer_screen_levels.SetActive(false);
        if (!is_first_screen) {
            multiplayer_logs.text = "Очікування гравців...";
        }
        if (WindowGUI.current != w_multiplayer) w_multiplayer.Show(false);
    }

    /// <summary>
    /// Flags are only ever set here, never cleared. Level id 1 sets the starter pack after 3 or
    /// more attempts with no points and no stored d6. Level id 3 sets pack 2 after 2 or more
    /// attempts with no points and no stored d7.
    /// </summary>
    public void CheckForSpecialPacks() {
        foreach(Level level in levels) {
            if (level.id == 1) {//Сімферополь 1
                if (level.GetCurrentPoints() == 0 && !Main.HAS_KeyPlayersPrefs("d6")) {
                    if (level.GetAttempts() >= 3) {
                        is_starter_pack = true;
                    }
                }
            } else
            if (level.id == 3) {//Сімферополь 3
                if (level.GetCurrentPoints() == 0 && level.GetAttempts() >= 2 && !Main.HAS_KeyPlayersPrefs("d7")) {
                    is_special_pack_2 = true;
                }
                // The loop stops at level id 3, so levels after it in the array are not checked,
                // including id 1 if it comes later.
                break;
            }
        }
    }
}
