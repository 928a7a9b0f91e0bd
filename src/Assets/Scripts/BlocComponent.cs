using UnityEngine;

public class BlocComponent : MonoBehaviour
{
	public EMaterialType m_MaterialType;

	public bool m_IsStrong;

	public Color m_NoStrongBreak;

	public Color m_StrongBreak;

	public GameObject[] m_NoStrong;

	public GameObject[] m_Strong;

	private bool m_HasMaterialChanged;

	internal EPowerUpType powerUpType = EPowerUpType.None;

	internal Color BreakColor
	{
		get
		{
			return (!m_IsStrong) ? m_NoStrongBreak : m_StrongBreak;
		}
	}

	public void SetMaterialType(EMaterialType materialTtype)
	{
		m_MaterialType = materialTtype;
		m_HasMaterialChanged = true;
	}

	public bool HasBeenCollided()
	{
		if (m_IsStrong)
		{
			SwitchBlocToNotStrong();
			return false;
		}
		return true;
	}

	public EMaterialType GetMaterialType()
	{
		return m_MaterialType;
	}

	private void Start()
	{
		SetSprite();
		SetFxParticle();
	}

	private void Update()
	{
		if (m_HasMaterialChanged)
		{
			SetSprite();
			SetFxParticle();
		}
	}

	public void SwitchBlocToNotStrong()
	{
		m_IsStrong = false;
		m_HasMaterialChanged = true;
	}

	private void SetSprite()
	{
		tk2dSprite component = GetComponent<tk2dSprite>();
		switch (m_MaterialType)
		{
		case EMaterialType.Fire:
			if (m_IsStrong)
			{
				component.SetSprite("Brick_Fire_Strong");
			}
			else
			{
				component.SetSprite("Brick_Fire");
			}
			break;
		case EMaterialType.Energy:
			if (m_IsStrong)
			{
				component.SetSprite("Brick_Energy_Strong");
			}
			else
			{
				component.SetSprite("Brick_Energy");
			}
			break;
		case EMaterialType.Ice:
			if (m_IsStrong)
			{
				component.SetSprite("Brick_Ice_Strong");
			}
			else
			{
				component.SetSprite("Brick_Ice");
			}
			break;
		case EMaterialType.Normal:
			if (m_IsStrong)
			{
				component.SetSprite("Brick_Strong_0" + Random.Range(1, 4));
			}
			else
			{
				component.SetSprite("Brick_Normal_0" + Random.Range(1, 4));
			}
			break;
		}
		BoxCollider boxCollider = base.gameObject.GetComponent<BoxCollider>();
		boxCollider.size = new Vector3(0.65f, 0.65f, 3f);
		m_HasMaterialChanged = false;
	}

	private void SetFxParticle()
	{
		GameObject[] noStrong = m_NoStrong;
		for (int i = 0; i < noStrong.Length; i++)
		{
			GameObject go = noStrong[i];
			PlayerControls.ActiveGO(go, !m_IsStrong);
		}
		GameObject[] strong = m_Strong;
		for (int j = 0; j < strong.Length; j++)
		{
			GameObject go2 = strong[j];
			PlayerControls.ActiveGO(go2, m_IsStrong);
		}
	}
}
