/*
 * A breakable bloc that holds its material, a strong flag and an optional power-up to drop.
 * Setters only raise m_HasMaterialChanged, and the next Update redraws the sprite and switches the
 * strong or weak effect objects. A strong bloc absorbs its first collision by turning weak.
 */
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
			// Colour used when the bloc breaks, chosen by the current strong flag.
			return (!m_IsStrong) ? m_NoStrongBreak : m_StrongBreak;
		}
	}

	public void SetMaterialType(EMaterialType materialTtype)
	{
		m_MaterialType = materialTtype;
		m_HasMaterialChanged = true;
	}

	/// <summary>
	/// First call on a strong bloc only demotes it and returns false. Calls after that return true.
	/// </summary>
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
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		switch (m_MaterialType)
		{
		case EMaterialType.Fire:
			if (m_IsStrong)
			{
				sprite.SetSprite("Brick_Fire_Strong");
			}
			else
			{
				sprite.SetSprite("Brick_Fire");
			}
			break;
		case EMaterialType.Energy:
			if (m_IsStrong)
			{
				sprite.SetSprite("Brick_Energy_Strong");
			}
			else
			{
				sprite.SetSprite("Brick_Energy");
			}
			break;
		case EMaterialType.Ice:
			if (m_IsStrong)
			{
				sprite.SetSprite("Brick_Ice_Strong");
			}
			else
			{
				sprite.SetSprite("Brick_Ice");
			}
			break;
		case EMaterialType.Normal:
			if (m_IsStrong)
			{
				// Random.Range with ints excludes the upper bound, so this picks suffix 01, 02 or
				// 03. The pick is made again on every redraw, so a Normal bloc can change look
				// when it turns weak.
				sprite.SetSprite("Brick_Strong_0" + Random.Range(1, 4));
			}
			else
			{
				sprite.SetSprite("Brick_Normal_0" + Random.Range(1, 4));
			}
			break;
		}
		BoxCollider boxCollider = base.gameObject.GetComponent<BoxCollider>();
		// The collider is reset to the same size on every redraw, whatever sprite was set.
		boxCollider.size = new Vector3(0.65f, 0.65f, 3f);
		m_HasMaterialChanged = false;
	}

	private void SetFxParticle()
	{
		foreach (GameObject go in m_NoStrong)
		{
			PlayerControls.ActiveGO(go, !m_IsStrong);
		}
		foreach (GameObject go in m_Strong)
		{
			PlayerControls.ActiveGO(go, m_IsStrong);
		}
	}
}
