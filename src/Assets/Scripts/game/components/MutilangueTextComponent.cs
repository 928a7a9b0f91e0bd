/*
 * On Start, sets the mesh text to the translated string for m_LangueKey and applies the shared
 * level font.
 */
using UnityEngine;

public class MutilangueTextComponent : MonoBehaviour {

	public tk2dTextMesh m_Mesh;
	public LangComponent m_LangComponent;

    public string m_LangueKey;
	// Use this for initialization
	void Start () {
        m_Mesh.text = m_LangComponent.GetString(m_LangueKey);
		m_Mesh.font = LangComponent.control.m_FontLevel;
	}
}
