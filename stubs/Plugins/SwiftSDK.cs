// Stand-in for SwiftSDK, the iOS ad, billing and analytics SDK: no ad is shown and no charge is paid.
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
		Engine.UnitySendMessage("AdVedioCallBack", "handleResult", watched ? "1" : "0");
	}

	public static void doCharge(string productId)
	{
		bool paid = NextChargePaid;
		NextChargePaid = false;
		Engine.UnitySendMessage("PayCallback", "handleResult", (paid ? "1_" : "0_") + productId);
	}
}
