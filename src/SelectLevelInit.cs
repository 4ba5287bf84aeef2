/*
 * Builds the level selection pages at start and scrolls to the page holding Global.nLevel. For
 * each of itemCount pages it clones a page prefab into the grid and fills rowInItem × colInItem
 * slots with an unlocked or a locked level button. Both kinds send clicks to the object named
 * Camera. The first Update recenters the grid once. UpdateLevel later swaps one locked button for
 * an unlocked one, and UpdateMoveFlag flips the arrow sprites for a page index.
 */
using UnityEngine;

public class SelectLevelInit : MonoBehaviour {   

    public int itemCount = 10;
    public int rowInItem = 3;
    public int colInItem = 3;
    public int itemWidth = 510;

    UIGrid mGrid;
    UISprite mLeft;
    UISprite mRight;

    GameObject mFabItem;
    GameObject mFabItemSub;
    GameObject mFabItemSubLock;

    UIScrollView mScrollView;

    float oldtime;
    bool ok;

    void Start()
    {
        // These children and objects must exist when Start runs; if any is missing, the
        // GetComponent call on the null result throws.
        mGrid = transform.FindChild("UIGrid").GetComponent<UIGrid>();
        mLeft = GameObject.Find("spr_Win/spr_left").GetComponent<UISprite>();
        mRight = GameObject.Find("spr_Win/spr_right").GetComponent<UISprite>();
        mScrollView = this.GetComponent<UIScrollView>();
        

        Vector3 pos;
        // Top-left slot of every page; slots are 165 apart in both directions.
        pos.x = -164;
        pos.y = 122;
        pos.z = 0;

        int levelId = 0;
        // row and col carry over between pages and wrap, so each page starts again at its top-left
        // slot.
        int row = 0;
        int col = 0;

        mFabItem = Resources.Load("prfab/item") as GameObject;
        mFabItemSub = Resources.Load("prfab/item_sub") as GameObject;
        mFabItemSubLock = Resources.Load("prfab/item_sub_lock") as GameObject;

        GameObject child;
        GameObject level;
        UILabel label;

        for (int p = 1; p <= itemCount; p++)
        {
            // Renaming the loaded prefab before each clone gives names such as item3(Clone), which
            // UpdateLevel looks up.
            mFabItem.name = "item" + p;
            child = NGUITools.AddChild(mGrid.gameObject, mFabItem);

            for (int i = 1; i <= rowInItem * colInItem; i++)
            {
                // Trace with 3 × 3 slots: slots 1–3 use row 0, slot 4 resets col and moves to row
                // 1, and slot 7 moves to row 2. Slot 1 of the next page wraps row 3 back to 0.
                if (col >= colInItem)
                {
                    col = 0;
                    row++;
                }
                if (row >= rowInItem)
                {
                    row = 0;
                }

                Vector3 localPos = pos;
                localPos.x += col * 165;
                localPos.y -= row * 165;
                col++;

                // Levels are numbered on from page to page, e.g. with 3×3 slots page 2 slot 1 is 10.
                levelId = (p - 1) * rowInItem * colInItem + i;
                // Levels above Global.nLevel get the locked prefab, whose click goes to
                // OnSelectLevelLockClick instead.
                if (levelId <= Global.nLevel)
                {
                    level = NGUITools.AddChild(child, mFabItemSub);
                    level.name = "level" + levelId;
                    level.transform.localPosition = localPos;

                    label = level.transform.FindChild("txt_1").GetComponent<UILabel>();
                    label.text = levelId.ToString();
                    label = level.transform.FindChild("txt_2").GetComponent<UILabel>();
                    label.text = levelId.ToString();

                    UIButtonMessage callback = level.GetComponent<UIButtonMessage>();
                    // The click target is looked up by name for every slot, and both prefabs must
                    // carry a UIButtonMessage.
                    callback.target = GameObject.Find("Camera");
                    callback.functionName = "OnSelectLevelClick";
                }
                else
                {                   
                    level = NGUITools.AddChild(child, mFabItemSubLock);
                    level.name = "level" + levelId;
                    level.transform.localPosition = localPos;

                    label = level.transform.FindChild("txt_1").GetComponent<UILabel>();
                    label.text = levelId.ToString();
                    label = level.transform.FindChild("txt_2").GetComponent<UILabel>();
                    label.text = levelId.ToString();

                    UIButtonMessage callback = level.GetComponent<UIButtonMessage>();
                    callback.target = GameObject.Find("Camera");
                    callback.functionName = "OnSelectLevelLockClick";
                }
            }
        }

        // Integer division already truncates: with 9 slots, level 10 gives page 1 and level 9
        // gives page 0.
        int index = Mathf.FloorToInt((Global.nLevel - 1) / (rowInItem * colInItem));

        Vector3 target = mScrollView.panel.cachedTransform.localPosition;
        // Moves the panel left by one itemWidth per page, e.g. -510 for page 1.
        target.x = -itemWidth * index;
        mScrollView.MoveRelative(target);

        oldtime = Time.time;
    }

    void Update()
    {
        // Recentering waits for the first Update, after Start has created the grid children, and
        // then runs only once.
        if (!ok)
        {
            ok = true;
            print(Time.time - oldtime);
            mGrid.GetComponent<_UICenterOnChild>().Recenter();
        }
    }

    void UpdateMoveFlag(int index)
    {
        print(index);

        if (mLeft != null)
        {
            Vector3 temp = mLeft.transform.localScale;
            // On page 0 the left arrow shows the left sprite as it is; on later pages it shows the
            // right sprite, mirrored by a negative x scale.
            if (index <= 0)
            {
                mLeft.spriteName = "left";                
                temp.x = 1;
                mLeft.transform.localScale = temp;
            }
            else
            {
                mLeft.spriteName = "right";                
                temp.x = -1;
                mLeft.transform.localScale = temp;
            }
        }

        if (mRight != null)
        {
            Vector3 temp = mRight.transform.localScale;
            // Index 9 is the last page for the default itemCount of 10; from there on, the right
            // arrow shows the left sprite mirrored.
            if (index >= 9)
            {
                mRight.spriteName = "left";
                temp.x = -1;
                mRight.transform.localScale = temp;
            }
            else
            {
                mRight.spriteName = "right";               
                temp.x = 1;
                mRight.transform.localScale = temp;
            }
        }
    }

    void UpdateLevel(int level)
    {
        print(level);

        // Ten times the page number, whose leading digits give the page, e.g. with 3×3 slots
        // level 7 → "10" → "1", level 19 → "30" → "3", level 82 → "100" → "10".
        int count = (level - 1) / (rowInItem * colInItem) * 10 + 10;
        string page = count.ToString();
        if (page.Length < 3)
        {
            page = page.Substring(0, 1);
        }
        else
        {
            page = page.Substring(0, 2);
        }

        GameObject item = GameObject.Find("item" + page + "(Clone)");
        // The locked button must exist under that page; otherwise oldLevel is null and the next
        // line throws.
        GameObject oldLevel = GameObject.Find("item" + page + "(Clone)/level" + level);

        Vector3 localPos = oldLevel.transform.localPosition;
        // Destroy takes effect at the end of the frame, and the replacement is placed at the saved
        // position.
        Destroy(oldLevel);        

        // The replacement is a clone of the unlocked prefab, wired the same way as the unlocked
        // slots in Start.
        GameObject newLevel = NGUITools.AddChild(item, mFabItemSub);
        newLevel.name = "level" + level;
        newLevel.transform.localPosition = localPos;

        UILabel label = newLevel.transform.FindChild("txt_1").GetComponent<UILabel>();
        label.text = level.ToString();
        label = newLevel.transform.FindChild("txt_2").GetComponent<UILabel>();
        label.text = level.ToString();

        UIButtonMessage message = newLevel.GetComponent<UIButtonMessage>();
        message.target = GameObject.Find("Camera");
        message.functionName = "OnSelectLevelClick";

        // When the first level of a new page, such as 10 or 19 with 3×3 slots, is unlocked, the
        // view moves one page width and recenters.
        if (level % (rowInItem * colInItem) == 1 && level != 1)
        {
            localPos = mScrollView.panel.cachedTransform.localPosition;
            localPos.x = -itemWidth;
            mScrollView.MoveRelative(localPos);
            mGrid.GetComponent<_UICenterOnChild>().Recenter();
        }
    }
}
