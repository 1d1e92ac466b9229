// Stand-in for the Unity engine: Social (no signed-in user), Analytics (recorded), Networking.NetworkManager and WWW.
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
	/// <summary>The local player; not signed in unless the host calls SetAuthenticated(true).</summary>
	public class LocalUser : ILocalUser
	{
		bool isAuthenticated;

		public bool authenticated
		{
			get { return isAuthenticated; }
		}

		public void SetAuthenticated(bool value)
		{
			isAuthenticated = value;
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

	/// <summary>One recorded call: a custom event with its parameters, or a transaction (name "Transaction").</summary>
	public class AnalyticsRecord
	{
		public string eventName;
		public Dictionary<string, object> parameters;
	}

	/// <summary>Nothing is sent; each call is added to Recorded.</summary>
	public static class Analytics
	{
		public static readonly List<AnalyticsRecord> Recorded = new List<AnalyticsRecord>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Dictionary<string, object> copy = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
			Recorded.Add(new AnalyticsRecord { eventName = customEventName, parameters = copy });
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data["productId"] = productId;
			data["amount"] = amount;
			data["currency"] = currency;
			data["receiptPurchaseData"] = receiptPurchaseData;
			data["signature"] = signature;
			Recorded.Add(new AnalyticsRecord { eventName = "Transaction", parameters = data });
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
