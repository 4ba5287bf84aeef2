// Stands in for NGUI's UIButton: a clickable button (UICamera.Click runs its onClick); a disabled button takes no clicks.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
    // The button whose click is being handled.
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] bool mIsEnabled = true;
    [SerializeField] string mNormalSprite;

    public virtual bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set { mIsEnabled = value; }
    }

    // The sprite shown when the button is idle: the object's own sprite is set to it.
    public string normalSprite
    {
        get
        {
            if (mNormalSprite == null)
            {
                UISprite sprite = NGUITools.GetExisting<UISprite>(gameObject);
                if (sprite != null) return sprite.spriteName;
            }
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            UISprite sprite = NGUITools.GetExisting<UISprite>(gameObject);
            if (sprite != null) sprite.spriteName = value;
        }
    }
}
