// Stand-ins for the service plug-ins (ads, video sharing, app store, leaderboards, social posts,
// ratings, analytics): plain, with no service behind them. The store answers unpaid: no purchase
// succeeds and no product list arrives unless a test raises the event itself.
using System;
using System.Collections.Generic;

public static class AdManager
{
	public enum AdSize { SmartBanner }
	public enum AdPosition { Top, Bottom, Center }

	public static void CreateAd( AdSize size, AdPosition vertical, AdPosition horizontal, bool testing ) { }
	public static void ShowAd() { }
	public static void HideAd() { }
}

public static class EveryplayManager
{
	/// <summary>No video service here.</summary>
	public static bool IsEnabled { get { return false; } }
	public static void StartRec() { }
	public static void StopRec() { }
	public static void ShowLastRec() { }
}

public class StoreKitTransaction
{
	public string productIdentifier;
}

public class StoreKitProduct
{
	public string productIdentifier;
	public string price;
	public string currencyCode;
}

public static class StoreManager
{
	public static event Action<StoreKitTransaction> PurchaseSuccess;
	public static event Action<List<StoreKitProduct>> ProductListReceived;

	/// <summary>The last purchase asked for; it never completes here.</summary>
	public static string RequestedPurchase;

	public static void RequestProductList( string[] productIdentifiers ) { }
	public static void PurchaseProduct( string productIdentifier, int quantity ) { RequestedPurchase = productIdentifier; }

	/// <summary>For a test only: raises the store's answer to a completed purchase.</summary>
	public static void RaisePurchaseSuccess( StoreKitTransaction transaction ) { PurchaseSuccess( transaction ); }
}

public static class GameCenterManager
{
	public static bool IsAuthenticated { get { return false; } }
	public static void ReportScore( string leaderboard, int score ) { }
}

public static class KongregateManager
{
	public static bool IsAuthenticated { get { return false; } }
	public static void Submit( string statistic, int value ) { }
}

public static class TwitterManager
{
	public static string LastTweet;
	public static void Tweet( string text, string url ) { LastTweet = text; }
}

public static class FacebookManager
{
	public static string LastPost;
	public static void Post( string text ) { LastPost = text; }
}

public static class RatingManager
{
	public static void DoEvent() { }
}

/// <summary>Analytics: no server here, so nothing is sent.</summary>
public class EventDataController
{
	public static EventDataController eventDataController = new EventDataController();
	public void sendEvents() { }
	public void sendSavedEvents() { }
}
