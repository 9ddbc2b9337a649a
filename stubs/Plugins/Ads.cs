// Stand-in for the ad and billing service. It shows no ads and sells nothing: a rewarded video
// reports failed, a purchase reports unpaid. Only a test's own call (AnswerPaid, internal to the
// tests) makes purchases answer paid and videos complete; no setting or command can.
using System;
using UnityEngine;

public enum RewardType { doubleReward, gunstore, cash }

public enum RewardVideoResults { completed, failed, incomplete }

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;
    internal static bool AnswerPaid;

    public event Action<bool, string> OnItemPurchased;
    public event Action<RewardVideoResults, RewardType, int> OnRewardedVideoCallBack;

    void Awake()
    {
        if (Instance && Instance != this) { Destroy(gameObject); return; }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowBanner() { print("ads: banner shown"); }
    public void HideBanner() { print("ads: banner hidden"); }
    public void OnSettingsScreen() { print("ads: settings screen"); }
    public void OnExitScreen() { print("ads: exit screen"); }
    public void OnLoading() { print("ads: loading"); }
    public void OnGameComplete() { print("ads: game complete"); }
    public void ShowRemoveAdsPopUp() { print("ads: remove-ads offer"); }
    public void OnGameFail() { print("ads: game fail"); }
    public void OnGamePause() { print("ads: game pause"); }
    public void OnReplayButton() { print("ads: replay"); }
    public void OnHomeButton() { print("ads: home"); }
    public void SetEvent(string name) { print("ads: event " + name); }

    public void ShowUnityAds_RewardedVideo(RewardType type, int value)
    {
        print(AnswerPaid ? "ads: rewarded video watched" : "ads: no rewarded video to show");
        OnRewardedVideoCallBack?.Invoke(AnswerPaid ? RewardVideoResults.completed : RewardVideoResults.failed, type, value);
    }

    public void PurchaseProduct(string productId)
    {
        print("billing: " + productId + (AnswerPaid ? " paid" : " not paid"));
        OnItemPurchased?.Invoke(AnswerPaid, productId);
    }
}
