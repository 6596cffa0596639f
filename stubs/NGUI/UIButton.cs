// Stand-in for NGUI's input classes: UIButton (onClick run by the OnClick message while enabled,
// with UIButton.current set), UIEventListener (delegates from the press and click messages),
// UICenterOnChild and EventDelegate.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    public bool Execute()
    {
        if (callback == null) return false;
        callback();
        return true;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate del in list)
        {
            if (del.callback == callback) return del;
        }
        var added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray()) del.Execute();
    }
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public Color defaultColor = Color.white;
    public Color hover = new Color(225 / 255f, 200 / 255f, 150 / 255f);
    public Color pressed = new Color(183 / 255f, 163 / 255f, 123 / 255f);
    public Color disabledColor = Color.grey;
    [SerializeField] bool mIsEnabled = true;

    /// <summary>A disabled button takes no clicks and shows its disabled colour.</summary>
    public bool isEnabled
    {
        // Here this is only the stored flag. In NGUI, isEnabled also depends on the component and
        // its collider being enabled, and the setter toggles that collider.
        get { return mIsEnabled; }
        set
        {
            mIsEnabled = value;
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null) widget.color = value ? defaultColor : disabledColor;
        }
    }

    void OnClick()
    {
        if (!mIsEnabled) return;
        UIButton previous = current;
        current = this;
        EventDelegate.Execute(onClick);
        current = previous;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
}

public class UICenterOnChild : MonoBehaviour
{
    public Action onFinished;
    GameObject mCenteredObject;

    public GameObject centeredObject { get { return mCenteredObject; } }

    public void CenterOn(Transform target)
    {
        // This stub centers at once and calls onFinished straight away. NGUI springs the scroll
        // view to the child and calls onFinished when the spring stops.
        mCenteredObject = target.gameObject;
        if (onFinished != null) onFinished();
    }
}
