using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public partial class Menu : MonoBehaviour
{
    /// <summary>
    /// Static and not serialized, so it is null until some Menu runs Awake; after that it holds
    /// whichever instance ran Awake most recently.
    /// </summary>
    public static Menu I;
    public Camera cam_menu;
    public FacebookController facebook_controller;
    public TwitterController twitter_controller;
    public MyAdvertising adv_contoller;
    public HPManager hp_contoller;
    /// <summary>
    /// 1 &lt;&lt; 8 equals 256, a mask that selects only layer 8; because the field is public and
    /// serialized, a value saved in the scene replaces this initializer.
    /// </summary>
    public LayerMask raycastLayers = 1 << 8;// Raycast Mask
    /// <summary>
    /// HideInInspector only hides the field from the Inspector; as a public field it is still
    /// serialized with the scene.
    /// </summary>
    [HideInInspector]
    public int failTime;
    public bool isShowFive;
    public float fiveTime;
    /// <summary>
    /// Static, so this value and the rate-me flag below are shared by all Menu instances, are not
    /// serialized, and keep their values across scene loads until the scripting domain is reloaded.
    /// </summary>
    public static float last_volume;
    public static bool is_already_show_rate_me;
    RaycastHit hit;

    /// <summary>
    /// The objects in these four arrays are destroyed in Awake, so they exist only until Unity
    /// finishes the deferred destruction and are never rendered.
    /// </summary>
    public GameObject[] armor_games_gameobjects;
    public GameObject[] addicting_games_gameobjects;
    public GameObject[] y8_gameobjects;
    public GameObject[] miniclip_gameobjects;
    public GameObject loading_circle;
    public GameObject block_screen_bg;

    /// <summary>
    /// Space adds a 10-pixel gap and Header adds a bold label in the Inspector; neither attribute
    /// changes runtime behaviour.
    /// </summary>
    [Space(10), Header("Windows")]
    public GameObject w_background;
    public GameObject user_panel;
    public GameObject garage_block_bg;
    public WindowGUI w_main_menu;
    public WindowGUI w_map;
    public WindowGUI w_garage;
    public WindowGUI w_garage_tutorial;
    public WindowGUI w_garage_no_money;
    public WindowGUI w_take_photo;
    public WindowGUI w_logos;
    public WindowGUI w_loader;
    public WindowGUI w_loader_login;
    public WindowGUI w_gameplay;
    public WindowGUI w_intro_1;
    public WindowGUI w_intro_2;
    public WindowGUI w_complete;
    public WindowGUI w_pause;
    public WindowGUI w_reset_profile;
    public WindowGUI w_exit;
    public WindowGUI w_item_buy;
    public WindowGUI w_donate;
    public WindowGUI w_about;
    public WindowGUI w_achiements;
    public WindowGUI w_help;
    public WindowGUI w_settings;
    public WindowGUI w_restore_purchases;
    public WindowGUI w_saves;
    public WindowGUI w_saves_confirm;
    public GameObject Canvas_InputField;
    public WindowGUI w_rate_me;
    public WindowGUI w_rating;
    public WindowGUI w_notifications;
    public WindowGUI w_fuel_low;
    public WindowGUI w_hp_info;
    public WindowGUI w_cheats;
    public WindowGUI w_save_fuel;
    public WindowGUI w_adv_zd1;
    public WindowGUI w_adv_zd2;
    public WindowGUI w_multiplayer;
    public WindowGUI w_unlock_full_game;
    public WindowGUI w_bonus_1000;
    public WindowGUI w_y8_window;
    public WindowGUI w_starter_pack;
    public WindowGUI w_special_pack_2;
    public WindowGUI w_special_pack_3;
    public WindowGUI w_halloween_pack;
    public WindowGUI w_revive;
    public WindowGUI w_bad_car;
    public WindowGUI w_gdpr;
    public GameObject fps_counter;
    public GameObject incorrect_window_size;

    [Space(10), Header("Map (Panel)")]
    public Level[] levels;
    public Level[] levels_JOYSTICK;
    /// <summary>
    /// Private, so never serialized and always set from these initializers; the two positions
    /// differ only on x, from -6 to -20, a 14-unit offset with y and z fixed at 0 and -9.
    /// </summary>
    private Vector3 lvl_panel_show_pos = new Vector3(-6.0f, 0.0f, -9.0f);
    private Vector3 lvl_panel_hide_pos = new Vector3(-20.0f, 0.0f, -9.0f);
    public Transform lvl_panel_tr;
    public Transform lvl_panel_border_point;
    public Transform lvl_panel_main_content;
    public Transform lvl_panel_map_go_block;
    public Transform lvl_panel_replay_bg;
    public Transform lvl_panel_halloween_rating_bg;
    public Transform lvl_panel_halloween_pack;
    public TextMesh lvl_name;
    public TextMesh lvl_points;
    public TextMesh lvl_points_small;
    public GameObject lvl_points_icon;
    public GameObject lvl_time_icon;
    public TextMesh lvl_time;
    public GameObject map_go;
    public GameObject map_go_bg;
    public GameObject map_go_with_ghost;
    /// <summary>
    /// Private Renderer fields like this one are not serialized, so they start null and must be
    /// assigned in code before they are used.
    /// </summary>
    private Renderer map_go_with_ghost_ren;
    public GameObject map_go_with_ghost_bg;
    public GameObject map_back;
    public GameObject map_right_bottom;
    public GameObject panel_hide;
    public GameObject map_3lvl_locked;

    public Color map_point_green;
    public Color map_point_orange;
    public Color map_point_red;
    public Color map_cursor_red;
    public Color shop_item_green;
    public Color shop_item_orange;
    public Color inactive_color;

    public GameObject random_lvl_block;
    public TextMesh random_lvl_car_label;
    public TextMesh random_lvl_setting_label;
    public TextMesh random_lvl_time_label;
    public TextMesh random_lvl_mode_desc;
    public GameObject endless_lvl_block;
    public TextMesh endless_lvl_distance_label;
    public TextMesh endless_lvl_mode_desc;
    public GameObject tutorial_or_extreme_lvl_block;
    public TextMesh tutorial_or_extreme_lvl_label;
    public GameObject halloween_lvl_block;
    public TextMesh halloween_pumpkin_label;
    public TextMesh halloween_mode_desc;
    public GameObject transport_lvl_block;
    public TextMesh transport_fuel_canisters_label;
    public TextMesh transport_mode_desc;

    public Texture[] map_tasks_textures;
    /// <summary>
    /// The three-slot initializers here and on the following arrays only set the starting value;
    /// serialized scene data replaces the whole array, so the final length is whatever the
    /// Inspector holds.
    /// </summary>
    public Renderer[] lvl_stars = new Renderer[3];
    public Renderer[] loader_lvl_stars = new Renderer[3];
    public GameObject map_panel_stars_block;
    public LevelTaskGUI[] map_panel_tasks = new LevelTaskGUI[3];
    public LevelTaskGUI[] loader_panel_tasks = new LevelTaskGUI[3];
    public GameObject map_panel_tasks_block;
    public GameObject loader_panel_tasks_block;

    public GameObject replay_panel;
    public GameObject replay_title;
    private TextMesh replay_title_textmesh;
    private float replay_hint_timer;
    public TextMesh replay_error_label_1;
    public TextMesh halloween_error_label_1;
    public TextMesh replay_error_label_2;
    public GameObject replay_coming_soon;
    public GameObject replay_lines_container;
    public GameObject replay_line_gui;
    public GameObject replay_text_invite_friends;
    public Transform replay_loading;
    public GameObject replay_tab_all_bg;
    public GameObject replay_tab_friends;
    public GameObject replay_tab_friends_bg;
    public GameObject replay_facebook_login;

    public GameObject rating_halloween_title;
    public GameObject rating_halloween_block;
    public TextMesh rating_halloween_pos;
    public TextMesh rating_halloween_name;
    public TextMesh rating_halloween_pumpkins;
    public TextMesh rating_halloween_points;
    public TextMesh rating_halloween_name_check;

    [Space(10), Header("Achievements")]
    public Achievement[] achievements;
    public Transform achievements_progress;
    public TextMesh achievements_count_label;
    public Material ach_material_active;
    public Material ach_material_inactive;
    public GameObject google_play_achievements_butt;
    public GameObject game_center_achievements_butt;
    public Color green_color_achievement;
    /// <summary>
    /// Private, so 230 cannot be edited in the Inspector and is always the value the code starts
    /// with.
    /// </summary>
    private float ach_progress_bar_scale_x = 230.0f;

    [Space(10), Header("Results window")]
    public GameObject complete_main_block;
    public GameObject complete_screenshot_block;
    public GameObject complete_default_block;
    public GameObject FiveRewardBlock;

    public TextMesh coins_rewarded_label02;
    public TextMesh coins_Time_label02;
    public GameObject complete_surv_rating_block;
    public GameObject complete_multiplayer;
    public TextMesh complete_distance_label;
    public Transform complete_distance_progress;
    public Transform complete_distance_last_progress;
    public TextMesh complete_kill_zombies_label;
    public TextMesh complete_coins_label;
    public GameObject complete_coins_doubler_icon;
    public TextMesh coins_rewarded_label;
    public Transform coins_rewarded_button;
    private Collider coins_rewarded_button_collider;
    private Vector3 coins_rewarded_button_start_scale;
    /// <summary>
    /// Unity does not serialize DateTime, so this public field is not shown in the Inspector and
    /// starts at DateTime.MinValue, which is earlier than any real current time.
    /// </summary>
    public DateTime coins_rewarded_next_time;
    public TextMesh complete_points_label;
    public TextMesh complete_title_label;
    public GameObject complete_time_icon_block;
    public TextMesh complete_time_label;
    public TextMesh complete_delta_time_label;

    public Transform complete_hp_block;
    public float complete_hp_block_start_local_scale_x;
    public TextMesh complete_hp_value;

    public GameObject complete_stars_block;
    public Renderer[] complete_stars;

    public Color color_red_text;
    public Color color_red_bright_text;
    public Color color_green_text;

    public GameObject mission_complete_stamp;
    public GameObject mission_failed_stamp;
    public GameObject new_record_stamp;
    public GameObject recommended_car_block;
    public TextMesh recommended_car_name;
    public GameObject complete_ach_unlock;
    public GameObject play_with_ghost_block;
    public TextMesh ghost_players_nicknames;
    public GameObject complete_surv_distance_icon_block;
    public TextMesh complete_surv_distance_label;
    public TextMesh rating_surv_pos;
    public TextMesh rating_surv_name;
    public TextMesh rating_surv_points;
    public GameObject rating_surv_flag_prefab;
    public GameObject rating_surv_marker;
    public Transform rating_surv_loading;
    public TextMesh rating_surv_error_label;
    public GameObject restart_button;
    public TextMesh multiplayer_results_pos;
    public TextMesh multiplayer_results_name;
    public TextMesh multiplayer_results_time;
    public TextMesh multiplayer_results_points;
    public Transform multiplayer_results_pos_marker;
    public GameObject pumpkin_icon_block;
    public TextMesh pumpkin_label;

    public GameObject transport_icon_block;
    public TextMesh fuel_canister_label;
    public GameObject doubleaward;

    [Space(10), Header("Gameplay GUI")]
    public Button butt_accel;
    public Button butt_fire;
    public Button butt_nitro;
    public Button butt_pause;
    public Button butt_tilt_right;
    public Button butt_tilt_left;
    public TextMesh speed_label;
    public Transform speed_arrow;
    public float speed_arrow_angle;
    public GameObject ammo_icon_go;
    public TextMesh gun_ammo_label;
    public Transform hp_block;
    public Transform hp_bar;
    public Renderer hp_bar_renderer;
    public Transform fuel_block;
    public Transform fuel_bar;
    public Transform nitro_block;
    public Transform nitro_bar;
    public float fuel_nitro_max_scale;
    public Renderer fuel_icon;
    public GameObject[] nitro_panels_go;
    public objDestructorHints hp_damage_instance;
    public GameObject car_progress_block;
    public Transform progress_dist_car;
    public float progress_dist_start_pos;
    public float progress_dist_length;
    public Transform progress_dist_line;
    public float progress_dist_scale;
    public GameObject header_cup_icon;
    public GameObject header_wheel_icon;
    public GameObject header_canister_icon;
    public objDestructorHints[] hints_instance;
    public objDestructorHints[] hints_damage_instance;



    [Space(10), Header("Garage GUI")]
    public CoinsGUI coins_label;
    public CoinsGUI coins_additional_label;
    public CoinsGUI coins_label_gameplay;
    public DonateItem[] donate_items;
    public DonateItem[] donate_items_ios;
    public DonateItem[] donate_items_android_additional;
    public GameObject[] donate_remove_ads_levels;
    public GameObject donate_bottom_thanks_label;
    public GameObject donate_bottom_adv_label;
    public GameObject donate_button;
    public GameObject donate_button_attention;
    public Transform donate_button_fuel_low;
    public GameObject starter_pack_block;
    public GameObject starter_pack_button;
    public GameObject starter_pack_button2;
    public GameObject starter_pack_button3;
    private Transform donate_button_trans;
    public GameObject offer_wall_button;
    public TextMesh user_name_label;
    public Renderer user_flag_icon;
    public GameObject grand_total_points_icon;
    public TextMesh grand_total_points_label;
    public GameObject car_take_photo_garage;
    public TextMesh car_label;
    public GameObject car_hp_block;
    public TextMesh car_hp_value;
    /// <summary>
    /// Static and private: one dictionary is shared by every instance and is not serialized; no
    /// initializer is given here, so it starts null.
    /// </summary>
    private static Dictionary<string, int> hh;
    private bool is_now_animating_hp;
    public Color hp_green_color_old;
    public Color hp_green_color;
    public Color hp_yellow_color;
    public Color hp_orange_color;
    public Transform car_hp_progress;
    /// <summary>
    /// Private, so the 151 value always comes from this initializer and not from the scene.
    /// </summary>
    private float car_hp_progress_scale = 151.0f;
    public GameObject upgrades_panel_main;
    public GameObject upgrades_panel;
    public GameObject decals_panel;
    public Renderer upgrades_decals_switch_button;
    public Texture2D upgrades_texture;
    public Texture2D decals_texture;
    public TextMesh no_money_1_tm;
    public TextMesh no_money_2_tm;
    public GameObject no_money_window_buttons_for_buy;
    public GameObject no_money_window_buttons_for_preview;
    public GameObject upgrades_progress_split_prefab;

    public GameObject arrow_car_next;
    private Renderer arrow_car_next_ren;
    public GameObject arrow_car_prev;
    private Renderer arrow_car_prev_ren;
    public Color arrow_car_orig_color;
    public Color arrow_car_anim_color;
    private bool is_anim_arrow_car_prev;
    private bool is_anim_arrow_car_next;
    private bool is_available_car_buy;
    public GameObject car_locked_block;
    public GameObject car_buy;// Button "Buy" car/throphy
    private Renderer car_buy_renderer;
    public TextMesh car_locked_label;
    public TextMesh car_create_price;

    public GameObject butt_go; // Go
    public GameObject butt_go_attention; // Go attention with FREE word
    private bool is_go_after_attention;
    private float butt_go_last_time_clicked;
    private bool is_garage_tutorial_already_completed;
    public GameObject capture_video;
    public Material capture_video_on;
    public Material capture_video_off;
    public GameObject capture_video_share;
    private Transform capture_video_share_trans;
    private Vector3 capture_video_share_start_scale;
    public ShopItem[] shop_items;
    public ShopItem[] shop_items02;
    public ShopItem[] decals_items;
    public Color item_color_anim_2;
    public Color item_color_anim_2_without_transp;
    public Color item_color_anim_3;
    public Color item_color_anim_4;
    public string item_name_for_buy;
    public TextMesh item_title;
    public Renderer item_icon_renderer;
    public TextMesh item_desc;
    public TextMesh item_price;
    public GameObject coins_icon;
    public GameObject ad_icon;
    public TextMesh buy_window_title;
    public Transform buy_button_item_ok;
    public Transform buy_button_item_ok_rewarded;
    public GameObject buy_window_close;

    public TextMesh recommended_car_name_garage;
    public GameObject butt_upgrade;
    public GameObject butt_xiexian;
    public GameObject butt_xiexian1;
    public GameObject butt_xiexian2;
    public GameObject butt_paint;
    public GameObject donate_attention;
    public GameObject butt_allUpgradeVideo;
    public GameObject butt_video1500;

    public GameObject butt_video500;
    public GameObject CarVideo;
    public TextMesh item_Videoprice;
    public GameObject CarVideoUpdateAll;
    /// <summary>
    /// Public and serialized, so the -1 initializer applies only when the scene holds no other
    /// saved value for it.
    /// </summary>
    public int upgrade_rewarded_car_id = -1;

    [Space(10), Header("Tutorial (Help)")]
    public HelpItem[] help_items;
    public GameObject help_next;
    public GameObject help_prev;
    public GameObject help_close;
    public TextMesh help_timer;
    public GameObject help_points_container;
    public GameObject help_point_big_prefab;
    public GameObject help_point_small_prefab;
    public GameObject help_accel_default_touch;
    public GameObject help_accel_tvos;
    public GameObject help_accel_pc;
    public GameObject help_fire_default_touch;
    public GameObject help_fire_tvos;
    public GameObject help_fire_pc;
    public GameObject help_nitro_default_touch;
    public GameObject help_nitro_tvos;
    public GameObject help_nitro_pc;
    public GameObject help_tilt_accelerometer;
    public GameObject help_tilt_buttons;
    public GameObject help_tilt_tvos;
    public GameObject help_tilt_pc;
    public GameObject help_text_tap_something;
    public GameObject help_text_tap_tvos;
    public GameObject help_text_tap_pc;
    public GameObject help_block_speed_and_fuel;
    private bool is_now_auto_tutorial;
    [Space(10), Header("Settings")]
    public GameObject notification_toggle_go; // Notification's lamp
    public Renderer notification_toggle_lamp; // Notification's lamp
    public Material notification_toggle_mat_a; // Active
    public Material notification_toggle_mat_na; // Not active
    public Renderer post_effects_toggle_lamp;
    public Renderer vibration_toggle_lamp;
    public Renderer fps_toggle_lamp;
    public TextMesh graphics_quality_label;
    public Renderer graphics_quality_icon;
    public Material[] graphics_quality_mats = new Material[3];
    public TextMesh game_center_toggle_label;
    public Renderer game_center_toggle_icon;
    public GameObject game_center_toggle;
    public TextMesh google_play_toggle_label;
    public Renderer google_play_toggle_icon;
    public GameObject google_play_toggle;
    public TextMesh facebook_toggle_label;
    public Renderer facebook_toggle_icon;
    public GameObject facebook_toggle;
    public TextMesh twitter_toggle_label;
    public Renderer twitter_toggle_icon;
    public GameObject twitter_toggle;
    public GameObject restore_purchase_butt;
    public TextMesh w_restore_purchases_label;
    public TextMesh sync_hint_label;
    public GameObject vibration_butt;
    public GameObject tilt_toggle_butt;
    public Renderer tilt_icon;
    public Texture2D tilt_accelerometer;
    public Texture2D tilt_buttons;
    public GameObject cross_sound;
    public GameObject cross_music;
    public GameObject pause_cross_sound;
    public GameObject pause_cross_music;
    public GameObject[] childs_in_info;
    public GameObject main_info;
    public GameObject main_achievements_big;
    public TextMesh player_prefs_debug;

    [Space(10), Header("Translate")]
    public Renderer setting_lang_flag;
    public TextMesh setting_lang_text_mesh;


    public GameObject panel_social;
    public GameObject panel_social_zd1;
    public GameObject panel_social_with_vk;
    public GameObject panel_social_with_vk_zd1;
    public GameObject panel_store_badges;
    public TextMesh about_label_version_game;
    public GameObject about_vibration;
    public Transform about_footer;
    public Transform about_end_point;

    [Space(10), Header("Saves")]
    public TextMesh save_confirm_label;
    public TextMesh local_zombies_kill;
    public TextMesh local_coins;
    public TextMesh local_grand_total;
    public TextMesh server_zombies_kill;
    public TextMesh server_coins;
    public TextMesh server_grand_total;
    public TextMesh server_save_time;
    public Renderer local_button;
    public Renderer server_button;
    private bool is_selected_server_save;

    public GameObject current_button;// touchpad
    private Renderer current_button_ren;// touchpad
    private float joystick_start_realtime;
    public GameObject last_button;
    public Color joystick_color_1;
    public Color joystick_color_2;
    private Vector2 touchpad_delta_final;
    private float fingerStartTime = 0.0f;
    /// <summary>
    /// Private tuning values: 400 and 0.25 are fixed here and cannot be changed per scene from the
    /// Inspector.
    /// </summary>
    private float min_value_change_button = 400.0f;
    private float maxSwipeTime = 0.25f;
    /// <summary>
    /// Starts at -1 instead of the default 0; being private, it always begins at -1 for each new
    /// instance.
    /// </summary>
    private int last_gamed_pad_status = -1;
    public bool is_but_alredy_selected;
    private bool isNullClick = true;

    [Space(10)]
    public Color color_normal;
    public Color color_light;
    private Color color_last;
    private Renderer last_gui;
    private Collider last_collider;
    /// <summary>
    /// Private starting values of 480 high by 800 wide; they are not serialized, so every instance
    /// begins with this pair.
    /// </summary>
    private int last_screen_height = 480;
    private int last_screen_width = 800;
    private Vector2 began_tap_pos;
    private Renderer button_hover_ren;
    private Color button_hover_color;
    private bool button_hover_ignore;
    public Color hover_color;
    public Color hover_color_transp;
    public Color hover_color_transp_light;
    private int about_zd_logo_clicks;
    private int sound_button_clicks;
    private int music_button_clicks;
    private int donate_clicks;

    public GameObject multiplayer_screen_1;
    public GameObject multiplayer_create_butt;
    public GameObject multiplayer_connect_butt;
    public GameObject multiplayer_disconnect_but;
    public GameObject multiplayer_screen_2;
    public GameObject multiplayer_screen_levels;
    public TextMesh multiplayer_logs;
    public GameObject rewarded_fuel;
    public TextMesh revive_timer;
    /// <summary>
    /// Like the other private DateTime fields below, this starts at DateTime.MinValue because it
    /// has no initializer.
    /// </summary>
    private DateTime revive_rewarded_next_time;
    private DateTime donate_coins_rewarded_next_time;
    public GameObject donate_coins_rewarded;
    private Collider donate_coins_rewarded_collider;
    public GameObject donate_coins_rewarded_attention;
    public TextMesh donate_coins_rewarded_timer;
    private DateTime upgrade_rewarded_next_time;
    public ShopItem upgrade_rewarded_item;
    private bool is_init_upgrade_rewarded;

    // Test
    public float test_value;
    public Color test_color;
    public float test_logs_scroll;
    public TextMesh test_logs;
    /// <summary>
    /// The list initializer avoids a null list before deserialization; saved scene data for this
    /// public field replaces it.
    /// </summary>
    public List<string> test_logs_list = new List<string>();

    public Transform go_to_google_play;
    public Transform go_to_appstore;
    public TextMesh zd2_promo_mobile_text;
    public GameObject zd2_promo_close_button;

    public GameObject adv_block_standart;
    public GameObject adv_block_partner;

    public GameObject storeVideo1500;
    public GameObject storeVideo500;

    List<GameObject> window_buttons = new List<GameObject>();
    /// <summary>
    /// Private, so 33 is always the starting value and cannot be overridden from the scene.
    /// </summary>
    private int dis_adv_key_value = 33;
    /// <summary>
    /// Private flag that starts true for every new instance.
    /// </summary>
    private bool is_show_logos = true;

    /// <summary>
    /// Runs once when this component is loaded, before Start; every step after this depends on the
    /// serialized references and arrays already being set.
    /// </summary>
    void Awake()
    {
        // SceneLoaded is called after each scene that is loaded later; the handler stays
        // registered for as long as this object lives, because nothing here removes it.
        SceneManager.sceneLoaded += SceneLoaded;
         // DontDestroyOnLoad only takes effect on a root GameObject, so this object must not have
         // a parent in the scene for the menu to survive a scene change.
         DontDestroyOnLoad(gameObject);
         I = this;
         // Resources.Load searches Resources folders by name and returns null when nothing
         // matches; Instantiate then fails on the null, and the GameObject cast would fail if the
         // asset were of another type.
         GameObject _Data = (GameObject)Instantiate(Resources.Load("_MainData"));
         // Putting the clone under this persistent object makes it survive scene loads as well;
         // destroying the menu also destroys the clone.
         _Data.transform.SetParent(transform);
         // Disable Use GUILayout
         useGUILayout = false;
         // Each of these four loops skips empty slots, so a null entry in an array is allowed; the
         // arrays themselves must be non-null, or reading Length throws. Destroy is deferred, so
         // the objects remain in the hierarchy until the end of the current frame.
         for (int i = 0; i < armor_games_gameobjects.Length; i++)
             if (armor_games_gameobjects[i] != null)
                 Destroy(armor_games_gameobjects[i].gameObject);
         for (int i = 0; i < addicting_games_gameobjects.Length; i++)
             if (addicting_games_gameobjects[i] != null)
                 Destroy(addicting_games_gameobjects[i].gameObject);
         for (int i = 0; i < y8_gameobjects.Length; i++)
             if (y8_gameobjects[i] != null)
                 Destroy(y8_gameobjects[i].gameObject);
         for (int i = 0; i < miniclip_gameobjects.Length; i++)
             if (miniclip_gameobjects[i] != null)
                 Destroy(miniclip_gameobjects[i].gameObject);
     }
}
