/*
 * Sets the text font and the localized continue and help strings on the tutorial box labels at
 * Start.
 */
using UnityEngine;

public class TutoBoxController : MonoBehaviour 
{
	public tk2dTextMesh m_TextPlay;
	public tk2dTextMesh m_TextHelp;
	
	private void Start()
	{
		m_TextPlay.font = LangComponent.control.m_FontText;
		m_TextHelp.font = LangComponent.control.m_FontText;
		
		m_TextPlay.text = LangComponent.control.GetString("OBJECTIVE_CONTINUE");
		m_TextHelp.text = LangComponent.control.GetString("OBJECTIVE_HELP");
	}
}
