/*
 * Holds ad settings and startup state. Init runs once, schedules the first interstitial time,
 * picks one of two ad partners at random, and starts the AdMob and Chartboost setup only when
 * interstitials are enabled. IsRewardAvailable reports true on every call, and ShowPromo reports
 * false on every call.
 */
using UnityEngine;
using System;

public class MyAdvertising : MonoBehaviour {
    public enum RewardType { None, Coins, Fuel, Revive, Upgrade, DonateCoins };
    public static float AdmobPercentHeight = 100f;
    public enum AdvPartner { UnityADS, Charstboost };
    public static class PromoName { public const int PromoAd_01 = 1, PromoAd_02 = 2, PromoAd_03 = 3, PromoAd_04 = 4; }
    private float adv_interval = 6f;
    private bool is_init;
    private float adv_next_show_time;
    private float adv_next_time_check_CACHE;
    private bool is_loaded_rewarded_on_start;
    private bool is_set_volume;

    public static bool AdmobIsAdvLoaded;
    private bool is_already_hide;
    private string adUnitId = "YOUR_ADMOB_AD_UNIT_ID";
    public static string unity_default_zone = "video";
    public static string unity_reward_zone = "rewardedVideo";
    private bool enableTestMode;
    private float nextActionTime;
    private bool is_rewarded_loaded;
    private AdvPartner adv_partner;
    private int fyber_counter;
    private RewardType reward_type;
    private string iosGameId = "YOUR_IOS_GAME_ID";
    private string androidGameId = "YOUR_ANDROID_GAME_ID";
    float period_check = 1f;

    public void Init() {
        // The is_init guard makes repeat calls do nothing.
        if (!is_init) {
            // The first show time is half the interval, in minutes, from now: 60*6/2 = 180
            // seconds.
            adv_next_show_time = Time.time + 60 * adv_interval / 2;
            if (Menu.is_adv_show_interstitial) AdMobInit();
            // Integer Random.Range excludes 2, so the result is 0 or 1, mapping to UnityADS or
            // Charstboost with equal chance.
            adv_partner = (AdvPartner)UnityEngine.Random.Range(0, 2);
            if (Menu.is_adv_show_interstitial) ChartboostInit();
            Main.DebugLog("MyAdvertising Init(), Adv: " + adv_partner);
            is_init = true;
        }
    }

    private void CacheAdv(bool cache_interstitial) {
    }

    private void UpdateTimer() {
    }

    public void ShowAdv() {
    }

    public bool IsRewardAvailable() {
        // Reports a reward as available on every call, whatever has loaded.
        return true;
    }

    private void OnRewardedVideoLoaded() {
    }
    
    public void ShowRewardedVideo(RewardType _reward_type) {
    }

    private void OnRewardedVideoFinish() {
    }

    private void Update() {
    }

    private void SwitchAdvPartner() {
    }

    private void ChartboostInit() {
    }

    private void didInitialize(bool status) {
    }

    public void UnityAdsInit() {
    }

    public bool ShowPromo(int value, bool is_test = false) {
        // Reports no promo shown for any value, test or not.
        return false;
    }

    #region AdMob

    private void AdMobInit() {
    }

    public void AdMobShow() {
    }

    public void AdMobHide() {
    }
    
    private void BannerView_OnAdOpening(object sender, EventArgs e) {
    }

    private void BannerView_OnAdLoaded(object sender, EventArgs e) {
    }
    #endregion

    private void OnEnable() {
    }

    private void OnDisable() {
    }

}
