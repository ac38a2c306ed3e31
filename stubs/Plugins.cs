// Stand-ins for the Android plugins: analytics (FlurryAndroid), mail, progress and review prompt
// (EtceteraAndroid), billing (IAP, GoogleIABManager), the ad banner (AdMobAndroid) and the Game
// Center types. Each prints what it is asked. Billing answers unpaid unless a test's own call sets
// paysPurchases.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour { }
}

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool initializeInAppPurchaseFlow, bool enableTestAds, bool enableCrashReporting)
	{
		Console.WriteLine("Flurry: start session");
	}

	public static void logEvent(string eventName, bool isTimed) { Console.WriteLine("Flurry: event " + eventName); }

	public static void onEndSession() { Console.WriteLine("Flurry: end session"); }
}

public static class EtceteraAndroid
{
	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		Console.WriteLine("Etcetera: mail to " + toAddress + ": " + subject + " / " + text);
	}

	public static void showProgressDialog(string title, string message) { Console.WriteLine("Etcetera: progress " + title); }

	public static void hideProgressDialog() { Console.WriteLine("Etcetera: progress hidden"); }

	public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
	{
		Console.WriteLine("Etcetera: review prompt " + title + " / " + message);
	}
}

public static class EtceteraAndroidManager
{
	public static event Action askForReviewWillOpenMarketEvent;
	public static event Action askForReviewDontAskAgainEvent;
}

public class IAPProduct
{
	public string productId;
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;

	internal static void Supported()
	{
		if (billingSupportedEvent != null) billingSupportedEvent();
	}
}

/// <summary>
/// The store: it knows the products it is asked about, and a purchase is paid only when a test has
/// set paysPurchases; otherwise it answers unpaid. With answers off it stays silent.
/// </summary>
public static class IAP
{
	public static bool answers = true;
	public static bool paysPurchases;
	static List<string> known = new List<string>();

	public static void init(string androidPublicKey)
	{
		Console.WriteLine("IAP: init");
		if (answers) GoogleIABManager.Supported();
	}

	public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
	{
		Console.WriteLine("IAP: product data for " + androidSkus.Length + " products");
		if (!answers) return;
		known.AddRange(androidSkus);
		completionHandler(known.ConvertAll(id => new IAPProduct { productId = id }));
	}

	public static void purchaseConsumableProduct(string productId, Action<bool> completionHandler)
	{
		Console.WriteLine("IAP: purchase " + productId + (paysPurchases ? ": paid" : ": unpaid"));
		if (answers) completionHandler(paysPurchases && known.Contains(productId));
	}
}

/// <summary>The ad banner: shown or hidden.</summary>
public static class AdMobAndroid
{
	public static void createBanner(string publisherId) { Console.WriteLine("AdMob: banner shown"); }

	public static void destroyBanner() { Console.WriteLine("AdMob: banner hidden"); }
}

public class GameCenterPlayer { }

public class GameCenterLeaderboard { }

public class GameCenterAchievementMetadata { }
