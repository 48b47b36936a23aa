// Stand-ins for the ad, analytics, remote-config and billing services: no network, no store.
// AdManager has a rewarded ad only when the host or a test sets rewardedReady; nothing is bought.
using System;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;
    public bool rewardedReady;

    void Awake()
    {
        instance = this;
    }

    public bool isRewardedReady()
    {
        return rewardedReady;
    }

    public void showRewarded(Action onRewarded)
    {
        if (rewardedReady)
            onRewarded();
    }
}

public class AnalyticsManager
{
    public static readonly AnalyticsManager instance = new AnalyticsManager();

    public void BonusRewardedButtonClicked() { Debug.Log("Analytics: BonusRewardedButtonClicked"); }
    public void BonusRewardedButtonCompleted() { Debug.Log("Analytics: BonusRewardedButtonCompleted"); }
    public void RewardedButtonShown() { Debug.Log("Analytics: RewardedButtonShown"); }
}

/// <summary>Remote-config values at their defaults.</summary>
public static class FirebaseController
{
    public static bool SeasonRewardedStatus = true;
    public static bool NewTheme = true;
    public static int BattleRoyalePlayerCount = 10;
}

public class StoreManager
{
    public static readonly StoreManager Instance = new StoreManager();

    /// <summary>There is no store to reach here, so nothing is offered or bought.</summary>
    public void InitializeStore() { }
}
