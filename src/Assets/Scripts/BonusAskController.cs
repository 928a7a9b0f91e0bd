/*
 * Localizes the title on start and forwards the accept and decline buttons to GameManager.BonusUI
 * with true or false, and the debug button to the reward debug call.
 */
using UnityEngine;

public class BonusAskController : MonoBehaviour 
{
    public GameManager m_Manager;
    public tk2dTextMesh m_Title;

    void Start()
    {
        m_Title.font = LangComponent.control.m_FontText;
        m_Title.text = LangComponent.control.GetString("WATCH_VIDEO_BONUS");
    }

    void OnAccept()
    {
        m_Manager.BonusUI(true);
    }

    void OnDecline()
    {
        m_Manager.BonusUI(false);
    }

    void OnDebugButton()
    {
        m_Manager.DebugVideoReward();
    }    
}
