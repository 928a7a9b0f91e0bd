/*
 * Keeps a particle system and its optional trail in step with the game's pause state, and applies
 * the sorting layer and order given in the inspector to its renderer. SetState stores one of
 * GameManager's ParticulesStates values and applies it at once: Play enables the trail and plays,
 * while Stop and Pause disable the trail and then stop or pause the system. Update re-applies the
 * stored state while the game is paused and the system is not yet paused, and again when play
 * resumes with the system still paused.
 */
using UnityEngine;
using System.Collections;

public class ParticleFixComponent : MonoBehaviour {

  GameManager m_GameManager;
  public string m_SortingLayerName;
  public int m_SortingOrder;
  private int m_State;
  TrailRenderer m_trail;
  // Use this for initialization
  void Start () {
    m_State = GameManager.ParticulesStates.Stop;
	m_GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
	m_trail = GetComponent<TrailRenderer>();
    
    GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = m_SortingLayerName;
    GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = m_SortingOrder;
	} 

  public void SetState(int state){
    m_State = state;
    UpdateInternal();
  }

  public int GetState(){
    return m_State;
  }

  public void UpdateInternal(){
  	switch(m_State) {
      	case GameManager.ParticulesStates.Play:
        
        if(m_trail!=null)
        	m_trail.enabled = true;
        
        GetComponent<ParticleSystem>().Play();
        break;		
      case GameManager.ParticulesStates.Stop:
        if(m_trail!=null)
        	m_trail.enabled = false;
        GetComponent<ParticleSystem>().Stop();
        break;
      case GameManager.ParticulesStates.Pause:
        if(m_trail!=null)
        	m_trail.enabled = false;
        
        GetComponent<ParticleSystem>().Pause();
        break;
  	}
  }

  public void Reset() {
    StartCoroutine(ResetTrails());
  }

  IEnumerator ResetTrails() {
    float time = m_trail.time;
    // A negative time for one frame clears the existing trail, and the saved length is then
    // restored after the frame ends.
    m_trail.time = -1;
    yield return new WaitForEndOfFrame();
    m_trail.time = time;
  }
  
  
	// Update is called once per frame
	void Update () {
	  if(m_GameManager.GetGameState() == GameManager.GameStates.Paused)
      {
   
        if(GetComponent<ParticleSystem>().isPaused)
          return;  
      
        UpdateInternal();
      } 
      else
      if(m_GameManager.GetGameState() == GameManager.GameStates.Playing)
      {
        if(GetComponent<ParticleSystem>().isPaused)
        {
          UpdateInternal();    
        }
      }
	}
}
