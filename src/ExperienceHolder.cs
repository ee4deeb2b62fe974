/// <summary>
/// The player's experience: a saved point total turned into a level (from 1) and the progress
/// within it. Reaching level L+1 from L takes PointsForLevel(L) more points.
/// </summary>
public class ExperienceHolder
{
    float totalPoints;
    int level;
    float pointsInLevel;

    /// <summary>Levels gained by the last AddExperiencePoints; TopMenuManager animates them.</summary>
    public int LevelUp { get; private set; }

    public static float PointsForLevel(int level)
    {
        return 500f + 250f * (level - 1);
    }

    public void Init()
    {
        totalPoints = SaveManager.GetExperiencePoints();
        Recompute();
        LevelUp = 0;
    }

    public void AddExperiencePoints(float points)
    {
        int oldLevel = level;
        totalPoints += points;
        SaveManager.SaveExperiencePoints(totalPoints);
        Recompute();
        LevelUp = level - oldLevel;
    }

    public int GetExperienceLevel()
    {
        return level;
    }

    public float GetExperiencePercentage()
    {
        return pointsInLevel / PointsForLevel(level);
    }

    void Recompute()
    {
        level = 1;
        pointsInLevel = totalPoints;
        while (pointsInLevel >= PointsForLevel(level))
        {
            pointsInLevel -= PointsForLevel(level);
            level++;
        }
    }
}
