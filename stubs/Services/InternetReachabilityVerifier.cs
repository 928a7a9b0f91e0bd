// Stand-in for the InternetReachabilityVerifier asset (a scene MonoBehaviour in Unity): a plain
// class created on first access whose status follows Application.internetReachability.
using UnityEngine;

public class InternetReachabilityVerifier
{
    public enum Status
    {
        Offline,
        PendingVerification,
        Error,
        NetVerified
    }

    private static InternetReachabilityVerifier s_Instance;

    public static InternetReachabilityVerifier Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new InternetReachabilityVerifier();
            }
            return s_Instance;
        }
    }

    private InternetReachabilityVerifier()
    {
    }

    public Status status
    {
        get
        {
            return Application.internetReachability != NetworkReachability.NotReachable ? Status.NetVerified : Status.Offline;
        }
    }
}
