// Stand-in for Prime31's plug-ins: P31Prefs works over the engine's PlayerPrefs; the AdMob
// banners, the Etcetera review prompt and Utils.logObject only print the call.
using UnityEngine;

public static class P31Prefs
{
	public static bool hasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static int getInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	public static void setInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static float getFloat(string key)
	{
		return PlayerPrefs.GetFloat(key);
	}

	public static void setFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}

	public static bool getBool(string key)
	{
		return PlayerPrefs.GetInt(key) == 1;
	}

	public static void setBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static void synchronize()
	{
		PlayerPrefs.Save();
	}
}

public enum AdMobAndroidAd
{
	phone320x50,
	smartBanner
}

public enum AdMobAdPlacement
{
	bottomLeft,
	bottomCenter
}

public static class AdMobAndroid
{
	public static void init(string publisherId)
	{
		Debug.Log("AdMob: init " + publisherId);
	}

	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		Debug.Log("AdMob: banner " + type + " at " + placement);
	}

	public static void destroyBanner()
	{
		Debug.Log("AdMob: banner removed");
	}
}

public static class EtceteraAndroid
{
	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
	{
		Debug.Log("Etcetera: review prompt \"" + title + "\" \"" + message + "\"");
	}
}

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(obj);
		}
	}
}
