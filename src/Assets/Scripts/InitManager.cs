using UnityEngine;

public class InitManager : MonoBehaviour
{
/// <summary>
/// Unity runs Start once, before this object's first frame update.
/// </summary>
void Start()
    {
        AdsManager.Instance.Init();

        Prime31.FlurryAnalytics.startSession("YOUR_FLURRY_API_KEY");

        Prime31.FacebookAndroid.init(true);
    }
}
