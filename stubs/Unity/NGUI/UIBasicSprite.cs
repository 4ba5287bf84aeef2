// Stands in for NGUI's UIBasicSprite: the base of sprites and textures (how the picture fills the widget).
using UnityEngine;

public class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple = 0,
    }

    [SerializeField] Type mType = Type.Simple;

    public virtual Type type
    {
        get { return mType; }
        set { mType = value; }
    }
}
