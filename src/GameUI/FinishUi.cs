/*
 * Drives the end-of-race panel. It fills the leaderboard for the game mode and hides every action
 * button. It then passes BasicCoroutineHandler a condition on the progress bar's fill animation
 * and a callback that may pick the action button from the season's finish state. Each button only
 * reports a UserActionOnFinish to GameManager.
 */
using GameUI;
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
	public class FinishUi : UiPanelBase
	{
		public ProgressBarScript progressBarScript;
		public LeaderboardPanel leaderBoardPanel;
		public Button returnToMainMenuButton;
		public Button tryAgainWithoutVideoButton, tryAgainVideoButton, seasonCompletedButton, nextMatchButton;
		public RectTransform triangle;
		
		#region Mono Behaviour

		void Start()
		{
			// The exit listener added here is replaced in UpdateProcessButton.
			returnToMainMenuButton.onClick.AddListener(()=> {GameManager.Instance.SetUserActionOnFinish(UserActionOnFinish.Exit); });
			tryAgainWithoutVideoButton.onClick.AddListener(()=> {GameManager.Instance.SetUserActionOnFinish(UserActionOnFinish.TryAgain); });
			tryAgainVideoButton.onClick.AddListener(()=> {GameManager.Instance.SetUserActionOnFinish(UserActionOnFinish.TryAgain); });
			seasonCompletedButton.onClick.AddListener(()=> {GameManager.Instance.SetUserActionOnFinish(UserActionOnFinish.CompleteSeason); });
			nextMatchButton.onClick.AddListener(()=> {GameManager.Instance.SetUserActionOnFinish(UserActionOnFinish.NextLevel); });
			
		}

		#endregion
		
		public void UpdateFinishUi(GameManager.GameMode gameMode, int rank)
		{
			switch (gameMode)
			{
				case GameManager.GameMode.battleRoyale:
					leaderBoardPanel.BattleRoyaleFinished();
					break;
				
				case GameManager.GameMode.fixedLap:
					leaderBoardPanel.FixedRaceFinish();
					break;
			}

			tryAgainWithoutVideoButton.gameObject.SetActive(false);
			tryAgainVideoButton.gameObject.SetActive(false);
			seasonCompletedButton.gameObject.SetActive(false);
			nextMatchButton.gameObject.SetActive(false);
			triangle.gameObject.SetActive(false);

			BasicCoroutineHandler.Instance.WaitUntil(
				() => progressBarScript.FillAnimRunning, 
				() =>
				{
					// Buttons stay hidden only when the race failed, no rewarded ad is ready, the
					// stage is above 0 and the rewarded status is on; every other case calls
					// UpdateProcessButton.
					if (SeasonManager.Instance.GameFinishState != GameFinishState.Failed 
					    || AdManager.instance.isRewardedReady() 
					    || SeasonManager.CurrentStage <= 0 
					    || !FirebaseController.SeasonRewardedStatus)
					{
						UpdateProcessButton();
					}
				});
		}

		private void UpdateProcessButton()
		{
			triangle.gameObject.SetActive(true);

			// Clearing first keeps repeated calls from stacking listeners and drops the one from
			// Start.
			returnToMainMenuButton.onClick.RemoveAllListeners();
			returnToMainMenuButton.onClick.AddListener(() => {GameManager.Instance.SetUserActionOnFinish(UserActionOnFinish.Exit); });
			switch (SeasonManager.Instance.GameFinishState)
			{
				// Stage 0 or rewarded status off shows the plain retry; a stage above 0 shows the
				// video retry and logs it; a negative stage with the status on shows neither.
				case GameFinishState.Failed:
					//ak som pouzil testovacie hodnoty, tak tryAgain tlacidlo ukazem hned
					if(SeasonManager.CurrentStage == 0 || !FirebaseController.SeasonRewardedStatus)
						tryAgainWithoutVideoButton.gameObject.SetActive(true);
					//ak to je live stav, pozriem na AdManager ci moze ukazat video
					else if(SeasonManager.CurrentStage > 0)
					{
						tryAgainVideoButton.gameObject.SetActive(true);
						AnalyticsManager.instance.RewardedButtonShown();
					}

					break;

				case GameFinishState.LevelCompleted:
					nextMatchButton.gameObject.SetActive(true);
					break;

				case GameFinishState.SeasonCompleted:
					seasonCompletedButton.gameObject.SetActive(true);
					// In a completed season the exit button completes the season as well.
					returnToMainMenuButton.onClick.RemoveAllListeners();
					returnToMainMenuButton.onClick.AddListener(()=> {GameManager.Instance.SetUserActionOnFinish(UserActionOnFinish.CompleteSeason); });
					break;
			}

			// Lines the triangle up in x with the bar's current fill point, keeping its own y and
			// z.
			var pos = triangle.position;
			pos.x = progressBarScript.GetCurrentBarPosition().x;
			triangle.position = pos;
		}
	}
}
