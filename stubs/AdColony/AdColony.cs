// Stand-in for the AdColony video-ad service: configured zones are available at once, and a shown
// video plays for one second of real time before OnVideoFinished(true) is called.
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
	public delegate void AvailabilityChangeDelegate(bool available, string zoneId);
	public delegate void VideoFinishedDelegate(bool adWasShown);

	public static event AvailabilityChangeDelegate OnAdAvailabilityChange;
	public static VideoFinishedDelegate OnVideoFinished;

	private static List<string> _Zones = new List<string>();

	public static void Configure(string appVersion, string appId, string[] zoneIds)
	{
		foreach(string zone in zoneIds)
		{
			if(!_Zones.Contains(zone))
				_Zones.Add(zone);
			if(OnAdAvailabilityChange != null)
				OnAdAvailabilityChange(true, zone);
		}
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return _Zones.Contains(zoneId);
	}

	public static void ShowVideoAd(string zoneId)
	{
		Debug.Log("AdColony: playing a video in " + zoneId);
		new GameObject("AdColony video").AddComponent<AdColonyVideo>();
	}
}

// The playing video; it reports the end on a later frame.
public class AdColonyVideo : MonoBehaviour
{
	private float _Left = 1.0f;

	void Update()
	{
		_Left -= Time.unscaledDeltaTime;
		if(_Left > 0)
			return;
		Destroy(gameObject);
		if(AdColony.OnVideoFinished != null)
			AdColony.OnVideoFinished(true);
	}
}
