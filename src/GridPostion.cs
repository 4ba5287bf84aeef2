/*
 * Pools grid positions in a static list that only grows. get returns the first entry freed by
 * SetNull, reset to -1 fields, or else adds a new one. NoNullCount counts the entries still in
 * use.
 */
using System.Collections.Generic;

public class GridPostion
{
    public GridPostion() { init(); }
    public int col;
    public int row;
    public int clear;


    private static List<GridPostion> pool = new List<GridPostion>();
    /// <summary>
    /// 从对象池获取计算过的可消除列表
    /// </summary>
    /// <returns></returns>
    public static GridPostion get()
    {
        foreach (var p in pool)
        {
            if (p.isnull)
            {
                p.init();
                return p;
            }
        }
        var pp = new GridPostion();
        pool.Add(pp);

        return pp;
    }

    private bool isnull;

    /// <summary>
    /// Sets every field to -1 and marks the entry in use. The constructor runs this too, so a new
    /// entry starts out taken.
    /// </summary>
    private void init()
    {
        col = -1;
        row = -1;
        clear = -1;
        isnull = false;
    }

    /// <summary>
    /// Returns this so a pooled entry can be filled in one expression; for example, get().init(2,
    /// 3) prints as "2,3,-1".
    /// </summary>
    public GridPostion init(int r, int c, int cl=-1)
    {
        col = c;
        row = r;
        clear = cl;

        return this;
    }

    public override string ToString()
    {
        return row + "," + col + "," +clear;
    }

    

    public void SetNull()
    {
        isnull = true;
    }

    public static int NoNullCount()
    {
        int cc = 0;
        foreach (var p in pool)
        {
            if (p.isnull)
                continue;
            cc++;
        }
        return cc;
    }
}
