/*
 * Calls the Prime31 PlayGameServices authentication when OnInit runs.
 */
using UnityEngine;

public class PlayServiceComponent : MonoBehaviour
{
    public void OnInit()
    {
        Prime31.PlayGameServices.authenticate();
    }
}
