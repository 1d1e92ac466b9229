/*
 * Keeps a scene-wide instance that lists in-app product ids and holds reward helpers that act on
 * other singletons: Fuel, Menu and Main. The initialize and buy entry points have empty bodies,
 * and IsInitialized returns false. So RestorePurchases always reaches the menu's restore window
 * with false. The reward helpers raise fuel capacity and refill fuel, buy every upgrade to its top
 * level for one car, or buy each decal's top level across the car list.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Purchaser : MonoBehaviour
{
	public MyAdvertising ads;
    /// <summary>
    /// Set in Awake, so other scripts should read it only after this object has awoken.
    /// </summary>
    public static Purchaser I;
    public static bool is_can_buy = true;
	/// <summary>
	/// Short product ids, separate from the longer store ids below.
	/// </summary>
	public const string donate_pack_1 = "donate_pack_1";
	public const string donate_pack_2 = "donate_pack_2";
	public const string donate_pack_3 = "donate_pack_3";
	public const string donate_pack_4 = "donate_pack_4";
	public const string donate_pack_5 = "donate_pack_5";
	public const string donate_pack_6 = "donate_pack_6";
	public const string donate_pack_7 = "donate_pack_7";
	public const string donate_pack_8 = "donate_pack_8";
	public const string donate_pack_9 = "donate_pack_9";
	public const string donate_pack_10 = "donate_pack_10";
    public const string donate_pack_11 = "donate_pack_11";
    public const string donate_pack_12 = "donate_pack_12";
    public const string donate_pack_13 = "donate_pack_13";
	public const string promo_pack1_1 = "promo_pack1_1";
	public const string promo_pack1_2 = "promo_pack1_2";
	public const string promo_pack1_3 = "promo_pack1_3";
	public const string promo_pack1_4 = "promo_pack1_4";
	public const string promo_pack1_5 = "promo_pack1_5";
	public const string promo_pack2_1 = "promo_pack2_1";
	public const string promo_pack2_2 = "promo_pack2_2";
	public const string promo_pack2_3 = "promo_pack2_3";
	public const string promo_pack2_4 = "promo_pack2_4";
	public const string promo_pack2_5 = "promo_pack2_5";
	public const string promo_pack3_1 = "promo_pack3_1";
	public const string promo_pack3_2 = "promo_pack3_2";
	public const string promo_pack3_3 = "promo_pack3_3";
	public const string promo_pack3_4 = "promo_pack3_4";
	public const string promo_pack3_5 = "promo_pack3_5";
	public const string promo_pack4_1 = "promo_pack4_1";
	public const string promo_pack4_2 = "promo_pack4_2";
	public const string promo_pack4_3 = "promo_pack4_3";
	public const string promo_pack4_4 = "promo_pack4_4";
	public const string promo_pack4_5 = "promo_pack4_5";

	private const string store_donate_pack_1 = "com.talrinix.game.zombiederby2_donate_pack_1";
	private const string store_donate_pack_2 = "com.talrinix.game.zombiederby2_donate_pack_2";
	private const string store_donate_pack_3 = "com.talrinix.game.zombiederby2_donate_pack_3";
	private const string store_donate_pack_4 = "com.talrinix.game.zombiederby2_donate_pack_4";
	private const string store_donate_pack_5 = "com.talrinix.game.zombiederby2_donate_pack_5";
	private const string store_donate_pack_6 = "com.talrinix.game.zombiederby2_donate_pack_6";
	private const string store_donate_pack_7 = "com.talrinix.game.zombiederby2_donate_pack_7";
	private const string store_donate_pack_8 = "com.talrinix.game.zombiederby2_donate_pack_8";
	private const string store_donate_pack_9 = "com.talrinix.game.zombiederby2_donate_pack_9";
	private const string store_donate_pack_10 = "com.talrinix.game.zombiederby2_donate_pack_10";

	private const string store_amazon_donate_pack_1 = "com.talrinix.game.amazon.zombiederby2_donate_pack_1";
	private const string store_amazon_donate_pack_2 = "com.talrinix.game.amazon.zombiederby2_donate_pack_2";
	private const string store_amazon_donate_pack_3 = "com.talrinix.game.amazon.zombiederby2_donate_pack_3";
	private const string store_amazon_donate_pack_4 = "com.talrinix.game.amazon.zombiederby2_donate_pack_4";
	private const string store_amazon_donate_pack_5 = "com.talrinix.game.amazon.zombiederby2_donate_pack_5";
	private const string store_amazon_donate_pack_6 = "com.talrinix.game.amazon.zombiederby2_donate_pack_6";

	bool is_can_save = false;

	/// <summary>
	/// TextArea gives this string a multi-line box in the Unity inspector.
	/// </summary>
	[TextArea()]
	public string google_play_signature_key = string.Empty;

    void Awake()
    {
        I = this;
    }

    void Start()
    {
		
    }

    public void InitializePurchasing()
    {

    }

    /// <summary>
    /// Hard-coded to false, so every caller sees purchasing as not ready.
    /// </summary>
    private bool IsInitialized()
    {
        return false;
    }

    public void BuyProductID(string productId)
    {

    }

    public void RestorePurchases()
    {
        // Passes the IsInitialized result through as the success flag, so the window is told the
        // restore failed.
        OnTransactionsRestored(IsInitialized());
    }
    
	/// <summary>
	/// Returns the first space-separated token when the title has at least two, otherwise the whole
	/// title; "100 Coins" gives "100", while "Coins100" comes back unchanged because nothing but
	/// the space split is done.
	/// </summary>
	string CleanStringOfNonDigits(string title)
	{
		string[] parts = title.Split(' ');
		if(parts.Length >= 2)
		{
			return parts[0];
		}
		else
		{
			return title;
		}
	}

	void RestoreFuelAndAdditionalMax(int value)
	{
		if(Fuel.I != null)
		{
			Fuel.I.IncreaseAdditionalMaxFuel(value);
			// Adds a fixed 99 fuel after raising the extra maximum, so the larger maximum is
			// already in place for this refill.
			Fuel.I.IncreaseFuel(99);
			// The GUI is refreshed with -1 after both changes so it shows the new values.
			Fuel.I.UpdateFuelValueGUI(-1);

            // The pending "fuel" notification is removed only while notifications are active.
            if(MyNotifications.is_active==1)
            {
				MyNotifications.PushLocalDelete("fuel", 3, true);
            }
		}
	}

	void FullUpgradeCar(CarName value)
	{
		ShopItem[] shop_items = Menu.I.shop_items;

		for (int i = 0; i < shop_items.Length; i++)
		{
			// Decals are skipped here because UnlockAllDecals buys them from a separate list.
			if (!shop_items[i].is_decal)
			{
				// The enum value is cast to int and used as the car index, so enum order must
				// match the car order in the shop.
				shop_items[i].Buy(shop_items[i].MaxLvl(), (int)value);
			}
		}
	}

	void UnlockAllDecals()
	{
		ShopItem[] shop_items = Menu.I.decals_items;

		for (int i = 0; i < shop_items.Length; i++)
		{
			// The bound Length-1 stops one short of the last car; with 4 cars, indices 0, 1 and 2
			// are bought.
			for (int j = 0;j < Main.I.cars.Length-1;j++)
			{
				shop_items[i].Buy(shop_items[i].MaxLvl(), j);
			}
		}
	}

    void OnTransactionsRestored(bool success)
    {
        Main.DebugLog("Transactions restored.");
        Menu.I.ShowRestorePurchasesWindow(success);
    }
}
