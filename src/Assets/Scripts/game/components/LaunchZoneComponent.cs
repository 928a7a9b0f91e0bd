/*
 * Each frame, while the game is waiting for a launch or is in the Sticky state, every touch that
 * has just ended is turned into a world point and checked against the 2D colliders under it. A hit
 * on the ball's colour-change collider goes to GameManager.Touch. A hit on this object's own
 * collider launches the ball toward the touch, but only below the top-limit object and only while
 * the bloc manager reports no ball collision.
 */
using UnityEngine;

public class LaunchZoneComponent : MonoBehaviour {

	public GameManager 	m_GameManager;
	public GameObject 	m_TopMaxGameobject;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (m_GameManager.GetGameState () == GameManager.GameStates.WaitUserToLaunchLoop || m_GameManager.GetGameState () == GameManager.GameStates.Sticky) 
		{
			Vector3 screenPos = Vector3.zero; 
			
			for( int i = 0; i < Input.touchCount; i++ )
			{
				if(Input.GetTouch(i).phase == TouchPhase.Ended )
				{
					screenPos = Input.GetTouch(i).position;
					Vector3 worldPoint = Camera.main.ScreenToWorldPoint(screenPos);
					Collider2D[] overlaps  = Physics2D.OverlapPointAll(worldPoint);
								foreach(Collider2D coll in overlaps)
								{
									//CHECK TOUCH COLOR COLLIDER
									if(m_GameManager.m_BallComponent.m_ChangeColorCollider == coll)
									{
										m_GameManager.Touch();
										break;
									}

									if(this.GetComponent<Collider2D>() == coll && m_GameManager.m_BlocManager.IsBlocCollidBall()==false)
									{
										if(worldPoint.y <m_TopMaxGameobject.transform.position.y)
										{									
											// The vector runs from the ball to the touch and is
											// not normalized, so it grows with distance: a ball at
											// (0,-3) and a touch at (1,-1) give (1,2,0).
											Vector3 vec = worldPoint-m_GameManager.m_BallComponent.gameObject.transform.position;
											vec.z = 0;
											m_GameManager.LaunchBall(vec);										

											}
									}
								}



				}
			}
		}
	}

	private bool IsTouchingBall(Vector3 worldPosition) {
		BoxCollider b = m_GameManager.m_BallComponent.gameObject.GetComponent<BoxCollider>();
		Vector3 p = worldPosition;
		p.z = b.center.z;
		return b.bounds.Contains(p);
	}
}
