/*
 * Shows ads according to the platform the game runs on, and passes the numeric code of an
 * AdShowType value to the native side. On iPhone the code goes to SwiftSDK.ShowAd, and the success
 * and fail actions are stored on the AdVedioCallBack singleton. That singleton's handleResult
 * later runs one of the actions and clears both. The OSX editor answers at once. Android either
 * answers at once in debug mode or forwards the code to Adunion4Unity. On any other platform
 * nothing is shown and neither action runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class AdTool
{
	/// <summary>
	/// 广告类型
	/// </summary>
	public enum AdShowType
	{
		//全屏视频
		VideoAd01 = 21,
		VideoAd02,
		VideoAd03,
		VideoAd04,
		VideoAd05,
		VideoAd06,
		VideoAd07,
		VideoAd08,

		//插屏广告
		TableScreenAd01 = 10,
		TableScreenAd02,
		TableScreenAd03,
		TableScreenAd04,
		TableScreenAd05,
		TableScreenAd06
	}

    /// <summary>
    /// Seconds of realtime, with no touch, between startPauseAdTimer and the pause interstitial.
    /// </summary>
    private static float delayPauseAd = 3.0f;

    static float timeAtPauseStart;
    static bool isPause = false;

	/// <summary>
	/// 延迟显示广告
	/// </summary>
	/// <param name="delayTime">延迟的时间</param>
	/// <param name="ignoreTimeScale">是否忽略时间缩放</param>
	public static IEnumerator ShowAdAndVideoDelay(AdShowType position, float delayTime, System.Action sucessCallback = null, System.Action failCallback = null, bool ignoreTimeScale = true)
	{
		Debug.LogWarning("+++ ShowAdAndVideoDelay,typeCode== " + (int)position);

		// Counting realtimeSinceStartup lets the wait finish even when the time scale is zero,
		// which WaitForSeconds would not.
		if (ignoreTimeScale)
		{
			float start = Time.realtimeSinceStartup;

			while (Time.realtimeSinceStartup < start + delayTime)
			{
				yield return null;
			}
		}
		else
		{
			yield return new WaitForSeconds(delayTime);
		}

		Debug.Log("+++ShowAdAndVideoDelay:" + position + " " + delayTime);

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			SwiftSDK.ShowAd((int)position);
            AdVedioCallBack.Instance.SetCallback(sucessCallback);
            AdVedioCallBack.Instance.SetFailCallback(failCallback);
		}
		else if (Application.platform == RuntimePlatform.OSXEditor)
		{
			if (sucessCallback != null)
			{
				sucessCallback();
			}
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			if (AdMangager.Instance.isAndroidDebug)
			{
				if (sucessCallback != null)
				{
					sucessCallback();
				}
			}
			else
			{
				// This path always uses the full-screen call and leaves the stored callbacks
				// untouched.
				int type = (int)position;
				Adunion4Unity.Instance.ShowFullScreenAd(type.ToString());
			}
		}
	}

	public static void ShowAdAndVideo(AdShowType position, System.Action sucessCallback = null, System.Action failCallback = null)
	{
		Debug.LogWarning("+++ShowAdAndVideo: code==" + (int)position);

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			SwiftSDK.ShowAd((int)position);
            // Only video codes (21 to 28) stop the music and show the loading circle; handleResult
            // turns both back.
            if((int)position > 20)
            {
                MyTool.TempChangeMusic(false);
				Menu.I.LoadingCircle(true, true);
			}
			AdVedioCallBack.Instance.SetCallback(sucessCallback);
			AdVedioCallBack.Instance.SetFailCallback(failCallback);
		}
		else if (Application.platform == RuntimePlatform.OSXEditor)
		{
            // Unlike the delayed variant, the editor reports failure here.
            if (failCallback != null)
            {
                failCallback();
            }
        }
		else if (Application.platform == RuntimePlatform.Android)
		{
			if (AdMangager.Instance.isAndroidDebug)
			{
				if (sucessCallback != null)
				{
					sucessCallback();
				}
			}
			else
			{
				int type = (int)position;
				// Code 12 takes the full-screen call without registering callbacks; every other
				// code plays a video and waits for a result.
				if (type == (int)AdShowType.TableScreenAd03)//无视屏
				{
					Adunion4Unity.Instance.ShowFullScreenAd(type.ToString());
				}
				else
				{
					Adunion4Unity.Instance.ShowVideoAd(type.ToString());
					AdVedioCallBack.Instance.SetCallback(sucessCallback);
					AdVedioCallBack.Instance.SetFailCallback(failCallback);
				}
			}
		}
    }

    public static void startPauseAdTimer()
    {
        Debug.Log("+++ PauseAd Timer Started!");
        timeAtPauseStart = Time.realtimeSinceStartup;
        isPause = true;
    }

    public static void stopPauseAdTimer()
    {
        Debug.Log("+++ PauseAd Timer Stoped!");
        isPause = false;
    }

    void Update()
    {
        if(isPause)
        {
            float t = Time.realtimeSinceStartup - timeAtPauseStart;
            if (t > delayPauseAd)
            {
                isPause = false;
                AdTool.ShowAdAndVideo(AdTool.AdShowType.TableScreenAd02, null, null);
            }

            if(isPause && Input.touchCount > 0)
            {
                Debug.Log("+++ PauseAd Timer Restarted!");
                timeAtPauseStart = Time.realtimeSinceStartup;
            }
        }
    }
}
