// Stand-in for Prime31's FacebookAndroid (Facebook plug-in for Android): prints its initialisation.
using UnityEngine;

namespace Prime31
{
    public static class FacebookAndroid
    {
        public static void init(bool printDebug)
        {
            Debug.Log("Facebook: init(" + printDebug + ")");
        }
    }
}
