// Stand-in for NGUI's UIButton, UIToggle, UIProgressBar, UISlider and UIPopupList: each holds its state (enabled, checked, value).
using UnityEngine;

public class UIButton : MonoBehaviour
{
    private bool _isEnabled = true;

    public bool isEnabled
    {
        get { return _isEnabled; }
        set { _isEnabled = value; }
    }
}

public class UIToggle : MonoBehaviour
{
    private bool _value;

    public bool value
    {
        get { return _value; }
        set { _value = value; }
    }

    public void Set(bool state)
    {
        _value = state;
    }
}

public class UIProgressBar : MonoBehaviour
{
    private float _value = 1f;

    public float value
    {
        get { return _value; }
        set { _value = Mathf.Clamp01(value); }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIPopupList : MonoBehaviour
{
}
