/// <summary>
/// The bots' skill level for each stage of the season.
/// </summary>
public class AILevels
{
    private static AILevels instance;
    public int[] stageLevels = { 1, 2, 3, 4, 5 };

    public static AILevels Instance()
    {
        return instance ?? (instance = new AILevels());
    }

    public int CurrentAILevel
    {
        get { return stageLevels[System.Math.Clamp(SeasonManager.CurrentStage, 0, stageLevels.Length - 1)]; }
    }
}
