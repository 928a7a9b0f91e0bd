/*
 * Shows and hides UI panels either instantly or with a 0.3 second scale tween, and keeps a dark
 * backdrop sprite sorted just behind the topmost panel. Animated shows push the panel onto history
 * and place the backdrop under it. Animated hides pop the panel at once, and when the shrink tween
 * ends the panel is deactivated and the backdrop is either hidden or re-sorted behind the last
 * panel still in history. Immediate show and hide go through PlayerControls.ActiveGO and leave
 * history and the backdrop alone here.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class AHudController : MonoBehaviour 
{
    public tk2dSprite m_darkScreen;

    /// <summary>
    /// Panels opened by transition, in opening order; the last entry is the one the backdrop is
    /// sorted behind.
    /// </summary>
    protected List<GameObject> history = new List<GameObject>();

    protected virtual void Start()
    {
        m_darkScreen.enabled = false;
    }

    /// <summary>
    /// View
    /// </summary>
    internal void ShowUI(GameObject goUi, bool value, bool a_isImmediate = false)
    {
        if (!a_isImmediate)
        {
            // Skipping a panel already in the requested state keeps it from being added to history
            // twice and avoids replaying its tween.
            if (value != goUi.activeSelf)
            {
                PlayTransition(value, goUi);
            }
        }
        else
        {
            PlayerControls.ActiveGO(goUi, value);
        }
    }

    /// <summary>
    /// Animation
    /// </summary>
    protected void PlayTransition(bool a_value, GameObject a_go)
    {
        if (a_value)
        {
            history.Add(a_go);
            OrderLayer(a_go);

            a_go.SetActive(true);
            // Starting from zero width and height, keeping z at 1, lets the tween grow the panel
            // to full size.
            a_go.transform.localScale = new Vector3(0, 0, 1);
            LeanTween.scale(a_go, new Vector3(1, 1, 1), 0.3f).setEase(LeanTweenType.easeInSine);

            m_darkScreen.gameObject.SetActive(true);
            m_darkScreen.color = new Color(0, 0, 0, 1);
        }
        else
        {
            // Removed before the tween runs, so AnimationFinished already sees the remaining
            // stack.
            history.Remove(a_go);
            LeanTween.scale(a_go, new Vector3(0, 0, 1), 0.3f).setEase(LeanTweenType.easeOutSine).setOnComplete(this.AnimationFinished, a_go);
        }
    }

    /// <summary>
    /// Takes the lowest SortingOrder among all sprites and text meshes under the panel, inactive
    /// ones included, and puts the backdrop one below it at the panel's z; for orders 5, 3 and 4
    /// the backdrop gets 2, and with no children it gets -2.
    /// </summary>
    private void OrderLayer(GameObject a_go)
    {
        int minOrder = -1;

        tk2dSprite[] sprites = a_go.GetComponentsInChildren<tk2dSprite>(true);
        foreach (tk2dSprite sprite in sprites)
        {
            if (minOrder == -1 || minOrder > sprite.SortingOrder)
            {
                minOrder = sprite.SortingOrder;
            }
        }

        tk2dTextMesh[] texts = a_go.GetComponentsInChildren<tk2dTextMesh>(true);
        foreach (tk2dTextMesh text in texts)
        {
            if (minOrder == -1 || minOrder > text.SortingOrder)
            {
                minOrder = text.SortingOrder;
            }
        }

        m_darkScreen.SortingOrder = minOrder - 1;
        m_darkScreen.transform.position = new Vector3(m_darkScreen.transform.position.x, m_darkScreen.transform.position.y, a_go.transform.position.z);
    }

    protected void AnimationFinished(object a_go)
    {
        (a_go as GameObject).SetActive(false);

        // With no panel left the backdrop goes away; otherwise it moves behind the new topmost
        // panel.
        if (history.Count == 0)
        {
            m_darkScreen.gameObject.SetActive(false);
        }
        else
        {
            OrderLayer(history[history.Count - 1]);
        }
    }
}
