/*
 * Base for power-up projectiles. Each frame while the game is Playing or Sticky, the projectile
 * moves up along its own axis by m_Speed per second and calls the subclass's CheckCollision. Start
 * finds the bloc and power-up managers on the GameManager object.
 */
using UnityEngine;

public abstract class APowerUpShot : MonoBehaviour
{
    public float m_Speed = 0.1f;
    protected BlocManager  m_BlocManager;
    protected PowerUpManager m_PowerUpManager;

    protected int m_LayerMask;

    protected virtual void Awake()
    {
        // Mask with every layer except ball_collision and shadows, kept for subclasses.
        m_LayerMask = ~((1 << LayerMask.NameToLayer("ball_collision")) | (1 << LayerMask.NameToLayer("shadows")));
    }
    // Use this for initialization
    protected virtual void Start()
    {
        m_BlocManager = GameObject.Find ("GameManager").GetComponent<BlocManager> ();
		m_PowerUpManager = GameObject.Find ("GameManager").GetComponent<PowerUpManager> ();
    }

    protected virtual void Update()
    {
		if (m_PowerUpManager.m_GameManager.GetGameState() == GameManager.GameStates.Playing || m_PowerUpManager.m_GameManager.GetGameState() == GameManager.GameStates.Sticky)
		{
			transform.Translate (Vector3.up * Time.deltaTime * m_Speed);
			CheckCollision ();
		}
    }

    protected abstract void CheckCollision();

}
