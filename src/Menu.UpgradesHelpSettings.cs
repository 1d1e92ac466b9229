using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

#if UNITY_ANDROID
using UnityEngine.SocialPlatforms;

#else

#endif

#pragma warning disable 0618

public partial class Menu : MonoBehaviour
{


    void RefreshShopVideo()
    {
        IsNextDay02();


        int watchVideoTime = PlayerPrefs.GetInt("watchShopVideoTime_tordero", 0);
        if (watchVideoTime >= 3)
        {

            storeVideo1500.SetActive(false);
            storeVideo500.SetActive(true);
        }
        else

        {

            storeVideo1500.SetActive(true);
            storeVideo500.SetActive(false);
        }
    }


    bool IsNextDay02()
    {
        int currentYear = System.DateTime.Now.Date.Year;
        int currentMonth = System.DateTime.Now.Date.Month;
        int currentDay = System.DateTime.Now.Date.Day;

        int lastYear = PlayerPrefs.GetInt("watchShopVideo_year_tordero", 0);//年      
        int lastMonth = PlayerPrefs.GetInt("watchShopVideo_month_tordero", 0);
        int lastDay = PlayerPrefs.GetInt("watchShopVideo_day_tordero", 0);


        //比年
        if (currentYear != lastYear)
        {
            PlayerPrefs.SetInt("watchShopVideo_year_tordero", currentYear);
            PlayerPrefs.SetInt("watchShopVideo_month_tordero", currentMonth);
            PlayerPrefs.SetInt("watchShopVideo_day_tordero", currentDay);
            PlayerPrefs.SetInt("watchShopVideoTime_tordero", 0);
            return true;

        }
        else
        {
            //比月
            if (currentMonth != lastMonth)
            {
                PlayerPrefs.SetInt("watchShopVideo_year_tordero", currentYear);
                PlayerPrefs.SetInt("watchShopVideo_month_tordero", currentMonth);
                PlayerPrefs.SetInt("watchShopVideo_day_tordero", currentDay);
                PlayerPrefs.SetInt("watchShopVideoTime_tordero", 0);
                return true;
            }
            else
            {
                //比日
                if (currentDay != lastDay)
                {
                    PlayerPrefs.SetInt("watchShopVideo_year_tordero", currentYear);
                    PlayerPrefs.SetInt("watchShopVideo_month_tordero", currentMonth);
                    PlayerPrefs.SetInt("watchShopVideo_day_tordero", currentDay);
                    PlayerPrefs.SetInt("watchShopVideoTime_tordero", 0);
                    return true;
                }

            }
        }

        return false;



    }


    void RefreshGargeVideo()
    {


        IsNextDay();


        int watchVideoTime = PlayerPrefs.GetInt("watchGargeVideoTime_tordero", 0);
        if (watchVideoTime >= 3)
        {

            butt_video1500.SetActive(false);
            butt_video500.SetActive(true);
        }
        else

        {

            butt_video1500.SetActive(true);
            butt_video500.SetActive(false);
        }
    }

    bool IsNextDay()
    {
        int currentYear = System.DateTime.Now.Date.Year;
        int currentMonth = System.DateTime.Now.Date.Month;
        int currentDay = System.DateTime.Now.Date.Day;

        int lastYear = PlayerPrefs.GetInt("watchGargeVideo_year_tordero", 0);//年      
        int lastMonth = PlayerPrefs.GetInt("watchGargeVideo_month_tordero", 0);
        int lastDay = PlayerPrefs.GetInt("watchGargeVideo_day_tordero", 0);


        //比年
        if (currentYear != lastYear)
        {
            PlayerPrefs.SetInt("watchGargeVideo_year_tordero", currentYear);
            PlayerPrefs.SetInt("watchGargeVideo_month_tordero", currentMonth);
            PlayerPrefs.SetInt("watchGargeVideo_day_tordero", currentDay);
            PlayerPrefs.SetInt("watchGargeVideoTime_tordero", 0);
            return true;

        }
        else
        {
            //比月
            if (currentMonth != lastMonth)
            {
                PlayerPrefs.SetInt("watchGargeVideo_year_tordero", currentYear);
                PlayerPrefs.SetInt("watchGargeVideo_month_tordero", currentMonth);
                PlayerPrefs.SetInt("watchGargeVideo_day_tordero", currentDay);
                PlayerPrefs.SetInt("watchGargeVideoTime_tordero", 0);
                return true;
            }
            else
            {
                //比日
                if (currentDay != lastDay)
                {
                    PlayerPrefs.SetInt("watchGargeVideo_year_tordero", currentYear);
                    PlayerPrefs.SetInt("watchGargeVideo_month_tordero", currentMonth);
                    PlayerPrefs.SetInt("watchGargeVideo_day_tordero", currentDay);
                    PlayerPrefs.SetInt("watchGargeVideoTime_tordero", 0);
                    return true;
                }

            }
        }

        return false;



    }



    private void ShowUpgrades(bool isShow)
    {
        upgrades_panel.SetActive(isShow);
        Vector3 to_pos = Vector3.zero - Vector3.up * 4f;
        Vector3 from_pos = Vector3.zero;
        if (!isShow)
        {
            Vector3 temp = to_pos;
            to_pos = from_pos;
            from_pos = temp;
        }
        StartCoroutine(AnimateElement(upgrades_panel.transform, to_pos, from_pos, 3f));
    }

    private void ShowDecals(bool isShow)
    {
        decals_panel.SetActive(isShow);
        Vector3 to_pos = Vector3.zero - Vector3.up * 4f;
        Vector3 from_pos = Vector3.zero;
        if (!isShow)
        {
            Vector3 temp = to_pos;
            to_pos = from_pos;
            from_pos = temp;
        }
        StartCoroutine(AnimateElement(decals_panel.transform, to_pos, from_pos, 3f));
    }

    private void SwitchUpgradesOrDecals(bool isEnableUpgrades, bool is_animate = true)
    {
        upgrades_panel.SetActive(isEnableUpgrades);
        decals_panel.SetActive(!isEnableUpgrades);
        Vector3 to_pos = Vector3.zero - Vector3.up * 4f;
        Vector3 from_pos = Vector3.zero;
        if (upgrades_decals_switch_button != null)
        {
            if (isEnableUpgrades)
            {
                if (w_garage.gameObject.activeInHierarchy)
                {
                    if (is_animate)
                    {
                        StartCoroutine(AnimateElement(upgrades_panel.transform, to_pos, from_pos, 3f));
                    }
                    else
                    {
                        upgrades_panel.transform.localPosition = from_pos;
                    }
                }
                upgrades_decals_switch_button.material.mainTexture = decals_texture;
            }
            else
            {
                if (is_animate)
                {
                    StartCoroutine(AnimateElement(decals_panel.transform, to_pos, from_pos, 3f));
                }
                else
                {
                    decals_panel.transform.localPosition = from_pos;
                }
                upgrades_decals_switch_button.material.mainTexture = upgrades_texture;
            }
        }
    }
    private void PreBuyItem(string butt_name)
    {
        if (!Car.CurrentAvailable() && !is_all_avaiable) return;
        foreach (ShopItem item in shop_items)
        {
            if (item.buy_button.name == butt_name)
            {
                if (Application.isEditor && Input.GetKey(KeyCode.Delete))
                {
                    item.Buy(0);
                    return;
                }
                else
                {
                    int temp_lvl = item.CurrentLvl();
                    int max_lvl = item.MaxLvl();
                    if (temp_lvl == max_lvl && item.is_decal)
                    {
                        CarController.I.SetDecal(item.decal_id);
                    }
                    else
                    {
                        if (temp_lvl == max_lvl)
                        {
                            temp_lvl--;
                            buy_window_title.text = Translate.I.DoTranslate("BOUGHT");
                            buy_button_item_ok.gameObject.SetActive(false);
                            buy_button_item_ok_rewarded.gameObject.SetActive(false);
                            if (IsGamepadAvailable()) JoystickSetNextButton(buy_window_close);
                        }
                        else
                        {
                            buy_window_title.text = Translate.I.DoTranslate("BUY");
                            bool is_rewarded = upgrade_rewarded_item == item && Main.current_car_id == upgrade_rewarded_car_id && temp_lvl == 0 && adv_contoller.IsRewardAvailable();
                            buy_button_item_ok.gameObject.SetActive(!is_rewarded);
                            buy_button_item_ok_rewarded.gameObject.SetActive(is_rewarded);
                            Debug.Log(Main.current_car_id);
                            Debug.Log(item.buy_button.name);
                        }
                        int price = item.PriceFinal(temp_lvl);
                        item_name_for_buy = butt_name;
                        item_title.text = Translate.I.DoTranslate(item.translate_name_key) + (item.is_decal ? string.Empty : (" " + (temp_lvl + 1) + " " + Translate.I.DoTranslate("LVL")));
                        if (item_icon_renderer && item.buy_button) item_icon_renderer.material.mainTexture = item.buy_button.GetComponent<Renderer>().material.mainTexture;
                        if (item.is_decal)
                        {
                            item_price.text = Main.GET_SecurePlayersPrefs("WatchVideo" + Main.current_car_id + item.buy_button.name) + "/" + GetTotalWatchVideoNum(item.buy_button.name);
                            coins_icon.SetActive(false);
                            ad_icon.SetActive(true);
                        }
                        else
                        {
                            item_price.text = price.ToString();
                            coins_icon.SetActive(true);
                            ad_icon.SetActive(false);
                        }

                        if (Application.isEditor && Input.GetKey(KeyCode.LeftShift))
                        {
                            BuyItem(true);
                        }
                        else
                        {
                            GarageBlockBG(true);
                            w_item_buy.Show(true);
                            string inBox = Translate.I.DoTranslate(item.translate_desc_key);
                            Main.SetText(item_desc, inBox, 7f);
                        }
                    }
                }
            }
        }
    }
    private void NoMoneyWindow(int need_value)
    {
        GarageBlockBG(true);
        w_garage_no_money.Show(true);
        string str = string.Empty;
        if (BridgePHP.sn == SN_PLATFORM.PREMIUM || BridgePHP.sn == SN_PLATFORM.PREMIUM_NO_WWW || BridgePHP.sn == SN_PLATFORM.WEBGL_KONG || BridgePHP.sn == SN_PLATFORM.WEBGL_PORTALS || BridgePHP.sn == SN_PLATFORM.PC_INTEL || BridgePHP.sn == SN_PLATFORM.PC_GAMETOP || BridgePHP.sn == SN_PLATFORM.PC_STEAM)
        {
            str = Translate.I.DoTranslate("NO_MONEY_1_B");
            no_money_2_tm.text = string.Empty;
            no_money_window_buttons_for_buy.SetActive(false);
            no_money_window_buttons_for_preview.SetActive(true);
            var temp = no_money_1_tm.transform.localPosition;
            temp.y = 0.7f;
            no_money_1_tm.transform.localPosition = temp;
        }
        else
        {
            str = Translate.I.DoTranslate("NO_MONEY_1_A");
            Main.SetText(no_money_2_tm, Translate.I.DoTranslate("NO_MONEY_2"), 7f);
            no_money_window_buttons_for_buy.SetActive(true);
            no_money_window_buttons_for_preview.SetActive(false);
        }
        str = str.Replace("[x]", need_value.ToString());
        Main.SetText(no_money_1_tm, str, 7f);
    }
    ShopItem GetCurShopItem()
    {
        ShopItem[] arr = shop_items;
        foreach (ShopItem item in arr)
        {
            if (item.buy_button.name == item_name_for_buy) return item;
        }
        return null;
    }
    private void FreeUpgradeAllItem()
    {
        ShopItem[] arr = shop_items;
        foreach (ShopItem item in arr)
        {
            int max_lvl = item.MaxLvl();
            int temp_lvl = item.CurrentLvl();


            if (temp_lvl < max_lvl && !item.is_decal)
            {
                temp_lvl++;
                item.Buy(temp_lvl);
                UpdateGarageAchievements();
                item.UpdateProgressBarAndPrice(temp_lvl);
            }

        }
    }
    private void BuyItem(bool is_free = false)
    {
        ShopItem[] arr = shop_items;
        foreach (ShopItem item in arr)
        {
            if (item.buy_button.name == item_name_for_buy)
            {
                int temp_lvl = item.CurrentLvl();
                int max_lvl = item.MaxLvl();
                if (temp_lvl < max_lvl)
                {
                    int coins_now = GetCoins();
                    if (coins_now >= item.PriceFinal(temp_lvl) || is_free)
                    {
                        string _key = item.translate_name_key.ToLower() + "_car" + Main.current_car_id + "_" + (temp_lvl + 1);
                        if (item.is_decal) _key = item.translate_name_key.ToLower() + "_car" + Main.current_car_id + "_" + item.decal_id;
                        if (upgrade_rewarded_item == item && Main.current_car_id == upgrade_rewarded_car_id)
                        {
                            ResetUpgradeRewardedItem(is_free);
                        }
                        if (upgrade_rewarded_car_id == -1 && Main.current_car_id == 0 && !item.is_decal)
                        {
                            Car.SetLastCarBoughtID();
                            upgrade_rewarded_car_id = Main.current_car_id;
                        }

                        if (!is_free) DecreaseCoins(item.PriceFinal(temp_lvl), item.analytics_item_type, _key, false);
                        SoundScript.PlaySound(SoundScript.Buy);
                        temp_lvl++;
                        item.Buy(temp_lvl);
                        if (item.is_need_respawn_car)
                        {
                            if (temp_lvl == 1 || item_name_for_buy == "wh")
                                CameraGarage.SetView(item.view_cam);
                        }
                        if (item.is_decal) CarController.I.SetDecal(item.decal_id);
                        UpdateGarageAchievements();
                        item.UpdateProgressBarAndPrice(temp_lvl);
                        if (w_item_buy.gameObject.activeSelf)
                        {
                            w_garage.Show(false);
                        }
                    }
                    else
                    {
                        NoMoneyWindow(item.PriceFinal(temp_lvl) - coins_now);
                    }
                }
                else
                {
                    if (item.is_decal) CarController.I.SetDecal(item.decal_id);
                }
            }
        }
    }

    public void ResetHelpItemsStatus()
    {
        foreach (HelpItem item in help_items)
        {
            item.is_completed = false;
        }
    }
    public void UpdateHelpItemsStatus()
    {
        foreach (HelpItem item in help_items)
        {
            item.GetCompleted();
        }
    }
    public void UpdateTutorialTimer()
    {
        timer_show_tutorial = show_tutorial_duration - (Time.realtimeSinceStartup - last_time_show_tutorial);
    }
    public void ShowHelp(int index = 0, bool is_autotutorial = false)
    {

        is_now_auto_tutorial = is_autotutorial;
        foreach (Transform child in help_points_container.transform)
        {
            Destroy(child.gameObject);
        }
        if (is_autotutorial)
        {
            last_time_show_tutorial = Time.realtimeSinceStartup;
            UpdateTutorialTimer();
            auto_tutorial_index = index;
            if (help_timer != null) help_timer.gameObject.SetActive(true);
        }
        else
        {
            help_page_index = index;
            if (help_timer != null) help_timer.gameObject.SetActive(false);
            Vector3 tutorial_point_pos = help_points_container.transform.position;
            float offset = 0.6f;
            for (int i = 0; i < help_items.Length; i++)
            {
                Vector3 temp_pos = tutorial_point_pos + Vector3.right * (i - help_items.Length * 0.5f + (help_items.Length % 2 == 0 ? 0.5f : 0)) * offset;
                GameObject obj = Instantiate(help_point_big_prefab, temp_pos, Quaternion.identity);
                obj.transform.SetParent(help_points_container.transform);
                if (i == help_page_index)
                {
                    GameObject obj1 = Instantiate(help_point_small_prefab, temp_pos - Vector3.forward * 1f, Quaternion.identity);
                    obj1.transform.SetParent(help_points_container.transform);
                }
            }
        }
        Main.DebugLog("ShowHelp: " + index);
        if (help_prev != null) help_prev.SetActive(index != 0 && !is_autotutorial);
        if (help_next != null) help_next.SetActive(index < help_items.Length - 1 && !is_autotutorial);
        if (help_close != null) help_close.SetActive(!is_autotutorial);
        if (is_autotutorial && index != 0 && !is_tutorial_paused) Pause(false, true);
        GameObject old_arrow = null;
        for (int i = 0; i < help_items.Length; i++)
        {
            if (help_items[i] != null)
            {
                help_items[i].go.SetActive(i == index);
                if (is_autotutorial && help_items[i].arrow_go != null)
                {
                    if (i == index)
                    {
                        help_items[i].arrow_go.SetActive(true);
                        old_arrow = help_items[i].arrow_go;
                    }
                    else if (old_arrow != help_items[i].arrow_go)
                    {
                        help_items[i].arrow_go.SetActive(false);
                    }
                }
            }
        }
        bool isDefaultTouch = false;
        bool isTVOS = false;
        bool isPC = false;
        isDefaultTouch = true;

        switch (index)
        {
            case 0:
                help_accel_default_touch.SetActive(isDefaultTouch);
                help_accel_tvos.SetActive(isTVOS);
                help_accel_pc.SetActive(isPC);
                if (isPC) AddGamePadText(help_accel_pc, index);
                break;
            case 1:
                help_fire_default_touch.SetActive(isDefaultTouch);
                help_fire_tvos.SetActive(isTVOS);
                help_fire_pc.SetActive(isPC);
                if (isPC) AddGamePadText(help_fire_pc, index);
                break;
            case 2:
                help_nitro_default_touch.SetActive(isDefaultTouch);
                help_nitro_tvos.SetActive(isTVOS);
                help_nitro_pc.SetActive(isPC);
                if (isPC) AddGamePadText(help_nitro_pc, index);
                break;
            case 3:
                help_tilt_accelerometer.SetActive(isDefaultTouch && !Main.isTiltWithButtons);
                help_tilt_buttons.SetActive(isDefaultTouch && Main.isTiltWithButtons);
                help_tilt_tvos.SetActive(isTVOS);
                help_tilt_pc.SetActive(isPC);
                if (isPC) AddGamePadText(help_tilt_pc, index);
                break;
            case 4:
                help_text_tap_something.SetActive(isDefaultTouch && is_autotutorial);
                help_block_speed_and_fuel.SetActive(!is_autotutorial);
                help_text_tap_tvos.SetActive(isTVOS && is_autotutorial);
                help_text_tap_pc.SetActive(isPC && is_autotutorial);
                break;
        }

        w_help.Show(is_autotutorial);
    }
    void AddGamePadText(GameObject _help_block_pc, int help_translate_index)
    {
        help_translate_index++;
        TextMesh text_tm_pc = _help_block_pc.GetComponentInChildren<TextMesh>();
        if (text_tm_pc != null)
        {
            if (IsGamepadAvailable())
            {
                string inBox = Translate.I.DoTranslate("TUTORIAL_" + help_translate_index + "_PC") + " " + Environment.NewLine + Environment.NewLine + Translate.I.DoTranslate("TUTORIAL_" + help_translate_index + "_GAMEPAD");
                Main.SetText(text_tm_pc, inBox, 10f);

            }
            else
            {
                string inBox = Translate.I.DoTranslate("TUTORIAL_" + help_translate_index + "_PC");
                int i = inBox.LastIndexOf('(');
                if (i > 0) inBox = inBox.Substring(0, i - 1) + ".";
                Main.SetText(text_tm_pc, inBox, 10f);
            }
        }
        MeshRenderer[] mrs = _help_block_pc.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mr in mrs)
        {
            if (mr.gameObject.name != "text") mr.enabled = !IsGamepadAvailable();
        }
    }

    public void UpdateAchievements()
    {

        google_play_achievements_butt.SetActive(false);
        game_center_achievements_butt.SetActive(false);

        if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY)
        {
            google_play_achievements_butt.SetActive(false);
        }
        int total_completed = 0;
        foreach (Achievement item in achievements)
        {
            item.UpdateAchievement();
            if (item.status) total_completed++;
        }

        if (achievements_count_label != null) achievements_count_label.text = total_completed + "/" + achievements.Length;
        if (achievements_progress != null)
        {
            Vector3 temp = achievements_progress.localScale;
            temp.x = ach_progress_bar_scale_x * ((float)total_completed / (float)achievements.Length);
            achievements_progress.localScale = temp;
        }

        if (!is_garage)
        {


            complete_ach_unlock.SetActive(total_completed > Achievement.total_completed);


        }
        Achievement.total_completed = total_completed;
    }

    public void UpdateGarageAchievements()
    {
        foreach (Achievement item in achievements)
        {
            if (item.id == AchivType.UPGRADE_ALL_CARS || item.id == AchivType.DECAL_TUNING)
            {
                item.UpdateAchievement();
            }
        }
    }

    public void ShowSettings(bool is_open_setting = true)
    {

        GraphicsToggle();
        GameCenterToogle();
        GooglePlayServiceToggle();
        FacebookToggle();
        TwitterToggle();

        if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY)
        {
            sync_hint_label.text = Translate.I.DoTranslate("SYNC_HINT_GOOGLE_PLAY");
        }
        else if (BridgePHP.sn == SN_PLATFORM.APP_STORE)
        {
            sync_hint_label.text = Translate.I.DoTranslate("SYNC_HINT_GAME_CENTER");
        }
        else
        {
            if (BridgePHP.sid != string.Empty)
            {
                sync_hint_label.text = "deviceUniqueIdentifier: " + BridgePHP.sid;
            }
            else
            {
                sync_hint_label.text = string.Empty;
            }
        }

        if (is_open_setting)
        {
            FPSToggle();
            tilt_toggle_butt.SetActive(true);
            TiltToggle();

            if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.AMAZON)
            {
                notification_toggle_go.SetActive(true);
                NotificationToggle();
            }
            else
            {
                notification_toggle_go.SetActive(false);
            }

            if (BridgePHP.sn == SN_PLATFORM.AMAZON || BridgePHP.sn == SN_PLATFORM.PREMIUM || BridgePHP.sn == SN_PLATFORM.UNDERGROUND || BridgePHP.sn == SN_PLATFORM.PREMIUM_NO_WWW || BridgePHP.sn == SN_PLATFORM.IFREE)
            {
                Vector3 temp = tilt_toggle_butt.transform.localPosition;
                temp.y = 2.06f;
                tilt_toggle_butt.transform.localPosition = temp;
                temp = vibration_butt.transform.localPosition;
                temp.y = 0.727f;
                vibration_butt.transform.localPosition = temp;

            }
            if (SystemInfo.supportsVibration)
            {
                vibration_butt.SetActive(false);
                VibrationToggle();
            }
            else
            {
                vibration_butt.SetActive(false);
            }



            restore_purchase_butt.SetActive(false);

            w_settings.Show(false);
        }
    }

    public void NotificationToggle(bool is_toggle = false, int value = -1)
    {
        if (is_toggle)
        {
            if (value == -1)
            {
                if (MyNotifications.is_active < 1)
                {
                    MyNotifications.is_active = 1;
                }
                else
                {
                    MyNotifications.is_active = 0;
                }
            }
            else
            {
                MyNotifications.is_active = value;
            }

            Main.SET_SecurePlayersPrefs("is_notifications", MyNotifications.is_active);
        }
        if (MyNotifications.is_active == 1)
        {
            notification_toggle_lamp.material = notification_toggle_mat_a;
        }
        else
        {
            notification_toggle_lamp.material = notification_toggle_mat_na;
            MyNotifications.ClearAll();
        }

    }
    public void TiltToggle(bool is_toggle = false)
    {
        if (is_toggle)
        {
            Main.isTiltWithButtons = !Main.isTiltWithButtons;
            Main.SET_SecurePlayersPrefs("isTiltWithButtons", Main.isTiltWithButtons ? 1 : 0);
        }
        tilt_icon.material.mainTexture = Main.isTiltWithButtons ? tilt_buttons : tilt_accelerometer;
    }
    public void GameCenterToogle(bool is_toggle = false)
    {

        game_center_toggle.SetActive(false);

    }
    public void GooglePlayServiceToggle(bool is_toggle = false)
    {
        if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY)
        {
            google_play_toggle.SetActive(false);
            bool isAuthenticated = Social.localUser.authenticated;
            google_play_toggle_label.text = isAuthenticated ? Translate.I.DoTranslate("CONNECTED") : Translate.I.DoTranslate("DISCONNECTED");
            Color icon_color = google_play_toggle_icon.material.color;
            icon_color.a = isAuthenticated ? 1f : 0.55f;
            google_play_toggle_icon.material.color = icon_color;
        }
        else
        {
            google_play_toggle.SetActive(false);
        }
    }
    public void FacebookToggle(bool is_toggle = false)
    {
    }
    public void TwitterToggle(bool is_toggle = false)
    {
    }
    public void GraphicsToggle(bool is_toggle = false)
    {
        if (is_toggle)
        {
            if (Main.GraphicsQuality < GFX.ULTRA)
            {
                Main.GraphicsQuality++;
                if (SystemInfo.deviceModel.Contains("Galaxy Nexus") && Main.GraphicsQuality == GFX.ULTRA)
                {
                    Main.GraphicsQuality = GFX.LOW;
                }
            }
            else
            {
                Main.GraphicsQuality = GFX.LOW;
            }
            Main.SET_SecurePlayersPrefs("GFX", (int)Main.GraphicsQuality);
            SetGraphicsSettings(true);
            Camera cam = Camera.main;
            if (cam != null)
            {
                Colorful.VintageFast vf = cam.GetComponent<Colorful.VintageFast>();
                if (Main.GraphicsQuality == GFX.ULTRA)
                {
                    if (vf != null) vf.enabled = true;
                    cam_menu.clearFlags = CameraClearFlags.Depth;
                }
                else
                {
                    if (vf != null) vf.enabled = false;
                    cam_menu.clearFlags = CameraClearFlags.Nothing;
                }
            }
        }
        graphics_quality_label.text = Translate.I.DoTranslate("GFX_" + Main.GraphicsQuality.ToString());
        if ((int)Main.GraphicsQuality < graphics_quality_mats.Length) graphics_quality_icon.material = graphics_quality_mats[(int)Main.GraphicsQuality];
    }
    private void SetGraphicsSettings(bool is_respawn_car_in_garage)
    {
        switch (Main.GraphicsQuality)
        {
            case GFX.LOW:
                Application.targetFrameRate = 30;
                break;
            case GFX.HIGH:
                Application.targetFrameRate = 60;
                break;
            case GFX.ULTRA:
                Application.targetFrameRate = 60;
                break;
        }
        if (is_respawn_car_in_garage) RespawnCar();
    }
    void FPSToggle(bool is_toggle = false)
    {
        if (is_toggle)
        {
            Main.isFPS = !Main.isFPS;
            Main.SET_SecurePlayersPrefs("isFPS", Main.isFPS ? 1 : 0);
            if (Main.isLogs && !Main.isFPS)
            {
                Main.isLogs = !Main.isLogs;
                Main.SET_SecurePlayersPrefs("isLogs", Main.isLogs ? 1 : 0);
                if (test_logs != null) test_logs.gameObject.SetActive(Main.isLogs);
            }

        }
        if (fps_counter != null) fps_counter.SetActive(Main.isFPS);
        if (fps_toggle_lamp != null) fps_toggle_lamp.material = Main.isFPS ? notification_toggle_mat_a : notification_toggle_mat_na;
    }

    public void VibrationToggle(bool is_toggle = false)
    {
        if (is_toggle)
        {
            TouchSense.is_vibro_enabled = !TouchSense.is_vibro_enabled;
            Main.SET_SecurePlayersPrefs("is_vibro_enabled", TouchSense.is_vibro_enabled ? 0 : 1);
        }

        vibration_toggle_lamp.material = TouchSense.is_vibro_enabled ? notification_toggle_mat_a : notification_toggle_mat_na;
    }

    private void ExitToGarage()
    {
        adv_contoller.AdMobHide();
        ResumePause(false);
        if (Screenshoter.I != null) Screenshoter.I.StopAnimateElement();
        loader_panel_tasks_block.SetActive(false);
        w_loader.Show(false);

        Main.LoadLevel("garage", true);

    }


    public void StartRaceGo(short lvl_for_multiplayer = -1)
    {
        if (lvl_for_multiplayer > 0)
        {
            Main.current_level = levels[lvl_for_multiplayer];
            Main.current_car_id = Main.current_level.id - 1;
        }
        if (Main.current_level.id == 1)
        {
            int play_level_1 = PlayerPrefs.GetInt("play_level_1", 0);
            PlayerPrefs.SetInt("play_level_1", play_level_1 + 1);
        }
        StartCoroutine(StartRace());
    }

    IEnumerator StartRace()
    {
        if (Fuel.GetGlobalFuel() > 0)
        {
            if (Main.current_level != null)
            {
                if (!butt_go_attention.activeSelf || is_go_after_attention)
                {
                    butt_go_last_time_clicked = Time.time + 1f;
                    SoundScript.PlaySound(SoundScript.GO);
                    Fuel.I.DecreaseGlobalFuel();
                    yield return new WaitForSeconds(0.7f);
                    loader_panel_tasks_block.SetActive(Main.current_level.tasks.Length == 3);
                    w_loader.Show(false);
                    CheckGravity();

                    Main.LoadLevel(Main.current_level.scene_id, true);
                    Main.AnalyticsLevel(LevelStatus.Start, 0, CarController.is_play_with_ghost, string.Empty, 0);
                }
                else
                {
                    w_bad_car.Show(false);
                    if (Main.I.cars.Length >= Main.current_level.id && Main.current_level.id > 0 && Main.current_level.id <= 8)
                    {
                        recommended_car_name_garage.text = Main.I.cars[Main.current_level.id - 1].name;
                    }
                }
            }
            else
            {
                Main.DebugLogError("PIZDETS s Main.current_level!!!!!!!!!!!!!!!!!!: " + Main.current_level);
            }
        }
        else
        {
            w_fuel_low.Show(false);
            FuelRewardCheckButton();
        }
    }


}
