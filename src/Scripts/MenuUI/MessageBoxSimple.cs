/*
 * Applies the current language's text font to the message label at Start.
 */
using UnityEngine;

public class MessageBoxSimple : MonoBehaviour 
{
	public tk2dTextMesh m_Message;
	
	private void Start()
	{
		m_Message.font = LangComponent.control.m_FontText;
	}
}
