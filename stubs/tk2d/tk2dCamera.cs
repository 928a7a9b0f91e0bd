// Stand-in for 2D Toolkit (tk2d): only the members that the game's scripts use.
using UnityEngine;

public class tk2dCameraSettings
{
	public Rect rect = new Rect(0, 0, 1, 1);
}

public class tk2dCamera : MonoBehaviour
{
	private readonly tk2dCameraSettings m_Settings = new tk2dCameraSettings();

	public tk2dCameraSettings CameraSettings
	{
		get { return m_Settings; }
	}
}
