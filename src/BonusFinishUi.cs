/*
 * Shows the bonus-level result panel with its gold count and lets the player exit or watch a
 * rewarded ad to replay the bonus level.
 */
using GameUI;
using TMPro;
using UnityEngine;

public class BonusFinishUi : MonoBehaviour
{
    public TextMeshProUGUI goldCount;
    public GameObject raceAgainButton;

    public void SetupPanel(int goldCount)
    {
        this.goldCount.text = goldCount.ToString();
        gameObject.SetActive(true);

        // Checked only once per setup, so the button stays hidden even if an ad becomes ready
        // later.
        raceAgainButton.SetActive(AdManager.instance.isRewardedReady());
    }

    public void RaceAgainButtonClicked()
    {
        AnalyticsManager.instance.BonusRewardedButtonClicked();
        AdManager.instance.showRewarded(() =>
        {
            GameManager.Instance.RestartBonusLevel();
            AnalyticsManager.instance.BonusRewardedButtonCompleted();
        });
    }

    public void ExitButtonClicked()
    {
        GameManager.Instance.ExitOnBonus();
    }
}
