/*
 * Holds static switches and settings for purchases, offers, ratings, sharing, analytics and ads;
 * pluginsEnabled is a master switch that RateMeManager checks together with rateMeEnabled before
 * hooking review events or prompting. The three product arrays are parallel with 16 entries each:
 * indexes 0 to 7 are coin packs and 8 to 15 crystal packs, so index i gives the store ID, its
 * dollar price and its value. For example, index 3 sells 60000 coins for 4.99 and index 11 sells
 * 45 crystals for 4.99. Reordering or resizing one array without the others misaligns them.
 */
using UnityEngine;

public static class PluginsInfo
{
	//Plugins
	public static bool pluginsEnabled = true;
	
	//Google In App Purchase
	public static bool googleiapEnabled = true;
	public static string GoogleIABkey = "YOUR_GOOGLE_IAB_PUBLIC_KEY";
	public static string googleiapProductID = "android.test.purchased";
	
	//Apple In App Purchase
	public static bool appstoreEnabled = true;
	
	//In App Products
	public static string[] productIDs = new string[]
	                    {
		/* COINS */
							"com.garvonex.fantasticteam.coins0",
							"com.garvonex.fantasticteam.coins1",
							"com.garvonex.fantasticteam.coins2",
							"com.garvonex.fantasticteam.coins3",
							"com.garvonex.fantasticteam.coins4",
							"com.garvonex.fantasticteam.coins5",
							"com.garvonex.fantasticteam.coins6",
							"com.garvonex.fantasticteam.coins7",
		/* CRYSTALS */
							"com.garvonex.fantasticteam.crystals0",
							"com.garvonex.fantasticteam.crystals1",
							"com.garvonex.fantasticteam.crystals2",
							"com.garvonex.fantasticteam.crystals3",
							"com.garvonex.fantasticteam.crystals4",
							"com.garvonex.fantasticteam.crystals5",
							"com.garvonex.fantasticteam.crystals6",
							"com.garvonex.fantasticteam.crystals7",
	                    };

    //In App Products Prices - $ value, in the same order as the product ids
    public static float[] productPrices = new float[]
                        {
                            0.99f, 1.99f, 2.99f, 4.99f, 9.99f, 10.99f, 19.99f, 49.99f, // COINS
                            0.99f, 1.99f, 2.99f, 4.99f, 9.99f, 10.99f, 19.99f, 49.99f // CRYSTALS
                        };

    //In App Products Values
    public static int[] productValues = new int[]
                        {   
                            7500,   18000,   30000,   60000,     100000,   130000,    300000,    1000000,  // COINS
                            5,      12,      20,      45,         85,       120,       300,       1000, // CRYSTALS
                        };

   	//Sponsorpay
	public static bool sponsorpayEnabled = true;
	public static string sponsorPayAppID = "YOUR_SPONSORPAY_APP_ID";
	public static string sponsorPaySecurityToken = "YOUR_SPONSORPAY_SECURITY_TOKEN";
	public static string sponsorPayCurrency = "Crystals";

	//Tapjoy Related
	public static bool tapjoyEnabled = true;
	public static string tapjoyAppID = "YOUR_TAPJOY_APP_ID";
	public static string tapjoySecretKey = "YOUR_TAPJOY_SECRET_KEY";
	
	//Ratings and Gamecenter
	public static bool rateMeEnabled = true;
	public static string iAppID = "YOUR_ITUNES_APP_ID"; //iTunes app id
	public static float rateMeFirstRun = 1500;
	/// <summary>
	/// RateMeManager.AskForReview passes this and rateMeMessage to EtceteraAndroid.askForReviewNow,
	/// and only does so when no rating is stored and both switches are true.
	/// </summary>
	public static string rateMeTitle = "Rate me!";
	public static string rateMeMessage = "Do you want to rate Fantastic Team?";
	
	//Letter
	public static bool letterEnabled = true;
	public static string letterToAddress = "@gmail.com";
	public static string letterSubject = "Check this cool game";
	public static string letterBody = "Try this game \'FANTASTIC RUNNER: RUN FOR TEAM\' http://studio.example/home/mobilnye-igry.html";	
	
	/// <summary>
	/// The only switch here set to false; PlanetSettings.SetAnimalUnlock reports achievements
	/// without reading it.
	/// </summary>
	public static bool gamecenterEnabled = false;
	public static string gamecenterLeaderboard = "casual.runner.leaderboard";
	
	//Flurry
	public static bool flurryEnabled = true;
	public static int[] flurryQuestCount = {1,5,10,20,50};
	
	//Flurry account for android
  	public static string flurryAppKeyAndroid = "YOUR_FLURRY_ANDROID_KEY";
	
	//Flurry account for ios
	public static string flurryAppKeyIOS = "YOUR_FLURRY_IOS_KEY";
	
  	//AdMob
  	public static string adMobPublisherId = "YOUR_ADMOB_PUBLISHER_ID";
  
}
