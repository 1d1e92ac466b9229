// Stand-in for the Unity engine's Android bridge (AndroidJavaClass, AndroidJavaObject) and the Java classes src names behind it.
using System;

namespace UnityEngine
{
	// A Java object or class. Calls go to the stand-in device (AndroidJavaDevice); no call throws, and
	// what the device does not know answers null / 0.
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;

		internal AndroidJavaObject(string javaClassName)
		{
			className = javaClassName;
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return As<T>(AndroidJavaDevice.Call(this, methodName, args));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			AndroidJavaDevice.Call(this, methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return As<T>(AndroidJavaDevice.Call(this, methodName, args));
		}

		public T GetStatic<T>(string fieldName)
		{
			return As<T>(AndroidJavaDevice.GetStatic(className, fieldName));
		}

		public void Dispose()
		{
		}

		static T As<T>(object value)
		{
			return value is T t ? t : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		// Set only by a test: the next video answers watched, the next charge answers paid. Each resets
		// after one answer.
		public static bool NextVideoWatched;
		public static bool NextChargePaid;

		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	// The Java side: the activity, the ads class com.sdkUnity.UnityApiAddition, the billing class
	// pay.unity.UnityPayAddition, the advertising id and Settings.Secure. Ads and billing answer as the device
	// does, with a "handleResult" message to the object named by setHandleName, on the frame after the call:
	// a video "1" (watched) or "0" (not), a full-screen ad "0" (no ad), a charge "1_id" (paid) or "0_id" (not).
	// The device and advertising ids are SystemInfo.deviceUniqueIdentifier.
	internal static class AndroidJavaDevice
	{
		static string ad_handle_name;
		static string pay_handle_name;
		static AndroidJavaObject activity;

		internal static object GetStatic(string className, string fieldName)
		{
			switch (className + "." + fieldName)
			{
				case "com.unity3d.player.UnityPlayer.currentActivity":
					if (activity == null)
					{
						activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
					}
					return activity;
				case "android.provider.Settings$Secure.ANDROID_ID":
					return "android_id";
			}
			return null;
		}

		internal static object Call(AndroidJavaObject self, string methodName, object[] args)
		{
			switch (self.className + "." + methodName)
			{
				case "com.sdkUnity.UnityApiAddition.setHandleName":
					ad_handle_name = Arg(args, 1) as string;
					break;
				case "com.sdkUnity.UnityApiAddition.showVideo":
					bool watched = AndroidJavaClass.NextVideoWatched;
					AndroidJavaClass.NextVideoWatched = false;
					Answer(ad_handle_name, watched ? "1" : "0");
					break;
				case "com.sdkUnity.UnityApiAddition.showFullAd":
					Answer(ad_handle_name, "0");
					break;
				case "pay.unity.UnityPayAddition.setHandleName":
					pay_handle_name = Arg(args, 0) as string;
					break;
				case "pay.unity.UnityPayAddition.doCharge":
					bool paid = AndroidJavaClass.NextChargePaid;
					AndroidJavaClass.NextChargePaid = false;
					Answer(pay_handle_name, (paid ? "1_" : "0_") + Arg(args, 0));
					break;
				case "com.unity3d.player.UnityPlayerActivity.getContentResolver":
					return new AndroidJavaObject("android.content.ContentResolver");
				case "android.provider.Settings$Secure.getString":
					return "android_id".Equals(Arg(args, 1)) ? SystemInfo.deviceUniqueIdentifier : null;
				case "com.google.android.gms.ads.identifier.AdvertisingIdClient.getAdvertisingIdInfo":
					return new AndroidJavaObject("com.google.android.gms.ads.identifier.AdvertisingIdClient$Info");
				case "com.google.android.gms.ads.identifier.AdvertisingIdClient$Info.getId":
					return SystemInfo.deviceUniqueIdentifier;
			}
			return null;
		}

		static object Arg(object[] args, int index)
		{
			return args != null && index < args.Length ? args[index] : null;
		}

		// Sent as the device does, through UnitySendMessage; nothing goes out without a handle name.
		static void Answer(string name, string payload)
		{
			if (name == null)
			{
				return;
			}
			Engine.UnitySendMessage(name, "handleResult", payload);
		}
	}
}
