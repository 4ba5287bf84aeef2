/// <summary>
/// Turns a grid's type enums into sprite names: each subclass's Init switches on its enum and sets
/// mSpriteName, and leaves it unset for None or unlisted values. Every instance, including the
/// base, takes a uuid from one shared static counter.
/// </summary>
public class BaseData
{
    /// <summary>
    /// Each new instance takes the counter's current value, so ids run 0, 1, 2 across all
    /// subclasses together.
    /// </summary>
    public int uuid = mCount++;
    static int mCount = 0;
    public virtual void Init() 
    { }
}



/// <summary>
/// 边界数据
/// </summary>
public class DataEdge : BaseData
{
    public OEdgeType oEdgeType;
    public string mSpriteName;

    public override void Init()
    {
        switch (oEdgeType)
        {
            case OEdgeType.None:
                break;
            case OEdgeType.OEdge:
                mSpriteName = "coll";
                break; 
            default:
                break;
        }
    }
}

/// <summary>
/// 背景数据
/// </summary>
public class DataBack : BaseData
{
    public OBackType oBackType;
    public string mSpriteName;

    public int mTransType;

    public override void Init()
    {
        switch (oBackType)
        {
            case OBackType.None:
                break;
            case OBackType.OBackBlue:
                mSpriteName = "bg_blue";
                break;
            case OBackType.OBackBlue1:
                mSpriteName = "bluebk";
                break;
            case OBackType.OBackYello:
                mSpriteName = "bg_yellow"; 
                break;
            case OBackType.OBackTrans:
                // A transition background uses the blue sprite when mTransType is 0 and the yellow
                // one for any other value.
                mSpriteName = mTransType == 0 ? "bg_jiaoti_blue" : "bg_jiaoti_yellow";
                break;
            default:
                break;
        }
    }
}
