/*
 * Tracks the ray's material type and whether the ray is double size, and plays the ray clip that
 * matches both. Every setter stores its value and then calls SetSprite, which picks one of six
 * clips from either the large set or the normal set. PaddleRaySwitchType cycles the type Energy →
 * Fire → Ice → Energy. Start loads the animation library, sets the type to Energy and shows it.
 * SetSprite needs the animator that Start assigns.
 */
using UnityEngine;

public class PaddleRayComponent : MonoBehaviour {

	private EMaterialType m_MaterialType;
	
	private bool m_DoubelSize;  
		
    private tk2dSpriteAnimator m_tk2dSpriteAnimator;

     public PaddleRayComponent()
     {
         this.m_DoubelSize = false;
     }
	
	public void PaddleRaySwitchType() {
		// A type other than these three is left unchanged, and the current clip is replayed.
		var materialType = this.GetMaterialType();
		if (materialType == EMaterialType.Energy) {
			this.SetMaterialType(EMaterialType.Fire);
		}
        else if (materialType == EMaterialType.Fire)
        {
			this.SetMaterialType(EMaterialType.Ice);
		}
        else if (materialType == EMaterialType.Ice)
        {
			this.SetMaterialType(EMaterialType.Energy);
		}


		SetSprite();
        
	}
	 
	 public EMaterialType GetMaterialType(){
       return m_MaterialType;     
	 }

 
	 
  private void SetSprite(){
	  
      // The size flag chooses the clip set, and the material chooses the clip within that set.
      if(m_DoubelSize)
      {
		  switch(m_MaterialType)
          {
            case EMaterialType.Energy:
              m_tk2dSpriteAnimator.Play("Wizard_LargeRay_Energy");
              break;
            case EMaterialType.Fire:
              m_tk2dSpriteAnimator.Play("Wizard_LargeRay_Fire");
              break;
            case EMaterialType.Ice:
              m_tk2dSpriteAnimator.Play("Wizard_LargeRay_Ice");
              break;
          }
		  
		  
	  }
	  else
	  {
	  
		  switch(m_MaterialType)
          {
            case EMaterialType.Energy:
              m_tk2dSpriteAnimator.Play("Wizard_Ray_Energy");
              break;
            case EMaterialType.Fire:
              m_tk2dSpriteAnimator.Play("Wizard_Ray_Fire");
              break;
            case EMaterialType.Ice:
              m_tk2dSpriteAnimator.Play("Wizard_Ray_Ice");
              break;
          }          
	  
      }

	  
  }
  
	public void SetMaterialType(EMaterialType materialType) {
		this.m_MaterialType = materialType;
		SetSprite();
	}

	public void SetDoubleSize(bool state) {
  	m_DoubelSize = state;
  	SetSprite();
	}

	// Use this for initialization
	void Start () {
        m_tk2dSpriteAnimator = this.gameObject.GetComponent<tk2dSpriteAnimator>();
        m_tk2dSpriteAnimator.Library = Resources.Load("commonSpriteAnimation",typeof(tk2dSpriteAnimation)) as tk2dSpriteAnimation;
		// Any type set before Start runs is replaced by Energy here.
		m_MaterialType = EMaterialType.Energy;        
    	SetSprite();
	}
}
