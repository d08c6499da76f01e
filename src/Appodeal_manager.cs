/*
 * Wraps the Appodeal SDK for interstitial and rewarded video ads, and turns its callbacks into
 * Messenger broadcasts. Awake initializes the SDK with the consent value that PanelGDPR stores in
 * PlayerPrefs. It then registers this object as the listener for both ad types. Interstitials are
 * throttled: only every third call of tryShowInterstitialOrSkippableVideo attempts a show, at most
 * 20 attempts are counted, and each show blocks further attempts for 25 seconds. The finished
 * callback stores the reward, and Update later broadcasts it as "RVF"; the close is broadcast half
 * a second after its own callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class Appodeal_manager : Singleton<Appodeal_manager>, IInterstitialAdListener, IRewardedVideoAdListener {
    private bool isIntCached;

    /// <summary>
    /// Counts interstitial attempts made by tryShowInterstitialOrSkippableVideo. Once it reaches
    /// 20, both check methods return false for the rest of this object's life.
    /// </summary>
    private int m_count_show_video = 0;

    /// <summary>
    /// Calls left before the next interstitial attempt. Both check methods decrement it. After an
    /// attempt it is reset to 3, or to 0 when no ad was loaded.
    /// </summary>
    private int m_time_show_video = 3;

    /// <summary>
    /// BanVideo sets this for 25 seconds after a show. While it is set, both check methods return
    /// before touching the countdown.
    /// </summary>
    private bool m_is_ban_video = false;

    /// <summary>
    /// Set when a rewarded video is finished. Update then waits m_left_cooldown_rvf before
    /// broadcasting the stored reward.
    /// </summary>
    private bool m_is_rvf = false;

    /// <summary>
    /// Armed to 0.5 by the shown callback. Update counts it down only while m_is_rvf is set.
    /// </summary>
    private float m_left_cooldown_rvf = 0;

    private int m_amount_rv;

    private string m_name_rv;

    // Use this for initialization
    void Awake () {
        Appodeal.disableNetwork("inmobi");
        Appodeal.disableNetwork("mobvista");
        string appKey = "YOUR_APPODEAL_APP_KEY";
        Appodeal.disableLocationPermissionCheck();
        Appodeal.setTesting (false);
        Appodeal.setSmartBanners(false);
        Appodeal.setBannerAnimation(false);
        Appodeal.setBannerBackground (false);
        int consent = PlayerPrefs.GetInt("result_gdpr_sdk", 0);
        // The two ad types are passed as one bitmask. Consent is true only when the stored value
        // is exactly 1, and a missing key reads as 0, so no stored choice means no consent.
        Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO, consent == 1);
        Appodeal.setInterstitialCallbacks(this);
        Appodeal.setRewardedVideoCallbacks(this);
    }

    void Start() {
        // Seeds UnityEngine.Random, which the bullet scripts use for forces and sounds. The cast
        // keeps only the low 32 bits of the tick count.
        UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);
    }

    //==============================================================================
    // PUBLIC INTERFACE
    //==============================================================================

    public bool CheckIsLoadedInterstitial() {
        return Appodeal.isLoaded(Appodeal.INTERSTITIAL);
    }

    public bool CheckIsLoadedRewardedVideo() {
        return Appodeal.isLoaded(Appodeal.REWARDED_VIDEO);
    }

    /// <summary>
    /// This also decrements the countdown, so calling it before tryShowInterstitialOrSkippableVideo
    /// advances the schedule by one. It caps at 20 and never resets the countdown.
    /// </summary>
    public bool CheckInterstitialOrSkippableVideo() {
        if (m_is_ban_video) {
            return false;
        }
        if (m_count_show_video >= 20) {
            return false;
        }
        m_time_show_video--;
        if (m_time_show_video > 0) {
            return false;
        }
        if (Appodeal.isLoaded(Appodeal.INTERSTITIAL)) {
            return true;
        }
        return false;
    }

    public bool showInterstitial() {
        string place_ads = "interstitial_button_click";
        return Appodeal.show(Appodeal.INTERSTITIAL, place_ads);
    }

    public bool showRewardedVideo() {
        return Appodeal.show(Appodeal.REWARDED_VIDEO);
    }

    public bool tryShowInterstitialOrSkippableVideo() {
        Debug.Log ("tryShowInterstitialOrSkippableVideo");
        if (m_is_ban_video) {
            return false;
        }
        if (m_count_show_video >= 20) {
            return false;
        }
        // Example starting from 3: calls one and two return false. Call three reaches 0, counts an
        // attempt, resets the countdown to 3 and shows the ad if one is loaded.
        m_time_show_video--;
        if (m_time_show_video > 0) {
            return false;
        }
        m_count_show_video++;
        m_time_show_video = 3;
        if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
        {
            // The ban starts before show is called, so it applies even if the SDK then fails to
            // display the ad.
            StartCoroutine("BanVideo");
            return Appodeal.show (Appodeal.INTERSTITIAL);
        }
        if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
        {
            StartCoroutine("BanVideo");
            return Appodeal.show (Appodeal.INTERSTITIAL);
        }
        // The attempt still counts toward the 20. With the countdown at 0, the next call
        // decrements it to -1 and tries again at once.
        m_time_show_video = 0;
        return false;
    }

    IEnumerator BanVideo() {
        m_is_ban_video = true;
        yield return new WaitForSeconds(25.0f);
        m_is_ban_video = false;
    }

    /// <summary>
    /// Sends RVF once the 0.5 s armed by onRewardedVideoShown has run out after a finished
    /// callback. It carries the amount and name that callback stored.
    /// </summary>
    void Update() {
        if (m_is_rvf) {
            // The test is strictly below zero, so from 0.5 this takes a little over half a second
            // of frame time. If finished arrives without a fresh shown callback, the leftover
            // value (0 at start, negative after a previous reward) sends the broadcast within a
            // frame or two.
            if (m_left_cooldown_rvf < 0) {
                m_is_rvf = false;
                Messenger<int, string>.Broadcast("RVF", m_amount_rv, m_name_rv);
            } else {
                m_left_cooldown_rvf -= Time.deltaTime;
            }
        }
    }

    //==============================================================================
    // INTERSTITIAL CALLBACK HANDLERS
    //==============================================================================

    public void onInterstitialClicked() {
        Debug.Log("Interstitial clicked");
    }

    public void onInterstitialClosed() {
        Debug.Log("Interstitial closed");
        Messenger.Broadcast("InterstitialClosed");
    }

    public void onInterstitialFailedToLoad() {
        Debug.Log("Interstitial failed");
    }

    public void onInterstitialLoaded() {
        isIntCached = true;
        Debug.Log("Interstitial loaded");
    }

    public void onInterstitialShown() {
        isIntCached = false;
        Debug.Log("Interstitial Show");
    }

    public void onInterstitialLoaded (bool isPrecache)
    {
        isIntCached = true;
    }

    public void onInterstitialExpired ()
    {

    }

    //==============================================================================
    // VIDEO CALLBACK HANDLERS
    //==============================================================================

    public void onRewardedVideoLoaded() {
        Debug.Log("Rewarded Video loaded");
    }

    public void onRewardedVideoFailedToLoad() {
        Debug.Log("Rewarded Video failed to load");
    }

    public void onRewardedVideoShown() {
        Debug.Log("Rewarded Video Show");
        m_left_cooldown_rvf = 0.5f;
    }

    public void onRewardedVideoFinished(int amount, string name) {
        Debug.Log("!!!!!!!!!!!!!!!!Rewarded Video Reward: " + amount + " " + name);
        m_amount_rv = amount;
        m_name_rv = name;
        // Only the latest amount and name are kept. A second finished callback before Update
        // broadcasts overwrites the first, and only one RVF is sent.
        m_is_rvf = true;
    }
    
    public void onRewardedVideoClosed() {
        Debug.Log("Rewarded Video closed");
        StartCoroutine (CoroutineReawardedVideoClosedMessage ());
    }

    IEnumerator CoroutineReawardedVideoClosedMessage() {
        yield return new WaitForSeconds (0.5f);
        Messenger.Broadcast("RewardedVideoClosed");
    }

    //==============================================================================
    // REWARDED VIDEO DEPRECATED CALLBACK HANDLERS
    //==============================================================================

    public void onRewardedVideoLoaded(bool precache){
    }

    public void onRewardedVideoFinished(double amount, string name)
    {
        // The cast truncates toward zero, so 2.9 becomes 2.
        m_amount_rv = (int)amount;
        m_name_rv = name;
        m_is_rvf = true;
    }


    public void onRewardedVideoClosed(bool finished)
    {
        // The finished flag is ignored, and the same delayed close message is sent as by the
        // parameterless handler.
        StartCoroutine (CoroutineReawardedVideoClosedMessage ());
    }

    public void onRewardedVideoExpired()
    {
    }

}
