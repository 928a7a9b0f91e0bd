using UnityEngine;

// iOS Game Center counterpart of PlayServiceComponent; nothing calls it on Android.
public class GameCenterComponent : MonoBehaviour
{
}
