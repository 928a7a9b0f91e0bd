using UnityEngine;

// The laser: a beam from the paddle up to the nearest bloc, which it hits every m_HitDelay seconds while it is on.
public class PowerUpLaserComponent : MonoBehaviour
{
	public float m_HitDelay = 0.25f;
	public float m_Radius = 0.1f;

	private GameManager m_GameManager;
	private GameObject m_Beam;
	private float m_Time;
	private bool m_IsEnding;

	public bool IsEnding
	{
		get
		{
			return m_IsEnding;
		}
	}

	void Start()
	{
		m_GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		m_Beam = new GameObject();
		m_Beam.name = "LaserBeam";
		m_Beam.AddComponent<tk2dSprite>().SetSprite("Laser_Beam");
		m_Beam.transform.SetParent(transform);
		m_Beam.transform.localPosition = Vector3.zero;
	}

	void Update()
	{
		if (m_Beam == null)
		{
			return;
		}
		PlayerControls.ActiveGO(m_Beam, !m_IsEnding);
		if (m_IsEnding || (m_GameManager.GetGameState() != GameManager.GameStates.Playing && m_GameManager.GetGameState() != GameManager.GameStates.Sticky))
		{
			return;
		}
		float top = PowerUpShotHit.ScreenTop();
		Vector3 point;
		BlocComponent bloc = PowerUpShotHit.FindBloc(transform.position, m_Radius, top - transform.position.y, out point);

		// the beam reaches the bloc, or the top of the screen
		float length = ((bloc != null) ? point.y : top) - transform.position.y;
		m_Beam.transform.localScale = new Vector3(1f, length, 1f);
		m_Beam.transform.localPosition = new Vector3(0f, length / 2f, 0f);

		m_Time += Time.deltaTime;
		if (m_Time >= m_HitDelay)
		{
			m_Time = 0f;
			if (bloc != null)
			{
				PowerUpShotHit.HitBloc(m_GameManager, bloc, point);
			}
		}
	}

	// Called every frame in the power-up's last seconds.
	public void Stop()
	{
		m_IsEnding = true;
	}

	public void Restart()
	{
		m_IsEnding = false;
		m_Time = 0f;
	}

	public void CleanUp()
	{
		if (m_Beam != null)
		{
			Destroy(m_Beam);
			m_Beam = null;
		}
	}
}
