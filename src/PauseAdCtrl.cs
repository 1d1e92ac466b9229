/*
 * Runs the pause interstitial timer while this component is enabled: enabling starts it and
 * disabling stops it. Update then shows TableScreenAd02 once after five seconds of realtime.
 */
using UnityEngine;

public class PauseAdCtrl : MonoBehaviour
{
    float timeAtPauseStart;
    bool isPause = false;

    private float delayPauseAd = 5.0f;

    void OnEnable()
    {
        Debug.Log("<color=#FF0000>Pause Menu OnEnable</color>");
        startPauseAdTimer();
    }

    void OnDisable()
    {
        Debug.Log("<color=#00FF00>Pause Menu OnDisable</color>");
        stopPauseAdTimer();
    }

    public void startPauseAdTimer()
    {
        Debug.Log("+++ PauseAd Timer Started!");
        timeAtPauseStart = Time.realtimeSinceStartup;
        isPause = true;
    }

    public void stopPauseAdTimer()
    {
        Debug.Log("+++ PauseAd Timer Stoped!");
        isPause = false;
    }

    void Update()
    {
        if(isPause)
        {
            // Realtime keeps counting when the time scale is zero.
            float t = Time.realtimeSinceStartup - timeAtPauseStart;
            if (t > delayPauseAd)
            {
                isPause = false;
                AdTool.ShowAdAndVideo(AdTool.AdShowType.TableScreenAd02, null, null);
            }

            // Any touch restarts the five seconds; after the ad fires the flag is false, so
            // touches no longer do.
            if(isPause && Input.touchCount > 0)
            {
                Debug.Log("+++ PauseAd Timer Restarted!");
                timeAtPauseStart = Time.realtimeSinceStartup;
            }
        }
    }
}
