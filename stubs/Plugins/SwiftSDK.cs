// Stand-in for SwiftSDK, the iOS ad, billing and analytics SDK: no ad is shown and no charge is paid.
using UnityEngine;

// Results go back as the device's SDK sends them: on a later frame, as a "handleResult" message to the
// callback objects "AdVedioCallBack" ("1" watched, "0" not) and "PayCallback" ("1_id" paid, "0_id" not).
public static class SwiftSDK
{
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

	// Codes above 20 are videos, which answer "0" (not watched); the rest are interstitials, "0" (no ad).
	public static void ShowAd(int type)
	{
		Engine.UnitySendMessage("AdVedioCallBack", "handleResult", "0");
	}

	public static void doCharge(string productId)
	{
		Engine.UnitySendMessage("PayCallback", "handleResult", "0_" + productId);
	}
}
