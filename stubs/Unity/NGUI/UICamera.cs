// Stands in for NGUI's UICamera: the UI input; here the host hands in clicks (Click) and the touch that drag messages read.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        // Screen position in pixels.
        public Vector2 pos;
    }

    // The touch being handled; set by the host before it sends drag messages.
    public static int currentTouchID = -1;
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    // What an NGUI click on go does: nothing when go is inactive or its button is disabled;
    // otherwise its toggle flips, then with UIButton.current / UIEventTrigger.current set to go's
    // components, the button's onClick, the listener's onClick and the trigger's onClick run and
    // "OnClick" is sent to go's scripts; current is cleared after. False when nothing was clicked.
    public static bool Click(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        // A blank placeholder clicked as a button is given one, as its missing art would have had.
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && !button.isEnabled) return false;

        UIToggle toggle = NGUITools.GetExisting<UIToggle>(go);
        if (toggle != null) toggle.value = !toggle.value;

        UIEventListener listener = NGUITools.GetExisting<UIEventListener>(go);
        UIEventTrigger trigger = NGUITools.GetExisting<UIEventTrigger>(go);
        UIButton.current = button;
        UIEventTrigger.current = trigger;
        if (button != null) EventDelegate.Execute(button.onClick);
        if (listener != null && listener.onClick != null) listener.onClick(go);
        if (trigger != null) EventDelegate.Execute(trigger.onClick);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        UIButton.current = null;
        UIEventTrigger.current = null;
        return true;
    }
}
