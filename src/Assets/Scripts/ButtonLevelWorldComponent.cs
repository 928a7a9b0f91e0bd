/*
 * Fills a level-select button with the localized level number, the saved points and star sprites
 * for its level. It reads the saved progress once in Start, but polls the parent frame every frame
 * to show or hide the lock sprite.
 */
using UnityEngine;

public class ButtonLevelWorldComponent : MonoBehaviour
{
	private const string FullStarSpriteName = "MenuLvlStarFull";

	private const string EmptyStarSpriteName = "MenuLvlStarEmpty";

	public tk2dTextMesh m_LevelText;

	public tk2dTextMesh m_PointsText;

	public int m_LevelIndex;

	public tk2dSprite m_LockSprite;

	public LevelFrameComponent m_LevelFrameComponent;

	public void Start()
	{
		m_LevelText.text = string.Format(LangComponent.control.GetString("LEVEL_N"), m_LevelIndex + 1);
		m_LevelText.font = LangComponent.control.m_FontLevel;
		m_PointsText.font = LangComponent.control.m_FontLevel;
		int levelPoints = PlayerControls.control.GetLevelPoints(m_LevelIndex, m_LevelFrameComponent.m_WorldId);
		// Points of 0 or less show as empty text.
		if (levelPoints > 0)
		{
			m_PointsText.text = PlayerControls.control.GetLevelPoints(m_LevelIndex, m_LevelFrameComponent.m_WorldId) + " " + LangComponent.control.GetString("PTS");
		}
		else
		{
			m_PointsText.text = string.Empty;
		}
		SetStars();
	}

	public void Update()
	{
		if (m_LevelFrameComponent.IsLevelLocked(m_LevelIndex))
		{
			if (!m_LockSprite.gameObject.activeSelf)
			{
				m_LockSprite.gameObject.SetActive(true);
			}
		}
		else if (m_LockSprite.gameObject.activeSelf)
		{
			m_LockSprite.gameObject.SetActive(false);
		}
	}

	private void SetStars()
	{
		Transform stars = base.transform.FindChild("Stars");
		int levelStars = PlayerControls.control.GetLevelStars(m_LevelIndex, m_LevelFrameComponent.m_WorldId);
		// Children 01 to 03 are full when levelStars reaches their index. For example, 2 stars
		// fills 01 and 02 and leaves 03 empty.
		for (int i = 1; i < 4; i++)
		{
			string spriteName = ((levelStars < i) ? EmptyStarSpriteName : FullStarSpriteName);
			stars.FindChild("0" + i).GetComponent<tk2dSprite>().SetSprite(spriteName);
		}
	}
}
