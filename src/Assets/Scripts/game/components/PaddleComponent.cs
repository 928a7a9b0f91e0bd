/*
 * Moves the wizard paddle sideways and drives its sprite animations. SetPaddlePosition follows the
 * world x of the first touch, clamped to the range [-2.7, 2.7], and leaves y and z unchanged.
 * SetAnim plays named clips from the commonSpriteAnimation library that Start loads. The two
 * large-beam transitions each hook a one-shot completion handler that removes itself and chains
 * on: beam start leads into the beam idle loop, and beam end returns to plain idle. The animator
 * field is assigned only in Start, so SetAnim relies on Start having run.
 */
using UnityEngine;


public class PaddleComponent : MonoBehaviour {

	public float m_delay =  0.03f;
	public PaddleRayComponent m_PaddleRayComponent;
	
	public GameObject m_PaddleLeftShoot;
	public GameObject m_PaddleRightShoot;
	
	private tk2dSpriteAnimator m_tk2dSpriteAnimator;
	
  public void SetPaddlePosition() {
      
    bool touch = false;
    
    Vector3 touchPosition = Vector3.zero; 	
    
    if(Input.touchCount > 0)
    {
      touchPosition =  Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
	  touch = true;
    }
    

    if (touch) {
      // Clamps the x value: a touch at x = 4.1 becomes 2.7, and one at -1.3 is kept as is.
      float x = Mathf.Min(2.7f, Mathf.Max(-2.7f, touchPosition.x));
      if (x != gameObject.transform.position.x) {
        Vector3 position = transform.position;
        position.x = x;
        transform.position = (position);
      }
    }
  }
		
  
  public void SetAnim(WizardAnim_e wizardAnim) {

	switch(wizardAnim)
	{
      case WizardAnim_e.idle:		
        m_tk2dSpriteAnimator.Play("Wizard_Idle");	
    	break;
      case WizardAnim_e.largeBeamEnd:
		m_tk2dSpriteAnimator.Play("Wizard_Largebeam_Down");
		m_tk2dSpriteAnimator.AnimationCompleted+= SetAnimIdleCallBack;
    	break;
      case WizardAnim_e.largeBeamIdle:
	  	m_tk2dSpriteAnimator.Play("Wizard_Largebeam_Idle");
    	break;
      case WizardAnim_e.largeBeamStart:
        m_tk2dSpriteAnimator.Play("Wizard_Largebeam_Up");
		m_tk2dSpriteAnimator.AnimationCompleted+= SetAnimIdleLargeBeamCallBack;
    	break;	
  	}
  }
  

	
  void SetAnimIdleCallBack(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2){
    // Unhooking first stops this handler from firing again when later clips such as the idle loop
    // complete.
    m_tk2dSpriteAnimator.AnimationCompleted-= SetAnimIdleCallBack;
    SetAnim(WizardAnim_e.idle);
  }

  void SetAnimIdleLargeBeamCallBack(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2){
    // Removes itself for the same reason, so the beam idle clip does not keep re-triggering
    // itself.
    m_tk2dSpriteAnimator.AnimationCompleted-= SetAnimIdleLargeBeamCallBack;
    SetAnim(WizardAnim_e.largeBeamIdle);
  }

 
  private Vector3 CheckPos(Vector3 worldPos){
    Vector3 ret;
    Vector3 viewportPos = Camera.main.WorldToViewportPoint(worldPos);
    ret = Camera.main.ViewportToWorldPoint(viewportPos);
    
    if(ret.x<-2.7f){
      ret.Set(-2.7f, ret.y, ret.z);
    }
    
    if(ret.x>2.7f){
      ret.Set(2.7f, ret.y, ret.z);      
    }
         
    return ret;  
    
  }

	// Use this for initialization
	public void Start () {
		
	
		m_tk2dSpriteAnimator = this.gameObject.GetComponent<tk2dSpriteAnimator>();
		m_tk2dSpriteAnimator.Library = Resources.Load("commonSpriteAnimation",typeof(tk2dSpriteAnimation)) as tk2dSpriteAnimation;
		
		SetAnim(WizardAnim_e.idle);
	
	}
}
