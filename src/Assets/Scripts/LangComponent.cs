/*
 * Keeps one localization object alive across scene loads. The first instance to wake becomes the
 * static control, survives later loads, and picks a string table and three fonts from the device's
 * system language. Later instances destroy themselves. Other scripts read control.GetString and
 * the font fields, so they rely on that first Awake having run.
 */
using System;
using UnityEngine;

public class LangComponent : MonoBehaviour
{
	public static LangComponent control;

	private Lang m_LangClass;

	public tk2dFontData m_FontText;

	public tk2dFontData m_FontTitle;

	public tk2dFontData m_FontLevel;

	private void Awake()
	{
		// Init runs only on this branch, so the table and fonts are loaded once, for the first
		// instance.
		if (control == null)
		{
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			control = this;
			Init();
		}
		else if (control != this)
		{
			// Any later instance is removed so that every reader shares the first instance's table
			// and fonts.
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void Init()
	{
		// Each listed language loads the table of the same name under "lang". Any other language,
		// such as Swedish, falls back to English.
		switch (Application.systemLanguage)
		{
		case SystemLanguage.French:
			m_LangClass = new Lang("lang", "French");
			break;
		case SystemLanguage.Italian:
			m_LangClass = new Lang("lang", "Italian");
			break;
		case SystemLanguage.English:
			m_LangClass = new Lang("lang", "English");
			break;
		case SystemLanguage.German:
			m_LangClass = new Lang("lang", "German");
			break;
		case SystemLanguage.Spanish:
			m_LangClass = new Lang("lang", "Spanish");
			break;
		case SystemLanguage.Dutch:
			m_LangClass = new Lang("lang", "Dutch");
			break;
		case SystemLanguage.Portuguese:
			m_LangClass = new Lang("lang", "Portuguese");
			break;
		case SystemLanguage.Russian:
			m_LangClass = new Lang("lang", "Russian");
			break;
		case SystemLanguage.Chinese:
			m_LangClass = new Lang("lang", "Chinese");
			break;
		case SystemLanguage.Japanese:
			m_LangClass = new Lang("lang", "Japanese");
			break;
		case SystemLanguage.Korean:
			m_LangClass = new Lang("lang", "Korean");
			break;
		default:
			m_LangClass = new Lang("lang", "English");
			break;
		}
		// Fonts use a separate grouping. Japanese, Russian and Chinese share one set, Korean has
		// its own, and every other language, including the English fallback, gets the Latin set.
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Japanese:
		case SystemLanguage.Russian:
		case SystemLanguage.Chinese:
			// control is the same object as this here, because Init is called only after the
			// assignment in Awake.
			control.m_FontText = Resources.Load("FontsSpriteCollection Data/Text_CJR Data", typeof(tk2dFontData)) as tk2dFontData;
			control.m_FontTitle = Resources.Load("FontsSpriteCollection Data/Title_CJR Data", typeof(tk2dFontData)) as tk2dFontData;
			control.m_FontLevel = Resources.Load("FontsSpriteCollection Data/Level_CJR Data", typeof(tk2dFontData)) as tk2dFontData;
			break;
		case SystemLanguage.Korean:
			control.m_FontText = Resources.Load("FontsSpriteCollection Data/Text_K Data", typeof(tk2dFontData)) as tk2dFontData;
			control.m_FontTitle = Resources.Load("FontsSpriteCollection Data/Title_K Data", typeof(tk2dFontData)) as tk2dFontData;
			control.m_FontLevel = Resources.Load("FontsSpriteCollection Data/Level_K Data", typeof(tk2dFontData)) as tk2dFontData;
			break;
		default:
			control.m_FontText = Resources.Load("FontsSpriteCollection Data/Text_Latin data", typeof(tk2dFontData)) as tk2dFontData;
			control.m_FontTitle = Resources.Load("FontsSpriteCollection Data/Title_Latin data", typeof(tk2dFontData)) as tk2dFontData;
			control.m_FontLevel = Resources.Load("FontsSpriteCollection Data/Level_Latin data", typeof(tk2dFontData)) as tk2dFontData;
			break;
		}
	}

	private void Start()
	{
	}

	public string GetString(string key)
	{
		// Any exception from the lookup is logged with its key and yields an empty string, so the
		// caller shows blank text rather than failing.
		string result = string.Empty;
		try
		{
			result = m_LangClass.GetString(key);
		}
		catch
		{
			Debug.LogError("Crash when getting localization : " + key);
		}
		return result;
	}
}
