using UnityEngine;

/// <summary>
/// Shows one world's frame at a time in the main menu.
/// OnNextWorld / OnPreviousWorld (called by MainMenuManager) move to the next or previous world, not past either end.
/// </summary>
public class SwitchWorldManager : MonoBehaviour
{
    public LevelFrameComponent[]    m_Worlds;           // one frame per world, in world order
    public int                      m_CurrentWorld;     // index in m_Worlds of the frame shown

    void Start()
    {
        ShowWorld(m_CurrentWorld);
    }

    public void OnNextWorld()
    {
        if (m_CurrentWorld < m_Worlds.Length - 1)
        {
            ShowWorld(m_CurrentWorld + 1);
        }
    }

    public void OnPreviousWorld()
    {
        if (m_CurrentWorld > 0)
        {
            ShowWorld(m_CurrentWorld - 1);
        }
    }

    private void ShowWorld(int a_world)
    {
        m_CurrentWorld = a_world;
        for (int i = 0; i < m_Worlds.Length; i++)
        {
            m_Worlds[i].gameObject.SetActive(i == m_CurrentWorld);
        }
    }
}
