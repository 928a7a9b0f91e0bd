/*
 * Sets fonts on the objectives box labels at Start: the title gets the language's title font, and
 * the play and both unlock labels get the text font.
 */
using UnityEngine;

public class ObjectivesBoxController : MonoBehaviour 
{
	public tk2dTextMesh m_TextPlay;
	public tk2dTextMesh m_TextTitle;
	public tk2dTextMesh m_TextUnlockLevel;
	public tk2dTextMesh m_TextUnlockWorld;
	
	private void Start()
	{
		m_TextPlay.font = LangComponent.control.m_FontText;
		m_TextTitle.font = LangComponent.control.m_FontTitle;
		m_TextUnlockLevel.font = LangComponent.control.m_FontText;
		m_TextUnlockWorld.font = LangComponent.control.m_FontText;
	}
}
