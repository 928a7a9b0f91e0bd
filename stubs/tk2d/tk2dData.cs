// Stand-in for 2D Toolkit (tk2d): blank assets, as returned by Resources.Load(path, typeof(X)).
using System.Collections.Generic;

public class tk2dFontData : UnityEngine.Object
{
	public tk2dFontData()
	{
	}
}

public class tk2dSpriteCollectionData : UnityEngine.Object
{
	public tk2dSpriteCollectionData()
	{
	}
}

public class tk2dSpriteAnimationClip
{
	public string name;
}

// A blank animation library: it holds a blank clip for any name asked.
public class tk2dSpriteAnimation : UnityEngine.Object
{
	private readonly Dictionary<string, tk2dSpriteAnimationClip> m_Clips = new Dictionary<string, tk2dSpriteAnimationClip>();

	public tk2dSpriteAnimation()
	{
	}

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		tk2dSpriteAnimationClip clip;
		if (!m_Clips.TryGetValue(name, out clip))
		{
			clip = new tk2dSpriteAnimationClip { name = name };
			m_Clips[name] = clip;
		}
		return clip;
	}
}
