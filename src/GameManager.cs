/*
 * Drives the session flow with two flags, bonusLevelUnlocked and isBonusLevel, and two lists of
 * active and finished players. StartSearching either starts a match or, once a season is
 * completed, runs bonus loading with StartBonusLevel as its callback. The level reports each
 * player through PlayerFinished: AI reports are only recorded, while the human's report ranks
 * them, passes the rank to SeasonManager and fills the finish screen. The finish choice returns
 * through SetUserActionOnFinish, and the bonus ends through RestartBonusLevel or ExitOnBonus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameUI;
using UnityEngine;

public enum UserActionOnFinish
{
    Exit,
    TryAgain,
    CompleteSeason,
    NextLevel
}

/// <summary>
/// Runs the game between the screens: the menu, the race and its finish, the season's end and the
/// bonus level. The level reports each player out of the race through PlayerFinished.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum GameMode { fixedLap, battleRoyale }

    public static GameManager Instance;
    /// <summary>
    /// Raised on every GoldCount set, carrying the new total.
    /// </summary>
    public static event Action<int> GoldCountChanged;

    public GameMode gameMode;
    public GameMode defaultGameMode;
    public int activePlayerCount = 5;
    public Light lightSource;
    public bool showMapPopup = true;
    public List<Controller> players = new List<Controller>();
    public int bonusLevelGold = 100;

    private List<Controller> activePlayers = new List<Controller>();
    private List<Controller> finishedPlayers = new List<Controller>();
    private bool bonusLevelUnlocked;
    private bool isBonusLevel;

    public int GoldCount
    {
        // Kept in PlayerPrefs, and reads 0 until it is first set.
        get { return PlayerPrefs.GetInt("GoldCount"); }
        set
        {
            PlayerPrefs.SetInt("GoldCount", value);
            GoldCountChanged?.Invoke(value);
        }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        UiManagerNew.Instance.mainMenuUi.Show(true);
    }

    public string GetPlayerName()
    {
        return PlayerPrefs.GetString("PlayerName", "Player");
    }

    public void SavePlayerName(string playerName)
    {
        PlayerPrefs.SetString("PlayerName", playerName);
    }

    public int GetActivePlayerCount()
    {
        return activePlayers.Count;
    }

    public List<Controller> GetFinishedPlayers()
    {
        return finishedPlayers;
    }

    public bool ShouldGoBonusMode()
    {
        return bonusLevelUnlocked;
    }

    public void StartSearching()
    {
        UiManagerNew.Instance.mainMenuUi.Show(false);
        if (ShouldGoBonusMode())
        {
            UiManagerNew.Instance.bonusLoadingUi.StartLoading(StartBonusLevel);
            return;
        }
        // This is the only place the class sets gameMode, and StartMatch keeps whatever mode is
        // current.
        gameMode = defaultGameMode;
        StartMatch();
    }

    /// <summary>
    /// A player is out of the race: finished in fixed lap, eliminated in battle royale.
    /// </summary>
    public void PlayerFinished(Controller player)
    {
        finishedPlayers.Add(player);
        if (player.isAIPlayer)
            return;
        if (isBonusLevel)
        {
            UiManagerNew.Instance.bonusFinishUi.SetupPanel(bonusLevelGold);
            return;
        }

        // Fixed lap ranks by finish order, so Bolt then You gives 2. Battle royale ranks by
        // elimination, so with 5 active players, Zoom then You gives 5 - 2 + 1 = 4, and the last
        // one out gets 1.
        var rank = gameMode == GameMode.fixedLap ? finishedPlayers.Count : activePlayers.Count - finishedPlayers.Count + 1;
        SeasonManager.Instance.RaceFinished(rank);
        // Shown before it is filled: the leaderboard counts only rows active in the hierarchy.
        UiManagerNew.Instance.finishUi.Show(true);
        UiManagerNew.Instance.finishUi.UpdateFinishUi(gameMode, rank);
    }

    public void SetUserActionOnFinish(UserActionOnFinish action)
    {
        UiManagerNew.Instance.finishUi.Show(false);
        switch (action)
        {
            case UserActionOnFinish.TryAgain:
            case UserActionOnFinish.NextLevel:
                StartMatch();
                break;

            case UserActionOnFinish.CompleteSeason:
                SeasonManager.Instance.CompleteSeason();
                // This makes the next StartSearching take the bonus path.
                bonusLevelUnlocked = true;
                UiManagerNew.Instance.mainMenuUi.Show(true);
                break;

            case UserActionOnFinish.Exit:
                UiManagerNew.Instance.mainMenuUi.Show(true);
                break;
        }
    }

    public void RestartBonusLevel()
    {
        UiManagerNew.Instance.bonusFinishUi.gameObject.SetActive(false);
        StartBonusLevel();
    }

    public void ExitOnBonus()
    {
        UiManagerNew.Instance.bonusFinishUi.gameObject.SetActive(false);
        isBonusLevel = false;
        bonusLevelUnlocked = false;
        // Pays bonusLevelGold (100 unless changed) and raises GoldCountChanged.
        GoldCount += bonusLevelGold;
        UiManagerNew.Instance.mainMenuUi.Show(true);
    }

    private void StartBonusLevel()
    {
        UiManagerNew.Instance.bonusLoadingUi.gameObject.SetActive(false);
        isBonusLevel = true;
        StartMatch();
    }

    private void StartMatch()
    {
        // Clearing the list restarts the ranks for the new match.
        finishedPlayers.Clear();
        // Take stops at players.Count, so a count above five still gives five players, and a
        // smaller count drops bots from the list's end.
        activePlayers = players.Take(activePlayerCount).ToList();
        for (int i = 0; i < players.Count; i++)
            players[i].gameObject.SetActive(i < activePlayerCount);
    }
}
