/*
 * Keeps the player's progress in a single object that lasts across scenes. The first instance to
 * wake becomes control and survives scene loads, and later copies destroy themselves. It owns the
 * save game, read once from and written as XML in persistentDataPath, and a stamina manager that
 * refreshes every frame. Load must run before the save accessors, because m_SaveGame stays null
 * until then. Level records are indexed by gid = levelId + worldId * 10.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class PlayerControls : MonoBehaviour
{
    private const string SaveFileName = "savegame.xml";

    public static PlayerControls control;

    private SaveGame m_SaveGame = null;
    private StaminaManager m_Stamina = new StaminaManager();
    private PartyStats m_PartyStats = new PartyStats();

    internal TapjoyMagicBreaker tapjoyMb
    {
        get
        {
            // The property forwards to the TapjoyMagicBreaker singleton each time it is read.
            return TapjoyMagicBreaker.Instance;
        }
    }

    #region Unity Lifecycle

    void Awake()
    {
        // The first PlayerControls to wake becomes control, and its object is kept across scene
        // loads.
        if (control == null)
        {
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
            control = this;
        }
        else if (control != this)
        {
            // A later copy destroys its whole GameObject, not only this component.
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    void Update()
    {
        m_Stamina.Refresh();
    }

    void OnApplicationPause(bool pause)
    {
        // Going to the background hands the stamina manager its notification; coming back cancels
        // it.
        if (pause)
        {
            m_Stamina.ManageNotification();
        }
        else
        {
            m_Stamina.CancelNotification();
        }
    }

    #endregion

    public static void ActiveGO(GameObject go, bool value)
    {
        // SetActive is only called when the state actually changes.
        if (go.activeSelf != value)
        {
            go.SetActive(value);
        }
    }

    #region SaveGame

    /// <summary>
    /// Reads the save once (a new one when there is none), then loads the stamina.
    /// </summary>
    public void Load()
    {
        // A second call keeps the save already in memory but reloads the stamina each time.
        if (m_SaveGame == null)
        {
            string path = Path.Combine(Application.persistentDataPath, SaveFileName);

            if (File.Exists(path))
            {
                using (FileStream file = File.OpenRead(path))
                {
                    // A malformed file makes Deserialize throw, and nothing here catches it.
                    m_SaveGame = (SaveGame)new XmlSerializer(typeof(SaveGame)).Deserialize(file);
                }
            }
            else
            {
                m_SaveGame = new SaveGame();
            }
        }

        m_Stamina.Load();
    }

    public void WriteSaveGame()
    {
        // CreateDirectory does nothing when the folder already exists.
        Directory.CreateDirectory(Application.persistentDataPath);

        // File.Create overwrites any earlier save completely.
        using (FileStream file = File.Create(Path.Combine(Application.persistentDataPath, SaveFileName)))
        {
            new XmlSerializer(typeof(SaveGame)).Serialize(file, m_SaveGame);
        }
    }

    public SaveGame GetSaveGame()
    {
        return m_SaveGame;
    }

    public StaminaManager GetStamina()
    {
        return m_Stamina;
    }

    public int GetXp()
    {
        return m_SaveGame.m_Xp;
    }

    public void AddXp(int value)
    {
        m_SaveGame.m_Xp += value;
    }

    public void SetLastMenuVideoWatched()
    {
        // Ticks of local time.
        m_SaveGame.m_LastMenuVideoWatched = DateTime.Now.Ticks;
    }

    #endregion

    #region Party Stats

    public void AddPartyStatsXP(int value)
    {
        m_PartyStats.m_Xp += value;
    }

    public int GetPartyStatsXP()
    {
        return m_PartyStats.m_Xp;
    }

    #endregion

    #region Levels

    // gid = levelId + worldId * 10

    public void SetLevelUnlocked(int gid)
    {
        m_SaveGame.m_LevelData[gid].m_IsLevelUnlocked = true;
    }

    public void SetLevelPoints(int gid, int points)
    {
        // Only a higher score is kept: with 1200 stored, a call with 900 leaves 1200.
        m_SaveGame.m_LevelData[gid].m_Points = Mathf.Max(m_SaveGame.m_LevelData[gid].m_Points, points);
    }

    public void SetLevelStars(int gid, int stars)
    {
        m_SaveGame.m_LevelData[gid].m_Stars = Mathf.Max(m_SaveGame.m_LevelData[gid].m_Stars, stars);
    }

    /// <summary>
    /// Returns true the first time the level is won.
    /// </summary>
    public bool SetLevelIsWin(int gid)
    {
        if (m_SaveGame.m_LevelData[gid].m_IsLevelWin)
        {
            return false;
        }

        m_SaveGame.m_LevelData[gid].m_IsLevelWin = true;
        return true;
    }

    public void SetLevelIsLost(int gid)
    {
        // Losses are counted only until the first win.
        if (!m_SaveGame.m_LevelData[gid].m_IsLevelWin)
        {
            m_SaveGame.m_LevelData[gid].m_LostBeforeWin++;
        }
    }

    public int GetLevelLostBeforWin(int gid)
    {
        return m_SaveGame.m_LevelData[gid].m_LostBeforeWin;
    }

    public int GetLevelPoints(int levelId, int worldId)
    {
        // For example, level 3 of world 2 is record 23.
        return m_SaveGame.m_LevelData[levelId + worldId * 10].m_Points;
    }

    public int GetLevelStars(int levelId, int worldId)
    {
        return m_SaveGame.m_LevelData[levelId + worldId * 10].m_Stars;
    }

    public int GetTotalScoreByWorldId(int worldId)
    {
        int total = 0;
        // A world's ten records run from worldId * 10 to worldId * 10 + 9.
        for (int i = 0; i < 10; i++)
        {
            total += m_SaveGame.m_LevelData[i + worldId * 10].m_Points;
        }
        return total;
    }

    /// <summary>
    /// Nothing records the balls lost per level: this counts the games lost in the world before each level's first win.
    /// </summary>
    public int GetBallLostByWorldId(int worldId)
    {
        int total = 0;
        for (int i = 0; i < 10; i++)
        {
            total += m_SaveGame.m_LevelData[i + worldId * 10].m_LostBeforeWin;
        }
        return total;
    }

    #endregion
}
