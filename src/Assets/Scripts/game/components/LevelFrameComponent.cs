/*
 * Represents one world page of the main menu. Start sets the localized world title and its font,
 * adds this frame to the menu manager's frame list, and then refreshes. Refresh shows an
 * unlock-requirement subtitle while the world is locked, and enables the next-world animation only
 * when the following world is unlocked. Level buttons call OnLoadLevel, which acts only in the
 * Menu state and opens the stamina refill box instead of loading when stamina is empty.
 */
using UnityEngine;

public class LevelFrameComponent : MonoBehaviour {

  public SoundManager m_SoundManager;
  public MainMenuManager m_MainMenuManager;

  public int m_WorldId;

  public tk2dTextMesh m_WorldTitle;
  public tk2dTextMesh m_TextSubtitle;

  public ATweener m_AnimationNextWorld;

  public void Start(){
	// Keys are one-based, so world id 0 reads "WORLD_TITLE_1".
	m_WorldTitle.text = LangComponent.control.GetString("WORLD_TITLE_"+(m_WorldId+1) );
	m_WorldTitle.font = LangComponent.control.m_FontTitle;
	
	m_MainMenuManager.m_Frames.Add(this);

	Refresh();
  }


  public void Refresh(){
	SetSubTitle();
	SetNextWorld();
  }
  
 
  private void SetNextWorld(){
    if(m_AnimationNextWorld!=null)
    {
      m_AnimationNextWorld.enabled = !m_MainMenuManager.IsWorldLocked(m_WorldId+1);
    }
  }
  
  
  private void SetSubTitle(){   
      
   if(m_MainMenuManager.IsWorldLocked(m_WorldId))
	{
	   
		
		m_TextSubtitle.font = LangComponent.control.m_FontText;
	    // The required unlock amount comes from the world's "unlock" config entry and is inserted
	    // into the localized format string.
	    m_TextSubtitle.text = string.Format(LangComponent.control.GetString("WORLD_SUBTITLE_UNLOCK_WORLD"), m_MainMenuManager.m_LevelDataLoaderComponent.GetUniversById(m_WorldId).GetConfigValue<int>("unlock"));
	    m_TextSubtitle.font = LangComponent.control.m_FontText;
	    
	}
	else
	{
	  m_TextSubtitle.text = string.Empty;   
	}	  
	  
  }	 

  public bool IsLevelLocked(int levelId){
    return m_MainMenuManager.IsLevelLocked(levelId, m_WorldId);
  }

  public void OnNextWorld(){
    m_MainMenuManager.OnNextWorld();
  }

  public void OnPreviousWorld(){
    m_MainMenuManager.OnPreviousWorld();
  }

  public void OnLoadLevel(tk2dUIItem obj){
    int _menuState = m_MainMenuManager.GetState();	
    
    if( _menuState !=  MainMenuManager.MenuStates.Menu)
	  return;

	  
	  if(PlayerControls.control.GetStamina().IsEmpty)
	  {
	  		 m_MainMenuManager.m_mainMenuHudController.ShowRefillStaminaBox(true, false);
          
	  }
	  else
	  {
			ButtonLevelWorldComponent buttonWorld= obj.GetComponent<ButtonLevelWorldComponent>();
			m_MainMenuManager.OnLoadLevel(buttonWorld.m_LevelIndex, buttonWorld.m_LevelFrameComponent.m_WorldId);
	  }
	  
	  
  }

}
