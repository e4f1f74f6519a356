// Stand-in for NGUI's UITweener, TweenAlpha, TweenScale and TweenPosition: playing a tween sets its end state at once.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    public void PlayForward()
    {
        SetValue(true);
    }

    public void PlayReverse()
    {
        SetValue(false);
    }

    public void ResetToBeginning()
    {
        SetValue(false);
    }

    // Sets the tweened value to `to` (atEnd) or to `from`.
    protected abstract void SetValue(bool atEnd);
}

/// <summary>Fades the UIPanel (or else the UIWidget) on its own object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 0f;
    public float to = 1f;

    protected override void SetValue(bool atEnd)
    {
        float value = atEnd ? to : from;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.alpha = value;
            return;
        }
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = value;
        }
    }
}

/// <summary>Scales its object's transform; left with from == to (not set up) it keeps the current scale.</summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void SetValue(bool atEnd)
    {
        if (from != to)
        {
            transform.localScale = atEnd ? to : from;
        }
    }
}

/// <summary>Moves its object's transform; left with from == to (not set up) it keeps the current position.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;

    protected override void SetValue(bool atEnd)
    {
        if (from != to)
        {
            transform.localPosition = atEnd ? to : from;
        }
    }
}
