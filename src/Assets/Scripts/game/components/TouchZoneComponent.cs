using System.Collections.Generic;
using UnityEngine;

// The lower touch zone: a tap in it (a touch that ends without having been dragged) switches the ball's colour.
public class TouchZoneComponent : MonoBehaviour {

	public GameManager m_GameManager;

	// Screen pixels a finger may move and still make a tap.
	public float m_MaxTapMove = 20f;

	private bool m_CanChangeColor;
	private Dictionary<int, Vector3> m_TouchStarts = new Dictionary<int, Vector3>();   // by finger

	void Update () {
		if (Input.touchCount == 0)
		{
			// With no finger down, leftover starts are dropped. Ended touches seen while not
			// playing return early below and are never removed otherwise.
			m_TouchStarts.Clear();
		}
		if (m_GameManager.GetGameState () != GameManager.GameStates.Playing && m_GameManager.GetGameState () != GameManager.GameStates.Sticky)
		{
			return;
		}

		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			Vector3 screenPos = touch.position;
			if (touch.phase != TouchPhase.Ended)
			{
				// A finger first seen after it began, for example one put down before play
				// started, starts from where it is now.
				if (touch.phase == TouchPhase.Began || !m_TouchStarts.ContainsKey(touch.fingerId))
				{
					m_TouchStarts[touch.fingerId] = screenPos;
				}
				continue;
			}

			Vector3 start;
			// A touch with no recorded start counts as a tap.
			bool isTap = !m_TouchStarts.TryGetValue(touch.fingerId, out start) || (screenPos - start).magnitude <= m_MaxTapMove;
			m_TouchStarts.Remove(touch.fingerId);
			if (isTap && IsInZone(screenPos))
			{
				// The flag is true only during this call, so CanChangeColor answers true only
				// inside UserTouchScreenWhilePlaying for a tap.
				m_CanChangeColor = true;
				m_GameManager.UserTouchScreenWhilePlaying();
				m_CanChangeColor = false;
			}
		}
	}

	public bool CanChangeColor()
	{
		return m_CanChangeColor;
	}

	private bool IsInZone(Vector3 screenPos)
	{
		Vector3 worldPoint = Camera.main.ScreenToWorldPoint(screenPos);
		foreach (Collider2D coll in Physics2D.OverlapPointAll(worldPoint))
		{
			if (this.GetComponent<Collider2D>() == coll)
			{
				return true;
			}
		}
		return false;
	}
}
