using System.Collections.Generic;
using UnityEngine;

// Keeps the live blocs of the level, under m_BlocksRoot, which comes down while the game plays.
public class BlocManager : MonoBehaviour
{
	public GameObject m_BlocksRoot;

	// World units per second.
	public float m_MoveDownSpeed = 0.02f;

	private GameManager m_GameManager;
	private Vector3 m_StartPosition;
	private List<BlocComponent> m_Blocs = new List<BlocComponent>();

	// Called by GameManager.Awake.
	public void Init()
	{
		m_GameManager = GetComponent<GameManager>();
		m_StartPosition = m_BlocksRoot.transform.position;
	}

	public void BlockRootReset()
	{
		m_BlocksRoot.transform.position = m_StartPosition;
	}

	public void BlockRootMoveDown()
	{
		m_BlocksRoot.transform.Translate(Vector3.down * m_MoveDownSpeed * Time.deltaTime);
	}

	// True when the lowest bloc reaches the paddle's line.
	public bool IsBlocCollidLowerScreen()
	{
		float paddleY = m_GameManager.m_PaddleComponent.m_PaddleRayComponent.transform.position.y;
		foreach (BlocComponent bloc in m_Blocs)
		{
			float bottom = bloc.transform.position.y - bloc.GetComponent<BoxCollider>().bounds.size.y / 2f;
			if (bottom <= paddleY)
			{
				return true;
			}
		}
		return false;
	}

	public int GetBlockCount()
	{
		return m_Blocs.Count;
	}

	public bool IsBlocCollidBall()
	{
		Bounds ball = m_GameManager.m_BallComponent.GetComponent<BoxCollider>().bounds;
		foreach (BlocComponent bloc in m_Blocs)
		{
			if (bloc.GetComponent<BoxCollider>().bounds.Intersects(ball))
			{
				return true;
			}
		}
		return false;
	}

	// True when the bloc broke: it leaves the list at once, Destroy only acts at the end of the frame.
	public bool HasBennCollided(BlocComponent bloc)
	{
		if (!bloc.HasBeenCollided())
		{
			return false;
		}
		m_Blocs.Remove(bloc);
		// inactive, so no other cast hits it before it is gone
		bloc.gameObject.SetActive(false);
		Destroy(bloc.gameObject);
		return true;
	}

	public void DestroyAll()
	{
		foreach (BlocComponent bloc in m_Blocs)
		{
			Destroy(bloc.gameObject);
		}
		m_Blocs.Clear();
	}

	public BlocComponent CreateBlocInstance(EMaterialType materialType, bool isStrong)
	{
		GameObject go = (GameObject)Instantiate(Resources.Load("bloc"));
		go.transform.parent = m_BlocksRoot.transform;
		BlocComponent bloc = go.GetComponent<BlocComponent>();
		bloc.m_IsStrong = isStrong;
		bloc.SetMaterialType(materialType);
		m_Blocs.Add(bloc);
		return bloc;
	}

	public void SetRandomPowerupToAll(PowerUpManager powerUpManager)
	{
		foreach (BlocComponent bloc in m_Blocs)
		{
			bloc.powerUpType = powerUpManager.GetPowerUpDefinitionByDistribution(Random.value);
		}
	}

	public IEnumerable<BlocComponent> GetBLocListByType(EMaterialType materialType)
	{
		return m_Blocs.FindAll(b => b.GetMaterialType() == materialType);
	}
}
