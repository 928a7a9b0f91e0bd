/// <summary>
/// Counters for one level: balls lost, power-ups, XP and ball material swaps, all set to zero by
/// the constructor and by Reset.
/// </summary>
public class LevelStat
{
    public int m_BallLost;
    public int m_PowerUpTotal;
    public int m_TotalXp;
    public int m_SwapBallMaterial;

    public LevelStat()
    {
        Reset();
    }

    public void Reset()
    {
        m_BallLost = 0;
        m_PowerUpTotal = 0;
        m_TotalXp = 0;
        m_SwapBallMaterial = 0;
    }
}
