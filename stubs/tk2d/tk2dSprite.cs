// Stand-in for 2D Toolkit (tk2d): only the members that the game's scripts use.
// It draws nothing; it remembers what the game sets so that tests can read it back.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	// Name of the sprite last set with SetSprite(string).
	public string spriteName;

	public Color color { get; set; } = new Color(1, 1, 1, 1);

	public int SortingOrder { get; set; }

	public tk2dSpriteCollectionData Collection { get; set; }

	public int spriteId { get; set; }

	public void SetSprite(string name)
	{
		spriteName = name;
	}

	// A blank collection holds no sprites.
	public int GetSpriteIdByName(string name)
	{
		return -1;
	}

	public void Build()
	{
	}
}

public class tk2dClippedSprite : tk2dSprite
{
	public Rect ClipRect { get; set; } = new Rect(0, 0, 1, 1);
}
