/*
 * A single level's saved progress: whether it is unlocked, its points, stars, first win and the
 * losses before that win. A new record starts locked, with every count at zero.
 */
using System;
using UnityEngine;

[Serializable]

public class LevelSaveGameData
{
    [SerializeField]
    public bool m_IsLevelUnlocked;

    [SerializeField]
    public int m_Points;

    [SerializeField]
    public int m_Stars;

    [SerializeField]
    public bool m_IsLevelWin;

    // games lost on this level before its first win
    [SerializeField]
    public int m_LostBeforeWin;

    public LevelSaveGameData()
    {
        m_IsLevelUnlocked = false;
        m_Points = 0;
        m_Stars = 0;
        m_IsLevelWin = false;
        m_LostBeforeWin = 0;
    }

    /// <summary>
    /// The copy constructor copies all five values, so later changes to the copy leave the source
    /// record as it is.
    /// </summary>
    public LevelSaveGameData(LevelSaveGameData data)
    {
        m_IsLevelUnlocked = data.m_IsLevelUnlocked;
        m_Points = data.m_Points;
        m_Stars = data.m_Stars;
        m_IsLevelWin = data.m_IsLevelWin;
        m_LostBeforeWin = data.m_LostBeforeWin;
    }
}
