// Stand-in for SwiftSDK, the iOS ad, billing and analytics SDK: no ad is shown and no charge is paid.
using System.Collections.Generic;
using UnityEngine;

// Results go back as the device's SDK sends them: on a later frame, as a "handleResult" message to the
// callback objects "AdVedioCallBack" ("1" watched, "0" not) and "PayCallback" ("1_id" paid, "0_id" not).
public static class SwiftSDK
{
	// Set only by a test: the next video answers watched, the next charge answers paid. Each resets after
	// one answer.
	public static bool NextVideoWatched;
	public static bool NextChargePaid;

	public static void initSdk()
	{
	}

	// 1 would unlock all modes; this device never does.
	public static int gameLock()
	{
		return 0;
	}

	public static void pageClick(string page)
	{
	}

	public static void btnClick(string button, string page)
	{
	}

	// Codes above 20 are videos; the rest are interstitials, which answer "0" (no ad).
	public static void ShowAd(int type)
	{
		bool watched = false;
		if (type > 20)
		{
			watched = NextVideoWatched;
			NextVideoWatched = false;
		}
		SwiftSDKAnswers.Send("AdVedioCallBack", watched ? "1" : "0");
	}

	public static void doCharge(string productId)
	{
		bool paid = NextChargePaid;
		NextChargePaid = false;
		SwiftSDKAnswers.Send("PayCallback", (paid ? "1_" : "0_") + productId);
	}
}

// Holds the SDK's answers on a "[SwiftSDK]" object kept across scene loads and delivers each on the
// frame after it was made, by GameObject.Find(name).SendMessage("handleResult", payload).
internal class SwiftSDKAnswers : MonoBehaviour
{
	static SwiftSDKAnswers runner;

	List<(string name, string payload, int frame)> queue = new List<(string, string, int)>();

	internal static void Send(string name, string payload)
	{
		if (!runner)
		{
			GameObject go = new GameObject("[SwiftSDK]");
			Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<SwiftSDKAnswers>();
		}
		runner.queue.Add((name, payload, Time.frameCount));
	}

	void Update()
	{
		foreach (var answer in queue.ToArray())
		{
			if (answer.frame >= Time.frameCount)
			{
				continue;
			}
			queue.Remove(answer);
			GameObject go = GameObject.Find(answer.name);
			if (go)
			{
				go.SendMessage("handleResult", answer.payload);
			}
			else
			{
				Debug.LogWarning("SwiftSDK: object " + answer.name + " not found for handleResult");
			}
		}
	}
}
