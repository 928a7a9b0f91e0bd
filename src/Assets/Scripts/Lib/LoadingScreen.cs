/*
 * Keeps one loading overlay alive across scene loads. The first instance stores itself in the
 * static field, and it and its parent transforms survive loads. Any later copy hides its own
 * screen and destroys itself. Showing turns the screen on and plays the tween forward. Hiding
 * plays the tween in reverse, and only when that finishes does HideFinished turn the screen off
 * and run the caller's callback.
 */
using UnityEngine;
using UnityEngine.Events;

public class LoadingScreen : MonoBehaviour
{
    public GameObject   screen;
    public ATweener     tween;

    private UnityAction _hideFinishedAction;

    internal static LoadingScreen instance = null;

    void Awake()
    {
        if (instance)
        {
            screen.SetActive(false);
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(instance);

        Transform[] children = instance.GetComponentsInParent<Transform>();
        foreach (Transform child in children)
        {
            DontDestroyOnLoad(child);
        }
        screen.SetActive(false);
    }

    public void ShowLoading(UnityAction a_action = null)
    {
        screen.SetActive(true);
        tween.Play(true, a_action);
    }

    public void HideLoading(UnityAction a_action = null)
    {
        // The callback is kept in a field because it runs later, from HideFinished, after the
        // screen is off. A second HideLoading call replaces it.
        _hideFinishedAction = a_action;
        tween.PlayReverse(false, HideFinished);
    }

    internal void HideFinished()
    {
        screen.SetActive(false);

        if (_hideFinishedAction != null)
        {
            _hideFinishedAction();
        }
    }
}
