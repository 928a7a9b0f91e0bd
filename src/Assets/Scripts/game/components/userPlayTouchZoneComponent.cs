using UnityEngine;

// The play zone: a finger held in it (moved or still, not a tap) moves the paddle.
public class userPlayTouchZoneComponent : MonoBehaviour {

	public GameManager m_GameManager;

	void Update () {
		if (m_GameManager.GetGameState () != GameManager.GameStates.Playing && m_GameManager.GetGameState () != GameManager.GameStates.Sticky)
		{
			return;
		}

		for (int i = 0; i < Input.touchCount; i++)
		{
			// Began and Ended are skipped, so the paddle moves only while a finger rests or slides
			// in the zone.
			if (Input.GetTouch(i).phase != TouchPhase.Moved && Input.GetTouch(i).phase != TouchPhase.Stationary)
			{
				continue;
			}
			Vector3 worldPoint = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
			foreach (Collider2D coll in Physics2D.OverlapPointAll(worldPoint))
			{
				if (this.GetComponent<Collider2D>() == coll)
				{
					// The return that follows allows at most one move per frame, from the first
					// finger found in the zone.
					m_GameManager.m_PaddleComponent.SetPaddlePosition();
					return;
				}
			}
		}
	}
}
