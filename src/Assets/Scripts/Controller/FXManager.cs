using UnityEngine;

// The game's effects: scores, hits and breaks, each a prefab that removes itself.
public class FXManager : MonoBehaviour
{
	// How far a score text rises.
	public float m_ScoreRise = 0.6f;

	// How long a broken bloc's burst stays.
	public float m_BreakDuration = 0.5f;

	private GameManager m_GameManager;

	void Start()
	{
		m_GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	// A text rising from the place; its PositionTween and AutoDestroy remove it.
	public void SpawnScore(Vector3 position, int points)
	{
		GameObject score = (GameObject)Instantiate(Resources.Load("fx/score"));
		Vector3 from = new Vector3(position.x, position.y, position.z - 1f);
		score.transform.position = from;
		score.GetComponent<tk2dTextMesh>().text = points.ToString();
		PositionTween tween = score.GetComponent<PositionTween>();
		tween.m_From = from;
		tween.m_To = from + Vector3.up * m_ScoreRise;
		tween.Play(true);
	}

	// The hit animation, destroyed by its AnimBaseComponent when it ends.
	public void SpawnBallHit(Vector3 position)
	{
		GameObject hit = (GameObject)Instantiate(Resources.Load("fx/ballHit"));
		hit.transform.position = position;
		hit.GetComponent<AnimBaseComponent>().PlayAnim();
	}

	public void BallBlocCollisionParticulesSpawn(Vector3 position)
	{
		m_GameManager.m_BallComponent.SpawnParticles(position);
	}

	// The bloc's burst, in its break colour.
	public void SpawnHitParticules(BlocComponent bloc)
	{
		GameObject burst = (GameObject)Instantiate(Resources.Load("fx/blocBreak"));
		burst.transform.position = bloc.transform.position;
		burst.GetComponent<tk2dSprite>().color = bloc.BreakColor;
		Destroy(burst, m_BreakDuration);
	}
}
