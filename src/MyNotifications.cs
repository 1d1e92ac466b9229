/*
 * Tracks scheduled local notifications in a dictionary keyed by name. On store platforms Start
 * asks for permission and clears the list, and Init adds 3-day and 7-day reminders when
 * notifications are on. Update runs CheckActive every 5 seconds, which deactivates entries that
 * are due and reschedules a deferred random-level reminder.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MyNotifications : MonoBehaviour {
    public static Dictionary<string, MyNotif> active_notifications = new Dictionary<string, MyNotif>();
    public static bool is_init = false;
    /// <summary>
    /// Only the value 1 turns on the reminders in Init and the periodic checks.
    /// </summary>
    public static int is_active = -1;
    /// <summary>
    /// Holds a later random-level reminder that is deferred while an earlier one is still active.
    /// </summary>
    public static MyNotif temp_rnd_lvl_notifications = null;
    private float lastUpdateTime;
    private float curDelay = 5f;

    public class MyNotif {
        public DateTime date_time;
        public int android_id;
        public bool is_active = true;

        public MyNotif(DateTime _date_time, int _android_id) {
            date_time = _date_time;
            android_id = _android_id;
        }
    }

    void Start() {
        if (BridgePHP.sn == SN_PLATFORM.APP_STORE || BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.AMAZON || BridgePHP.sn == SN_PLATFORM.WINDOWS) {
            RequestPermission();
            ClearAll(true);
        } else {
            // On other platforms the component is disabled, so its Update never runs.
            this.enabled = false;
        }
    }

    public static void RequestPermission() {
    }

    public static void Init() {
        if (is_active == 1) {
            PushLocalStart(DateTime.Now.AddDays(3), Translate.I.DoTranslate("NOTIF_1"), "3days", 1);
            PushLocalStart(DateTime.Now.AddDays(7), Translate.I.DoTranslate("NOTIF_2"), "7days", 2);
        }
        // is_init is set even when reminders are off.
        is_init = true;
    }

    public static void CheckActive() {
        bool is_need_recreate_rnl_lvl_push = false;
        foreach (KeyValuePair<string, MyNotif> kvp in active_notifications) {
            TimeSpan dt = kvp.Value.date_time - DateTime.Now;
            // Entries due within 15 seconds or already past are deactivated. Only the entry's flag
            // changes, so the dictionary can still be enumerated.
            if (kvp.Value.is_active && dt.TotalSeconds < 15) {
                Main.DebugLog("Delete NOTIFICATION: " + kvp.Key);
                PushLocalDelete(kvp.Key, kvp.Value.android_id, true);
                if (kvp.Value.android_id == 4 && temp_rnd_lvl_notifications != null) {
                    is_need_recreate_rnl_lvl_push = true;
                }
            }
        }
        if (is_need_recreate_rnl_lvl_push) {
            Main.DebugLog("is_need_recreate_rnl_lvl_push");
            // A deferred reminder is rescheduled only if it is at least a minute ahead, such as 10
            // minutes out, and it is cleared either way. The old l_rnd entry is inactive by then,
            // so PushLocalStart overwrites it.
            if (temp_rnd_lvl_notifications.date_time > DateTime.Now) {
                TimeSpan dt2 = temp_rnd_lvl_notifications.date_time - DateTime.Now;
                if (dt2.TotalMinutes >= 1) PushLocalStart(temp_rnd_lvl_notifications.date_time, Translate.I.DoTranslate("RANDOM_LVL_RESPAWN"), "l_rnd", 4);
            }
            temp_rnd_lvl_notifications = null;
        }
    }

    public static void ClearAll(bool is_cancel_too = true) {
        // With is_cancel_too false, nothing is cleared.
        if (is_cancel_too) active_notifications.Clear();
    }

    public static void PushLocalDelete(string key, int android_id, bool is_deactivate) {
        if (is_deactivate) {
            if (active_notifications.ContainsKey(key)) active_notifications[key].is_active = false;
        }
        Main.DebugLog("PushLocalDelete with key: " + key);
    }

    public static void PushLocalStart(DateTime date_time_push, string message, string key, int android_id) {
        // A new key is added, and an existing key is overwritten. The exception is a random-level
        // push (id 4) later than a still-active one, which goes to temp_rnd_lvl_notifications and
        // returns early.
        if (!active_notifications.ContainsKey(key)) {
            active_notifications.Add(key, new MyNotif(date_time_push, android_id));
        } else {
            //0: is active; 1: is in future
            if (android_id == 4 && active_notifications[key].is_active && active_notifications[key].date_time < date_time_push) {
                //Set Temp
                temp_rnd_lvl_notifications = new MyNotif(date_time_push, android_id);
                Main.DebugLog("Set temp_rnd_lvl_notifications: " + date_time_push + ", android_id: " + android_id);
                return;
            }
            active_notifications[key] = new MyNotif(date_time_push, android_id);
        }
        Main.DebugLog("PushLocalStart: " + date_time_push + ", key: " + key);
    }

    void Update() {
        // The timestamp updates even when is_active is not 1, so checks stay 5 seconds apart.
        if (Time.time - lastUpdateTime > curDelay) {
            if (is_active == 1) CheckActive();
            lastUpdateTime = Time.time;
        }
    }
}
