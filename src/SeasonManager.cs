/*
 * Keeps the season stage in PlayerPrefs so it outlasts a session. RaceFinished advances it only on
 * a first place and records the outcome, and CompleteSeason puts it back to zero.
 */
using UnityEngine;

public enum GameFinishState
{
    Failed,
    LevelCompleted,
    SeasonCompleted
}

/// <summary>
/// The season: a race won advances the stage, and the last stage won completes the season.
/// </summary>
public class SeasonManager : MonoBehaviour
{
    public static SeasonManager Instance;

    public int stageCount = 5;

    public static int CurrentStage
    {
        // With no saved key, GetInt returns 0, so a new player starts at stage 0.
        get { return PlayerPrefs.GetInt("CurrentStage"); }
        set { PlayerPrefs.SetInt("CurrentStage", value); }
    }

    public GameFinishState GameFinishState { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void RaceFinished(int rank)
    {
        if (rank != 1)
        {
            GameFinishState = GameFinishState.Failed;
            return;
        }
        CurrentStage++;
        // With stageCount 5, winning at stage 4 stores 5 and gives SeasonCompleted.
        GameFinishState = CurrentStage >= stageCount ? GameFinishState.SeasonCompleted : GameFinishState.LevelCompleted;
    }

    public void CompleteSeason()
    {
        CurrentStage = 0;
    }
}
