// Stand-in for 2D Toolkit (tk2d): only the members that the game's scripts use.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; } = "";

	public tk2dFontData font { get; set; }

	public Vector3 scale { get; set; } = new Vector3(1, 1, 1);

	public int SortingOrder { get; set; }
}
