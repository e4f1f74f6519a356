// Stand-in for NGUI's UIWidget, UILabel, UISprite, UIAtlas and UIPanel: each holds what it shows (text, sprite, alpha).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    private float _alpha = 1f;
    private int _width = 100;
    private int _height = 100;

    public float alpha
    {
        get { return _alpha; }
        set { _alpha = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// Both sizes are fixed at 100 and read-only in this stub, whereas NGUI's width and height can
    /// be set to resize the widget.
    /// </summary>
    public int width
    {
        get { return _width; }
    }

    public int height
    {
        get { return _height; }
    }
}

public class UILabel : UIWidget
{
    private string _text = "";

    public string text
    {
        get { return _text; }
        set { _text = value; }
    }
}

public class UISprite : UIWidget
{
    private UIAtlas _atlas;
    private string _spriteName;

    public UIAtlas atlas
    {
        get { return _atlas; }
        set { _atlas = value; }
    }

    public string spriteName
    {
        get { return _spriteName; }
        set { _spriteName = value; }
    }
}

public class UIAtlas : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
    private float _alpha = 1f;

    public float alpha
    {
        get { return _alpha; }
        set { _alpha = Mathf.Clamp01(value); }
    }
}
