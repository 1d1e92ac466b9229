// Stand-in for the Unity engine: Social (no signed-in user), Analytics (nothing sent), Networking.NetworkManager and WWW.
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	/// <summary>The local player, never signed in.</summary>
	public class LocalUser : ILocalUser
	{
		public bool authenticated
		{
			get { return false; }
		}
	}
}

namespace UnityEngine
{
	/// <summary>No social platform: the UI calls do nothing.</summary>
	public static class Social
	{
		static readonly LocalUser user = new LocalUser();

		public static ILocalUser localUser
		{
			get { return user; }
		}

		public static void ShowAchievementsUI()
		{
		}

		public static void ShowLeaderboardUI()
		{
		}
	}

	/// <summary>There is no network; src/ only declares a field of this type.</summary>
	public class WWW
	{
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok = 0
	}

	/// <summary>Nothing is sent.</summary>
	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.Networking
{
	/// <summary>A plain component base; it does no networking.</summary>
	public class NetworkManager : MonoBehaviour
	{
	}
}
