/*
 * Drives one upgrade or decal tile in the shop: it prices each level from a per-level table scaled
 * by the current car's factor, draws a segmented progress bar, and colours and labels the tile
 * from the player's coins, reward availability and whether the level is maxed. Levels are kept in
 * secure player prefs per car and per button name; CurrentLvl reads them and Buy writes them,
 * using the same key. UpdateProgressBarAndPrice is the refresh call, and it uses PriceFinal and
 * MaxLvl throughout.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    public Transform trans;
    public string analytics_item_type;
    public string translate_name_key;
    public string translate_desc_key;
    /// <summary>
    /// One base price per level; the array length is the maximum level.
    /// </summary>
    public int[] price;

    public TextMesh price_text;

    public Transform progress;
    public Renderer progress_renderer;
    public Transform progress_frame;

    /// <summary>
    /// Keeps repeated refreshes from spawning the divider marks a second time.
    /// </summary>
    private bool is_already_splitted;
    public GameObject buy_button;
    public Renderer ren;
    public bool is_need_color_animation;
    public bool is_need_respawn_car;
    public bool isShowPrice = true;
    public ViewCamera view_cam;
    public bool is_decal;
    public int decal_id;
    public GameObject is_selected;
    public GameObject UpObj;

    readonly float progress_scale = 1.34f;

    /// <summary>
    /// Returns 0 when _lvl is past the table. Otherwise the scaled price is truncated, then rounded
    /// to the nearest ten: 125 at factor 1.5 gives 187.5, which becomes 187, then 190.
    /// </summary>
    public int PriceFinal(int _lvl)
    {
        int price1 = 0;
        if(_lvl < price.Length)
            price1 = (int)(price[_lvl] * Car.Current.upgrades_koef);

        price1 = (int)(Mathf.Round(price1 * 0.1f) * 10);

        return price1;
    }

    public void UpdateProgressBarAndPrice(int current_lvl)
    {
        if(progress_renderer != null)
            progress_renderer.material.color = Menu.I.shop_item_orange;

        if(progress != null)
        {
            Vector3 bar_scale = progress.localScale;
            // Bar width grows linearly with level: level 2 of 4 gives 1.34 * 0.5 = 0.67.
            bar_scale.x = progress_scale * ((float)current_lvl / MaxLvl());
            progress.localScale = bar_scale;
        }

        if(!is_already_splitted && progress_frame != null)
        {
            if(MaxLvl() > 1)
            {
                for(int i = 0; i < MaxLvl() - 1; i++)
                {
                    GameObject split = Instantiate(Menu.I.upgrades_progress_split_prefab, progress_frame.TransformPoint(Menu.I.upgrades_progress_split_prefab.transform.position), Menu.I.upgrades_progress_split_prefab.transform.rotation);
                    split.transform.SetParent(progress_frame);

                    Vector3 pos_split = split.transform.localPosition;
                    // Dividers split the frame's local -0.45..0.45 span evenly: 4 levels put 3
                    // dividers at -0.225, 0 and 0.225.
                    pos_split.x = Mathf.Lerp(-0.45f, 0.45f, (i + 1f) / MaxLvl());
                    pos_split.y = 0f;
                    pos_split.z = 0.25f;
                    split.transform.localPosition = pos_split;
                }
                is_already_splitted = true;
            }
        }

        if(current_lvl < MaxLvl())
        {
            bool isRewardAvailable = false;

            // A free purchase applies only to the first level of the item and car the menu marked,
            // and only while an ad reward is ready.
            isRewardAvailable = Menu.I.upgrade_rewarded_item == this && 
                                Main.current_car_id ==  Menu.I.upgrade_rewarded_car_id &&  
                                current_lvl == 0 && 
                                Menu.I.adv_contoller.IsRewardAvailable();

            // Affordable or free tiles animate only when Car.CurrentAvailable(-1) holds. Otherwise
            // they get item_color_anim_4 and no animation, the same as tiles the player cannot
            // afford.
            if(Menu.GetCoins() >= PriceFinal(current_lvl) || isRewardAvailable)
            {
                if(Car.CurrentAvailable(-1))
                {
                    is_need_color_animation = true;
                    if(price_text != null)
                        price_text.color = Color.white;
                }
                else
                {
                    ren.material.color = Menu.I.item_color_anim_4;
                    if(price_text != null)
                        price_text.color = Menu.I.item_color_anim_4;

                    is_need_color_animation = false;
                }
            }
            else
            {
                ren.material.color = Menu.I.item_color_anim_4;
                if(price_text != null)
                    price_text.color = Menu.I.item_color_anim_4;

                is_need_color_animation = false;
            }

            if(price_text != null)
            {
                // Label order: FREE for a reward, then decal video views as watched/required, then
                // the price, or else no label. The label shows '-' when Car.CurrentAvailable(-1)
                // is false.
                if(Car.CurrentAvailable(-1))
                {
                    if(isRewardAvailable)
                        price_text.text = Translate.I.DoTranslate("FREE_SHORT");
                    else if(is_decal)
                        price_text.text = Main.GET_SecurePlayersPrefs("WatchVideo" + Main.current_car_id + buy_button.name, 0) + "/" + GetTotalWatchVideoNum(buy_button.name);
                    else if(isShowPrice)
                        price_text.text = PriceFinal(current_lvl).ToString();
                    else
                        price_text.gameObject.SetActive(false);
                }
                else
                    price_text.text = "-";
            }
        }
        else
        {
            // At max level the bar turns green and the label reads max (empty for decals). The
            // label is reactivated because an earlier refresh may have hidden it.
            if(progress_renderer != null)
                progress_renderer.material.color = Menu.I.shop_item_green;

            ren.material.color = Color.white;
            if(price_text != null)
                price_text.color = Color.white;
            is_need_color_animation = false;

            if(price_text != null)
            {
                price_text.text = !is_decal ? "max" : string.Empty;
                price_text.gameObject.SetActive(true);
            }
        }

        // Overrides the colours set above: for car id 2 on a transport level, the nit tile is
        // always dimmed and not animated.
        if(!is_decal && Main.current_car_id == 2 && Main.current_level != null && Main.current_level.is_transport)
        {
            if(buy_button.name == "nit")
            {
                ren.material.color = Menu.I.item_color_anim_4;
                if(price_text != null)
                    price_text.color = Menu.I.item_color_anim_4;

                is_need_color_animation = false;
            }
        }

        // вроде как установка декаля на машину
        if(is_decal)
        {
            // Marks the tile selected when it holds the current car's decal, and shows the decal
            // texture only if decal_id is in range.
            int current_decal_id = Car.GetCurrentDecal(-1);
            is_selected.SetActive(current_decal_id == decal_id);
            if(CarController.I != null && CarController.I.decals_textures.Length > 0 && decal_id >= 0 && decal_id < CarController.I.decals_textures.Length)
            {
                ren.material.mainTexture = CarController.I.decals_textures[decal_id];
            }
        }
        else
            SetActiveByPosition();
    }

    /// <summary>
    /// Number of video views required per decal button; unknown names give 0.
    /// </summary>
    int GetTotalWatchVideoNum(string name)
    {
        switch (name)
        {
            case "d_0":
                {
                    return 1;
                }
            case "d_1":
                {
                    return 3;
                }
            case "d_2":
                {
                    return 5;
                }
            case "d_3":
                {
                    return 7;
                }
        }
        return 0;
    }

    public int MaxLvl()
    {
        return price.Length;
    }

    /// <summary>
    /// A car_id of -1 means the current car; levels that were never set read as 0.
    /// </summary>
    public int CurrentLvl(int car_id = -1)
    {
        if(car_id == -1)
            car_id = Main.current_car_id;

        return Main.GET_SecurePlayersPrefs("c" + car_id + buy_button.name, 0);
    }

    /// <summary>
    /// Stores current_lvl exactly as given, under the key CurrentLvl reads; no incrementing happens
    /// here.
    /// </summary>
    public void Buy(int current_lvl, int car_id = -1)
    {
        if(car_id == -1)
            car_id = Main.current_car_id;

        Main.SET_SecurePlayersPrefs("c" + car_id + buy_button.name, current_lvl);
    }

    /// <summary>
    /// Sets local z to 3 when active and 0 otherwise, writing the position only when it changes.
    /// </summary>
    public void SetActiveByPosition(bool is_active = false)
    {
        int pos = is_active ? 3 : 0;
        if(trans.localPosition.z != pos)
        {
            Vector3 local = trans.localPosition;
            local.z = is_active ? 3 : 0;
            trans.localPosition = local;
        }
    }
}
