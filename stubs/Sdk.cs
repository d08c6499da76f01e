// Stand-ins for the SDKs the scripts call: the on-screen input of Standard Assets, Appodeal ads, Play Games and
// Social sign-in, and Unity Analytics. None of these services is rebuilt: each records what it is asked, logs it,
// and answers as a local service would.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityStandardAssets.CrossPlatformInput
{
	/// <summary>The on-screen virtual buttons: a press is seen during the next frame.</summary>
	public static class CrossPlatformInputManager
	{
		static readonly HashSet<string> s_pressed = new HashSet<string>();
		static readonly HashSet<string> s_down = new HashSet<string>();

		public static bool GetButtonDown(string name)
		{
			return s_down.Contains(name);
		}

		public static void SetButtonDown(string name)
		{
			s_pressed.Add(name);
		}

		public static void SetButtonUp(string name)
		{
			s_pressed.Remove(name);
		}

		/// <summary>Presses made before this frame are down during it.</summary>
		internal static void begin_frame()
		{
			s_down.Clear();
			s_down.UnionWith(s_pressed);
			s_pressed.Clear();
		}

		internal static void end_frame()
		{
			s_down.Clear();
		}

		internal static void clear()
		{
			s_pressed.Clear();
			s_down.Clear();
		}
	}
}

namespace AppodealAds.Unity.Common
{
	public interface IInterstitialAdListener
	{
		void onInterstitialLoaded(bool isPrecache);
		void onInterstitialFailedToLoad();
		void onInterstitialShown();
		void onInterstitialClosed();
		void onInterstitialClicked();
		void onInterstitialExpired();
	}

	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoLoaded(bool precache);
		void onRewardedVideoFailedToLoad();
		void onRewardedVideoShown();
		void onRewardedVideoFinished(double amount, string name);
		void onRewardedVideoClosed(bool finished);
		void onRewardedVideoExpired();
	}
}

namespace AppodealAds.Unity.Api
{
	using AppodealAds.Unity.Common;

	/// <summary>Ads are not rebuilt: a loaded ad "shows" at once and calls its listener back.</summary>
	public class Appodeal
	{
		public const int INTERSTITIAL = 3;
		public const int REWARDED_VIDEO = 128;

		/// <summary>Whether ads are filled: a test sets it false to see the game with no ad to show.</summary>
		public static bool fill = true;
		/// <summary>Whether a rewarded video is watched to its end: a test sets it false to close one early.</summary>
		public static bool finish = true;
		public static double rewardAmount = 1;
		public static string rewardName = "reward";

		static int s_types;
		static bool s_consent;
		static IInterstitialAdListener s_interstitial;
		static IRewardedVideoAdListener s_rewarded;

		public static void initialize(string appKey, int adTypes, bool hasConsent)
		{
			s_types |= adTypes;
			s_consent = hasConsent;
			StandIn.Log("ad: initialize " + adTypes + " consent " + hasConsent);
		}

		public static bool isLoaded(int adTypes)
		{
			return fill && (s_types & adTypes) == adTypes;
		}

		public static bool show(int adTypes)
		{
			return show(adTypes, "default");
		}

		public static bool show(int adTypes, string placement)
		{
			if (!isLoaded(adTypes))
				return false;
			string type = adTypes == INTERSTITIAL ? "interstitial" : adTypes == REWARDED_VIDEO ? "rewarded" : adTypes.ToString();
			StandIn.Log("ad: " + type);
			if (adTypes == INTERSTITIAL && s_interstitial != null)
			{
				s_interstitial.onInterstitialShown();
				s_interstitial.onInterstitialClosed();
			}
			else if (adTypes == REWARDED_VIDEO && s_rewarded != null)
			{
				s_rewarded.onRewardedVideoShown();
				if (finish)
					s_rewarded.onRewardedVideoFinished(rewardAmount, rewardName);
				s_rewarded.onRewardedVideoClosed(finish);
			}
			return true;
		}

		public static void disableNetwork(string network) { }
		public static void disableLocationPermissionCheck() { }
		public static void setTesting(bool test) { }
		public static void setSmartBanners(bool value) { }
		public static void setBannerAnimation(bool value) { }
		public static void setBannerBackground(bool value) { }

		public static void setInterstitialCallbacks(IInterstitialAdListener listener)
		{
			s_interstitial = listener;
		}

		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
		{
			s_rewarded = listener;
		}

		internal static void clear()
		{
			fill = true;
			finish = true;
			s_types = 0;
			s_consent = false;
			s_interstitial = null;
			s_rewarded = null;
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}

namespace GooglePlayGames
{
	/// <summary>Play Games is not rebuilt: once activated, the local stand-in player signs in.</summary>
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform s_instance;

		public static PlayGamesPlatform Instance { get { return s_instance ?? (s_instance = new PlayGamesPlatform()); } }

		internal static bool s_active;

		public static PlayGamesPlatform Activate()
		{
			s_active = true;
			return Instance;
		}

		public void SignOut()
		{
			Social.s_signed_in = false;
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	/// <summary>Only here so that the namespace exists, as the scripts use it.</summary>
	internal static class Namespace
	{
	}
}

namespace UnityEngine.Assertions
{
	/// <summary>Only here so that the namespace exists, as the scripts use it.</summary>
	internal static class Namespace
	{
	}
}

namespace UnityEngine
{
	/// <summary>Sign-in, scores and achievements, kept locally: the best score per board and the progress per achievement.</summary>
	public static class Social
	{
		internal static bool s_signed_in;
		internal static readonly Dictionary<string, long> s_scores = new Dictionary<string, long>();
		internal static readonly Dictionary<string, double> s_progress = new Dictionary<string, double>();

		sealed class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				s_signed_in = GooglePlayGames.PlayGamesPlatform.s_active;
				StandIn.Log("social: authenticate " + s_signed_in);
				callback(s_signed_in);
			}
		}

		public static ILocalUser localUser { get; } = new LocalUser();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			s_progress[achievementID] = Math.Max(progress, s_progress.TryGetValue(achievementID, out double old) ? old : 0);
			StandIn.Log("social: progress " + achievementID + " " + progress);
			callback(true);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			s_scores[board] = Math.Max(score, s_scores.TryGetValue(board, out long old) ? old : long.MinValue);
			StandIn.Log("social: score " + board + " " + score);
			callback(true);
		}

		public static void ShowAchievementsUI()
		{
			StandIn.Log("social: achievements " + string.Join(", ", s_progress));
		}

		public static void ShowLeaderboardUI()
		{
			StandIn.Log("social: leaderboard " + string.Join(", ", s_scores));
		}

		internal static void clear()
		{
			s_signed_in = false;
			GooglePlayGames.PlayGamesPlatform.s_active = false;
			s_scores.Clear();
			s_progress.Clear();
		}
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok = 0,
	}

	/// <summary>Analytics is not rebuilt: events are kept and logged.</summary>
	public static class Analytics
	{
		internal static readonly List<string> s_events = new List<string>();

		public static AnalyticsResult CustomEvent(string customEventName)
		{
			s_events.Add(customEventName);
			StandIn.Log("analytics: " + customEventName);
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult FlushEvents()
		{
			return AnalyticsResult.Ok;
		}

		internal static void clear()
		{
			s_events.Clear();
		}
	}
}
