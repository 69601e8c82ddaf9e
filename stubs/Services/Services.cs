// Stand-ins for the outside services: the sound player (no sound device), the rating prompt (no
// network), analytics, ads and the store. Each records what it was asked and grants nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

// Sound: records each sound played; IsPlaying answers from that record.
public class AudioController
{
	public static readonly AudioController Instance = new AudioController();
	public static readonly List<string> Played = new List<string>();
	public float Volume = 1;

	public static void Play(string name) { Played.Add(name); }
	public static bool IsPlaying(string name) { return Played.Contains(name); }
}

// Rating prompt: no network here, so it never prompts and never raises its event.
public class UniRate
{
	public static readonly UniRate Instance = new UniRate();
#pragma warning disable CS0067
	public event Action OnUserAttemptToRate;
#pragma warning restore CS0067

	public void PromptIfNetworkAvailable() { }
}

// Analytics: records each event, sends nothing.
public class GoogleAnalyticsV3 : MonoBehaviour
{
	public static readonly List<string> Logged = new List<string>();

	public void LogEvent(string category, string action, string label, long value)
	{
		Logged.Add(category + "/" + action + "/" + label + "/" + value);
	}
}

// Ads: records each call, shows no ad, grants no reward.
public static class AdsController
{
	public static readonly List<string> Calls = new List<string>();

	public static void ShowAds(int index) { Calls.Add("ShowAds " + index); }
	public static void RequestInterstitial() { Calls.Add("RequestInterstitial"); }
	public static void ShowBanner() { Calls.Add("ShowBanner"); }
	public static void ShowFull() { Calls.Add("ShowFull"); }
	public static void HideBanner() { Calls.Add("HideBanner"); }
}

// Store: records the product asked for and answers unpaid: nothing is granted.
public static class InAppController
{
	public static readonly List<string> Requested = new List<string>();

	public static void PurchaseProduct(string productId) { Requested.Add(productId); }
}
