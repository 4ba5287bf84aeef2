/*
 * An NGUI widget for one hex cell in one layer of the map. Enabling or disabling it adds it to or
 * removes it from HLHexagonMap's tables by layerType, row and column. UpdateForData builds a
 * config object of the matching Data class from the public fields, runs its Init and applies the
 * sprite names. It also adds or removes child widgets for bomb counts, timer digits and obstacle
 * sides. Start calls it once, and Update calls it every editor frame. Drag events pass the
 * IsNoTouch check and then go to hexagonMap with one tracked touch.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("HLTool/Hexagon/GridInMap")]
public class HGrid : UIWidgetContainer
{
    public HLHexagonMap hexagonMap;
    /// <summary>
    /// 格子所在地图row
    /// </summary>
    public int rowInMap = -1;
    /// <summary>
    /// 格子所在地图col
    /// </summary>
    public int colInMap = -1;


    public OEdgeType oEdgeType;
    public OBackType oBackType;
    /// <summary>
    /// oBackType1 is the target background during an item flip; None means no flip is running.
    /// </summary>
    [HideInInspector]
    public OBackType oBackType1;
    public OColorType oColorType;
    public OObjectType oObjectType;
    public OObstacleType oObstacleType;

    /// <summary>
    /// layerType selects both the map table this grid is stored in and the branch UpdateForData
    /// takes.
    /// </summary>
    [HideInInspector]
    public HLHexagonMap.LayerType layerType;

    [HideInInspector]
    public OColorType oColorType1;

    // 阻挡层新添加属性
    /// <summary>
    /// 阻挡方向
    /// </summary>
    public bool[] zuDang = new bool[6];
    /// <summary>
    /// 阻挡是否跟随旋转
    /// </summary>
    public bool zuDangIsRoution = false;

    #region object2layer新添加属性
    /// <summary>
    /// The count shown on a bomb's label. On a timer, its sign picks the B or Y sprite set and its
    /// absolute value picks the digit.
    /// </summary>
    public int zhaDanNum = 0;
    /// <summary>
    /// Passed to DataObject as mZhiBiIndex for OTypeBingKuai tiles on the object layer and for
    /// every tile on ObjectLayer2.
    /// </summary>
    public int bingKuaiIndex = 0; 
    #endregion

    /// <summary>
    /// While mIsMoveY is true, IsNoTouch blocks dragging.
    /// </summary>
    [HideInInspector]
    public bool mIsMoveY = false;

    /// <summary>
    /// mConfig is replaced by a new Data object on every UpdateForData call; XuanZhuan reads it as
    /// a DataObstacle.
    /// </summary>
    [HideInInspector]
    public BaseData mConfig;

    #region BackGround New
    [HideInInspector]
    public GameObject mLine;
    [HideInInspector]
    public GameObject mLineItem;
    [HideInInspector]
    public GameObject mLineItemShanGuang;
    #endregion

    #region New Prop

    /// <summary>
    /// 表示背景的两种平合
    /// </summary>
    [HideInInspector]
    public int mTransType = 0;

    #endregion

    /// <summary>
    /// 植壁会随着特殊物体转移方块
    /// 这里存储转移的方块种类
    /// </summary>
    public int mZhiBiIndex = 0;

    /// <summary>
    /// 表示方块正在清除中
    /// </summary>
    [HideInInspector]
    public int mClearStaus = 0;

    [HideInInspector]
    public bool mIsFlyDie = false;

    /// <summary>
    /// 植壁的清除时的类型
    /// </summary>
    [HideInInspector]
    public int mZhiBiClearIndex = -1;
    protected UIRoot mRoot;
    /// <summary>
    /// int.MinValue means no drag is tracked. Otherwise it holds the NGUI touch id that started the
    /// drag.
    /// </summary>
    protected int mTouchID = int.MinValue;
    /// <summary>
    /// Drag position relative to the screen centre, in UIRoot-adjusted units.
    /// </summary>
    protected Vector3 mMovePostion;

    protected UILabel mLabZhaDanNum;
    protected Transform mTimeNum;

    [HideInInspector]
    public bool mIsDouing = false;
    #region 左右方向特效
    /// <summary>
    /// Rotates the six zuDang side flags by one step: side 5 moves to 0 and side i-1 to i, so
    /// {T,F,F,F,F,F} becomes {F,T,F,F,F,F}. mConfig must hold a DataObstacle from an earlier
    /// UpdateForData; otherwise the cast or the field read throws.
    /// </summary>
    public void XuanZhuan()
    {
        if (layerType == HLHexagonMap.LayerType.ObstacleLayer)
        {
            if (((DataObstacle)mConfig).zuDangIsRoution == true)
            {
                bool[] zddata = new bool[6];
                zddata[0] = zuDang[5];
                for (int i = 1; i < 6; i++)
                {
                    zddata[i] = zuDang[i - 1];
                }
                // The new array replaces zuDang before UpdateForData copies it into a fresh config
                // and redraws the sides.
                zuDang = zddata;
                UpdateForData();
            }
        }
    }
    #endregion

    #region Unity生命方法
    /// <summary>
    /// Prefabs shared by every grid. Start loads them from the resource manager before its first
    /// UpdateForData.
    /// </summary>
    static GameObject mFab_ZhaDanLabel = null;
    static GameObject mFab_TimeNum;
    void OnEnable()
    {

        // A grid that still has the -1 defaults in rowInMap or colInMap is unplaced and stays out
        // of the map tables.
        if (rowInMap < 0 || colInMap < 0)
        {
            return;
        }
        HLHexagonMap.Add(layerType, rowInMap, colInMap, this);
    }

    void OnDisable()
    {
        if (rowInMap < 0 || colInMap < 0)
        {
            return;
        }
        HLHexagonMap.Remove(layerType, rowInMap, colInMap);
    }

    /// <summary>
    /// 根据数据更新表现
    /// </summary>
    public void UpdateForData()
    {
        switch (layerType)
        {
            case HLHexagonMap.LayerType.EdgeLayer:
                // A new config is built on every call, so the sprite always follows the grid's
                // current fields.
                mConfig = new DataEdge();
                ((DataEdge)mConfig).oEdgeType = oEdgeType;
                mConfig.Init();
                GetComponent<UISprite>().spriteName = ((DataEdge)mConfig).mSpriteName;
                break;
            case HLHexagonMap.LayerType.BgLayer:
                mConfig = new DataBack();
                ((DataBack)mConfig).oBackType = oBackType;
                ((DataBack)mConfig).mTransType = mTransType;
                mConfig.Init();
                GetComponent<UISprite>().spriteName = ((DataBack)mConfig).mSpriteName;
                break;
            case HLHexagonMap.LayerType.ObjectLayer:
                mConfig = new DataObject();
                ((DataObject)mConfig).mObjectType = oObjectType;
                ((DataObject)mConfig).mCurColorType = oColorType;
                if (oObjectType == OObjectType.OTypeBingKuai)
                {
                    ((DataObject)mConfig).mZhiBiIndex = bingKuaiIndex;
                }
                else
                {
                    ((DataObject)mConfig).mZhiBiIndex = mZhiBiIndex;
                }
                mConfig.Init();
                GetComponent<UISprite>().spriteName = ((DataObject)mConfig).mSpriteName;
                if (oObjectType == OObjectType.OTypeZhaDan)
                {
                    // A grid that changed from timer to bomb may still hold a TimeNum child; it is
                    // hidden rather than removed.
                    mTimeNum = transform.FindChild("TimeNum");
                    if (mTimeNum != null)
                    {
                        mTimeNum.gameObject.SetActive(false);
                    }

                    // Any existing child label is reused. A label is created from the shared
                    // prefab only when none exists, so repeated calls don't stack labels.
                    mLabZhaDanNum = GetComponentInChildren<UILabel>();
                    if (mLabZhaDanNum == null)
                    {
                        GameObject obj = NGUITools.AddChild(gameObject, mFab_ZhaDanLabel);
                        obj.transform.localPosition = new Vector3(-3, -4, 0);
                        obj.GetComponent<UIWidget>().depth = 3;
                        mLabZhaDanNum = obj.GetComponent<UILabel>();
                    }
                    mLabZhaDanNum.text = zhaDanNum.ToString();
                }
                else if(oObjectType == OObjectType.OTypeTimer)
                {
                    // A timer tile blanks a leftover bomb label instead of removing it.
                    mLabZhaDanNum = GetComponentInChildren<UILabel>();
                    if (mLabZhaDanNum != null)
                    {
                        mLabZhaDanNum.text = string.Empty;
                    }
                    mTimeNum = transform.FindChild("TimeNum");
                    if (mTimeNum == null)
                    {
                         mTimeNum = NGUITools.AddChild(this.gameObject, mFab_TimeNum).transform;
                         mTimeNum.name = "TimeNum";
                        mTimeNum.localPosition = new Vector3(-2, 0, 0);
                        mTimeNum.GetComponent<UIWidget>().depth = 3;
                    }
                   
                    // The sign picks the sprite set and the absolute value the digit: -3 gives
                    // B_00 and B_03, and 2 gives Y_00 and Y_02. A value above 9 gives a name such
                    // as Y_012.
                    if (zhaDanNum < 0)
                    {
                        mTimeNum.FindChild("+-").GetComponent<UISprite>().spriteName = "B_00";
                        mTimeNum.FindChild("123").GetComponent<UISprite>().spriteName = "B_0" + Mathf.Abs(zhaDanNum);
                    }
                    else
                    {
                        mTimeNum.FindChild("+-").GetComponent<UISprite>().spriteName = "Y_00";
                        mTimeNum.FindChild("123").GetComponent<UISprite>().spriteName = "Y_0" + Mathf.Abs(zhaDanNum);
                    }
                    mTimeNum.FindChild("+-").GetComponent<UISprite>().depth = 3;
                    mTimeNum.FindChild("123").GetComponent<UISprite>().depth = 3;
                }

                break;

            case HLHexagonMap.LayerType.ObjectLayer2:
                // ObjectLayer2 always takes bingKuaiIndex, whatever the object type.
                mConfig = new DataObject();
                ((DataObject)mConfig).mObjectType = oObjectType;
                ((DataObject)mConfig).mCurColorType = oColorType;
                ((DataObject)mConfig).mZhiBiIndex = bingKuaiIndex;
                mConfig.Init();
                GetComponent<UISprite>().spriteName = ((DataObject)mConfig).mSpriteName;
                break;
            case HLHexagonMap.LayerType.ObstacleLayer:
                mConfig = new DataObstacle();
                ((DataObstacle)mConfig).mObstacleType = oObstacleType;
                // With an empty flag array, Init is skipped and no side sprites change.
                if (zuDang.Length == 0)// 没有数据跳过
                {

                }
                else
                {
                    for (int i = 0; i < 6; i++)
                    {
                        ((DataObstacle)mConfig).bian[i] = zuDang[i];
                    }
                    ((DataObstacle)mConfig).zuDangIsRoution = zuDangIsRoution;
                    mConfig.Init();

                    UISprite src = GetComponent<UISprite>();
                    Transform myTrans = GetComponent<Transform>();
                    // The base sprite is cleared so only the side children are visible.
                    src.spriteName = string.Empty;
                    for (int i = 0; i < 6; i++)
                    {
                        // Each side lives in a child named bian0 to bian5. It is looked up by name
                        // on every call, so it is reused rather than duplicated.
                        Transform zudang = myTrans.FindChild("bian" + i);
                        if (((DataObstacle)mConfig).bian[i])// 区分哪一边可以阻挡
                        {
                            if (zudang != null)
                            {
                                zudang.GetComponent<UISprite>().spriteName = ((DataObstacle)mConfig).mSpriteName[i];
                            }
                            else
                            {
                                // 新建阻挡片
                                UISprite newsp = NGUITools.AddWidget<UISprite>(gameObject);
                                newsp.type = UIBasicSprite.Type.Simple;
                                newsp.name = "bian" + i;
                                // Placed one depth above the base sprite and on the same atlas, so
                                // the side draws over the cell.
                                newsp.depth = src.depth + 1;

                                newsp.atlas = src.atlas;
                                newsp.spriteName = ((DataObstacle)mConfig).mSpriteName[i];
                                newsp.width = 140;
                                newsp.height = 121;
                                newsp.MakePixelPerfect();
                            }
                        }
                        else
                        {
                            if (zudang != null)
                            {
                                // Unity's Destroy cannot be called outside play mode. This branch
                                // also runs from the editor-time Update, so DestroyImmediate is
                                // used there.
                                if (!Application.isPlaying)
                                {
                                    DestroyImmediate(zudang.gameObject);

                                }
                                else
                                {
                                    Destroy(zudang.gameObject);
                                }
                            }
                        }
                    } 
                }
                break;
            default:
                break;
        }
    }

    void Start()
    {
        // Loads the shared prefabs before the first UpdateForData, which the bomb branch needs for
        // mFab_ZhaDanLabel.
        mFab_ZhaDanLabel = GameManager.I._ResManager["ZhaDanLabel"];
        mFab_TimeNum = GameManager.I._ResManager["TimeNum"];
        UpdateForData();
    }

    void Update()
    {
        // With ExecuteInEditMode, this refreshes the look every editor frame so inspector edits
        // show at once. In play mode, a field change needs an explicit UpdateForData call.
        if (!Application.isPlaying)
        {
            UpdateForData();
        }
    }
    #endregion
    #region 拖动事件相应
    void OnDragStart()
    {
        // Ignored while the grid is disabled or while another touch already owns it.
        if (!enabled || mTouchID != int.MinValue)
        {
            return;
        }
        // A blocked tile leaves mTouchID unset, so the OnDrag and OnDragEnd that follow for that
        // touch return early.
        if (!IsNoTouch())
        {
            hexagonMap.OnGridStart(this);
            mTouchID = UICamera.currentTouchID;
            mRoot = NGUITools.FindInParents<UIRoot>(transform.parent);
            // Converts the touch to a centre-origin position scaled by the UIRoot factor. On a
            // 1280 by 720 screen, a touch at (740, 360) with factor 1 gives (100, 0).
            mMovePostion = new Vector3(
                (UICamera.currentTouch.pos.x - Screen.width / 2f) * mRoot.pixelSizeAdjustment,
                (UICamera.currentTouch.pos.y - Screen.height / 2f) * mRoot.pixelSizeAdjustment);

        }
    }

    void OnDrag(Vector2 delta)
    {
        // Only the touch that started the drag moves it. mRoot was set together with mTouchID, so
        // it is valid here.
        if (!enabled || mTouchID != UICamera.currentTouchID)
        {
            return;
        }
        if (!IsNoTouch())
        {
            // Deltas are scaled by the same UIRoot factor, so the accumulated position stays in
            // the same units as the start.
            mMovePostion += (Vector3)delta * mRoot.pixelSizeAdjustment;
            hexagonMap.OnGridMove(this, mMovePostion);
        }
    }

    void OnDragEnd()
    {
        if (!enabled || mTouchID != UICamera.currentTouchID)
        {
            return;
        }
        if (!IsNoTouch())
        {
            hexagonMap.OnGridEnd(this);
        }
        // The chain ends only while the tile is still touchable, but the touch is released even
        // if the tile became blocked mid-drag.
        mTouchID = int.MinValue;
    }
    #endregion

    /// <summary>
    /// 不能触摸
    /// </summary>
    /// <returns></returns>
    public bool IsNoTouch()
    {
        // Blocks dragging for the listed fixed object types, for tiles being cleared and while
        // mIsMoveY is set. It is stricter than IsNoMove, which still reports OTypeYaoShi and
        // OTypeShiKuai2 as movable and ignores both flags.
        if (oObjectType == OObjectType.OTypeShiKuai ||
            oObjectType == OObjectType.OTypeWangGe ||
            oObjectType == OObjectType.OTypeYaoShi ||
            oObjectType == OObjectType.OTypeZhuanQiang||
            oObjectType == OObjectType.OTypeSuoTou||
            oObjectType == OObjectType.OTypeBingKuai||
            oObjectType == OObjectType.OTypeShiKuai2||
            mClearStaus != 0||
            mIsMoveY)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 不能被交换
    /// </summary>
    /// <returns></returns>
    public bool IsNoMove()
    {
        // Checks the object type only, so a tile being cleared or moving is still reported as
        // movable here.
        if (oObjectType == OObjectType.OTypeShiKuai ||
          oObjectType == OObjectType.OTypeWangGe ||
          oObjectType == OObjectType.OTypeZhuanQiang ||
          oObjectType == OObjectType.OTypeSuoTou||
          oObjectType == OObjectType.OTypeBingKuai )
        {
            return true;
        }
        return false;
    }
}
