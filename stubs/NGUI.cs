// Stand-in for NGUI 3.x's widgets, buttons, toggles, sliders, UICamera selection and EventDelegate
// lists: own code, written from the game's calls. Plain components that keep their values; nothing
// is drawn. alpha, color and width are properties, as HOTween tweens them by name.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public virtual float alpha { get; set; } = 1f;
}

public class UIWidget : UIRect
{
    public Color color { get; set; } = Color.white;
    public override float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
}

public abstract class UIBasicSprite : UIWidget { }

public class UISprite : UIBasicSprite
{
    public string spriteName { get; set; }
}

public class UITexture : UIBasicSprite { }

public class UILabel : UIWidget
{
    public string text { get; set; } = "";
}

public class UIPanel : UIRect
{
    public bool widgetsAreStatic;
}

public class UIAtlas : MonoBehaviour { }

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Hover }
    public Color defaultColor { get; set; } = Color.white;
    public State state { get; set; }
    public virtual void SetState(State state, bool instant) { this.state = state; }
}

public class UIButton : UIButtonColor
{
    string _normalSprite;
    /// <summary>The sprite shown in the Normal state; a UISprite on the same object takes it while Normal.</summary>
    public string normalSprite
    {
        get { return _normalSprite; }
        set
        {
            _normalSprite = value;
            UISprite sprite = gameObject != null ? GetComponent<UISprite>() : null;
            if (sprite != null && state == State.Normal) sprite.spriteName = value;
        }
    }

    /// <summary>Run when the button is clicked (NGUI's OnClick: a press and release on it).</summary>
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}

public class UIToggle : UIWidgetContainer
{
    /// <summary>The toggle whose onChange list is running.</summary>
    public static UIToggle current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool _value;

    public bool value
    {
        get { return _value; }
        set
        {
            if (_value == value) return;
            _value = value;
            UIToggle previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }

    /// <summary>A click flips the value.</summary>
    void OnClick() { if (enabled) value = !value; }

    [System.Obsolete("Use 'value' instead")]
    public bool isChecked { get { return value; } set { this.value = value; } }

    static void ResetStatics() { current = null; }
}

public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;
    public Transform thumb;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float _value = 1f;

    public float value
    {
        get { return _value; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (_value == v) return;
            _value = v;
            UIProgressBar previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }

    static void ResetStatics() { current = null; }
}

public class UISlider : UIProgressBar { }

public class UIPlaySound : MonoBehaviour
{
    /// <summary>Host-readable: how many times Play ran.</summary>
    public int playCount;
    public void Play() { playCount++; }
}

public class UICamera : MonoBehaviour
{
    static GameObject _selected;

    /// <summary>Changing it sends OnSelect(false) to the old object, then OnSelect(true) to the new one.</summary>
    public static GameObject selectedObject
    {
        get { return _selected; }
        set
        {
            if (_selected == value) return;
            GameObject old = _selected;
            _selected = value;
            if (old != null) old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
            if (_selected != null && _selected == value) value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
        }
    }

    static void ResetStatics() { _selected = null; }
}

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback _callback;

    public EventDelegate(Callback callback) { _callback = callback; }

    public void Execute() { if (_callback != null) _callback(); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list) if (d._callback == callback) return d;
        EventDelegate ed = new EventDelegate(callback);
        list.Add(ed);
        return ed;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list != null && list.RemoveAll(d => d._callback == callback) > 0;
    }

    /// <summary>Calls each callback in order; the list may change while it runs.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}
