/*
 * Fills the finish leaderboard rows. SetBoardCount shows one row per active player and sizes the
 * board; then finished players are written in and the rows with no player get "?". Fixed-lap
 * results fill from the top, battle royale results from the bottom.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
	[Serializable]
	public class LeaderboardPanel
	{
		public RectTransform leaderBoard;
		public VerticalLayoutGroup leaderBoardLayout;
		public List<LeaderboardItem> leaderBoardItems = new List<LeaderboardItem>();

		
		#region Leaderboards

		public void FixedRaceFinish()
		{
			SetBoardCount();
			
			var finishedPlayers = GameManager.Instance.GetFinishedPlayers();
			// With 5 rows and 2 finished, rows 0 and 1 get names with ranks 1 and 2, and rows 2 to
			// 4 get "?" with ranks 3 to 5.
			for (int i = 0; i < finishedPlayers.Count; i++)
			{
				var rank = i + 1;
				leaderBoardItems[i].SetItem(rank, finishedPlayers[i].GetPlayerName(), !finishedPlayers[i].isAIPlayer);
			}

			var remainingPlayerCount = GetActiveLeaderBoardsCount() - finishedPlayers.Count;
			for (int i = finishedPlayers.Count; i < finishedPlayers.Count + remainingPlayerCount; i++)
			{
				var rank = i + 1;
				leaderBoardItems[i].SetItem(rank, "?", false);
			}
		}
		
		public void BattleRoyaleFinished()
		{
			SetBoardCount();
			
			var finishedPlayers = GameManager.Instance.GetFinishedPlayers();
			var leaderBoardIndex = GetActiveLeaderBoardsCount() - 1;
			// The first finished player takes the last row: with 5 rows and 2 finished,
			// finished[0] is rank 5 and finished[1] rank 4, and rows 0 to 2 get "?" with ranks 1
			// to 3.
			for (int i = 0; i < finishedPlayers.Count; i++)
			{
				var rowIndex = leaderBoardIndex - i;
				var rank = rowIndex + 1;
				leaderBoardItems[rowIndex].SetItem(rank, finishedPlayers[i].GetPlayerName(), !finishedPlayers[i].isAIPlayer);
			}

			var remainingPlayerCount = GetActiveLeaderBoardsCount() - finishedPlayers.Count;
			for (int i = 0; i < remainingPlayerCount; i++)
			{
				var rank = i + 1;
				leaderBoardItems[i].SetItem(rank, "?", false);
			}
		}

		private void SetBoardCount()
		{
			// Height is 45 plus top padding, spacing between active rows and each active row's
			// height: 3 rows of 50 with spacing 10 and padding 5 give 45+5+20+150 = 220.
			float boardHeight = 45f;
			boardHeight += leaderBoardLayout.padding.top;
			var playerCount = GameManager.Instance.GetActivePlayerCount();
			boardHeight += (playerCount - 1) * leaderBoardLayout.spacing;
			
			for (int i = 0; i < leaderBoardItems.Count; i++)
			{
				leaderBoardItems[i].gameObject.SetActive(i < playerCount);
				if(i < playerCount)
					boardHeight += leaderBoardItems[i].GetComponent<RectTransform>().sizeDelta.y;
			}

			leaderBoard.sizeDelta = new Vector2(leaderBoard.sizeDelta.x, boardHeight);
		}

		private int GetActiveLeaderBoardsCount()
		{
			return leaderBoardItems.FindAll(l => l.gameObject.activeInHierarchy).Count;
		}

		#endregion
	}
}
