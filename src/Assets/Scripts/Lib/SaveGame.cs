/*
 * Serializable player progress: XP, data for 40 levels, the selected level and world, sound and
 * music toggles, four univers unlock flags, a rating flag, the stamina count and two tick
 * timestamps. The default constructor builds a fresh save. The copy constructor builds new arrays
 * and fills them entry by entry from the source.
 */
using System;
using UnityEngine;

[Serializable]

public class SaveGame
{
    [SerializeField]
    public int m_Xp;

    [SerializeField]
    public LevelSaveGameData[] m_LevelData;

    [SerializeField]
    public int m_SelectedLevelId;

    [SerializeField]
    public int m_SelectedWorldId;

    [SerializeField]
    public bool m_SfxEnable;

    [SerializeField]
    public bool m_MusicThemeEnable;

    [SerializeField]
    public bool[] m_IsUniversUnlocked;

    [SerializeField]
    public bool m_hasAlreadyRate;

    // STAMINA


    // -1 is uninitialized
    [SerializeField]
    public int m_StaminaCount;

    // save when the last time stamina as been lost
    [SerializeField]
    public long m_LastLostStamina;


    [SerializeField]
    public long m_LastMenuVideoWatched;

    public SaveGame()
    {
        m_LevelData = new LevelSaveGameData[40];

        for (var i = 0; i < m_LevelData.Length; i++)
        {
            m_LevelData[i] = new LevelSaveGameData();
        }

        m_SelectedLevelId = -1;
        m_SelectedWorldId = -1;
        m_Xp = 0;

        m_SfxEnable = true;
        m_MusicThemeEnable = true;

        m_IsUniversUnlocked = new bool[4];
        for (var i = 0; i < m_IsUniversUnlocked.Length; i++)
        {
            m_IsUniversUnlocked[i] = false;
        }

        m_hasAlreadyRate = false;

        m_StaminaCount = -1;
        // DateTime.Ticks counts 100-nanosecond units of local time, so both timestamps are stored
        // in that unit.
        m_LastLostStamina = DateTime.Now.Ticks;
        // Back-dated by ten days: 10 × TicksPerDay = 10 × 864,000,000,000 = 8,640,000,000,000
        // ticks before now.
        m_LastMenuVideoWatched = DateTime.Now.Ticks - 10 * TimeSpan.TicksPerDay;
    }

    public SaveGame(SaveGame saveGame)
    {
        // Precondition: the source must have at least 40 level entries and at least 4 unlock
        // flags, or the indexing below throws.
        m_LevelData = new LevelSaveGameData[40];
        for (var i = 0; i < m_LevelData.Length; i++)
        {
            m_LevelData[i] = new LevelSaveGameData(saveGame.m_LevelData[i]);
        }

        m_SelectedLevelId = saveGame.m_SelectedLevelId;
        m_SelectedWorldId = saveGame.m_SelectedWorldId;
        m_Xp = saveGame.m_Xp;
        m_SfxEnable = saveGame.m_SfxEnable;
        m_MusicThemeEnable = saveGame.m_MusicThemeEnable;

        m_IsUniversUnlocked = new bool[4];
        for (var i = 0; i < m_IsUniversUnlocked.Length; i++)
        {
            m_IsUniversUnlocked[i] = saveGame.m_IsUniversUnlocked[i];
        }

        m_hasAlreadyRate = saveGame.m_hasAlreadyRate;

        m_StaminaCount = saveGame.m_StaminaCount;
        m_LastLostStamina = saveGame.m_LastLostStamina;
        m_LastMenuVideoWatched = saveGame.m_LastMenuVideoWatched;
    }
}
