/*
 * Drops the pickup each frame while the game is Playing or Sticky, and tests its position against
 * the box collider of the paddle's ray. Once the pickup is no higher than the box's top, it is
 * caught if it is inside the box's width, and removed with no effect once it falls below the
 * bottom. By type, a catch gives XP, multiplied points with a score effect, or starts the
 * power-up.
 */
using UnityEngine;

// A falling pickup: the paddle catches it for its power-up, medal or points.
public class PowerUpFallingComponent : MonoBehaviour
{
	public EPowerUpType m_PowerUpType;

	private GameManager m_GameManager;

	void Start()
	{
		m_GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	void Update()
	{
		if (m_GameManager.GetGameState() != GameManager.GameStates.Playing && m_GameManager.GetGameState() != GameManager.GameStates.Sticky)
		{
			return;
		}
		PowerUpManager powerUpManager = m_GameManager.m_PowerUpManager;
		transform.Translate(Vector3.down * powerUpManager.m_FallingSpeed * Time.deltaTime);

		// the paddle's box: the ray the ball bounces on
		Transform paddle = m_GameManager.m_PaddleComponent.m_PaddleRayComponent.transform;
		Vector3 size = paddle.GetComponent<BoxCollider>().bounds.size;
		Vector3 position = transform.position;
		// Example: a ray at y = -4 with a box 0.5 high has its top at -3.75, so a pickup at -3.7
		// keeps falling and is not tested.
		if (position.y > paddle.position.y + size.y / 2f)
		{
			return;
		}
		// The bounds are strict. With a 2-wide box at x = 0, only x between -1 and 1 (exclusive)
		// catches, and the test runs on every frame the pickup is in the band.
		if (position.x > paddle.position.x - size.x / 2f && position.x < paddle.position.x + size.x / 2f)
		{
			GiveEffect();
			powerUpManager.DestroyOne(gameObject);
		}
		else if (position.y < paddle.position.y - size.y / 2f)
		{
			powerUpManager.DestroyOne(gameObject);
		}
	}

	private void GiveEffect()
	{
		switch (m_PowerUpType)
		{
		case EPowerUpType.Medal:
			m_GameManager.AddXp(1);
			break;
		case EPowerUpType.Grimoire:
		case EPowerUpType.Diamant:
		case EPowerUpType.Coffre:
		case EPowerUpType.YellowStar:
		case EPowerUpType.BlueStar:
			int points = m_GameManager.AddPointWithHitMultiplier(m_GameManager.m_PowerUpManager.GetPowerUpPoints(m_PowerUpType));
			m_GameManager.m_FxManager.SpawnScore(transform.position, points);
			break;
		default:
			m_GameManager.m_PowerUpManager.OnSpawn(m_PowerUpType);
			m_GameManager.LevelStatAddPowerUp();
			if (m_PowerUpType == EPowerUpType.Extra_Life)
			{
				m_GameManager.WinOneLife();
			}
			break;
		}
	}
}
