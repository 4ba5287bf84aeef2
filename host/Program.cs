// The start: builds the scene, runs the frame loop and takes typed commands, one a line:
//   wait S                     run S seconds of frames
//   tap PATH                   an NGUI click on the object (none when it is inactive or its button disabled)
//   send PATH I2U... [ARG]     what the native sign-in side sends to GameMainUI (SendMessage)
//   swipe PATH DX,DY [N]       an NGUI drag on the object: OnDragStart, N x OnDrag(DX,DY), OnDragEnd
//   drag R,C R,C ...           a finger drag over board cells (row 0 at the bottom)
//   show                       the active windows with their labels, sprites, progress bars and stars,
//                              the board, and the player
//   quit
// PATH: names from a scene root down ("UI Root/Main/Button_openmail"), quoted if it has spaces; the
// first name may be any object's, a name also matches its "(Clone)", and NAME#K is the K-th of that name.
// Each command is followed by one frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // No run calls the fixed server address of the code: unset, the setting points at this machine.
        if (Environment.GetEnvironmentVariable("GAME_SERVER_URL") == null)
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:8765/");
        Console.WriteLine("save folder: " + Application.persistentDataPath);
        GameScene.Build();
        Engine.Frame();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!Do(line))
                break;
        }
    }

    // Runs one command line; false on quit.
    public static bool Do(string line)
    {
        List<string> a = Split(line);
        if (a.Count == 0 || a[0].StartsWith("#"))
            return true;
        Console.WriteLine("> " + line.Trim());
        try
        {
            switch (a[0])
            {
                case "quit":
                    return false;
                case "wait":
                    Engine.Run(float.Parse(a[1], CultureInfo.InvariantCulture));
                    Say("t = " + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
                    return true;
                case "tap":
                    Tap(Find(a[1]));
                    break;
                case "send":
                    Send(Find(a[1]), a[2], a.Count > 3 ? a[3] : null);
                    break;
                case "swipe":
                    float[] d = a[2].Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                    Swipe(Find(a[1]), new Vector2(d[0], d[1]), a.Count > 3 ? int.Parse(a[3]) : 1);
                    break;
                case "drag":
                    Drag(a.Skip(1).ToList());
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Say("unknown command");
                    return true;
            }
        }
        catch (Exception e)
        {
            Say("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
        }
        Engine.Frame();
        return true;
    }

    static void Say(string s)
    {
        Console.WriteLine("= " + s);
    }

    static void Tap(GameObject go)
    {
        if (UICamera.Click(go))
            Say("tapped " + PathOf(go));
        else
            Say("not clicked (inactive or disabled): " + PathOf(go));
    }

    // Only the native sign-in side's messages to GameMainUI; a purchase is answered by the billing stand-in alone.
    static void Send(GameObject go, string method, string arg)
    {
        if (go.GetComponent<GameMainUI>() == null || !method.StartsWith("I2U"))
        {
            Say("refused: only GameMainUI's I2U* messages come from the native side");
            return;
        }
        go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
        Say("sent " + method + " to " + PathOf(go));
    }

    static void Swipe(GameObject go, Vector2 delta, int n)
    {
        go.SendMessage("OnDragStart", null, SendMessageOptions.DontRequireReceiver);
        for (int i = 0; i < n; i++)
        {
            Engine.Frame();
            go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        }
        Engine.Frame();
        go.SendMessage("OnDragEnd", null, SendMessageOptions.DontRequireReceiver);
        Say("dragged " + PathOf(go) + " " + n + " x (" + delta.x + ", " + delta.y + ")");
    }

    // A finger drag over board cells "R,C": pressed on the top tile of the first cell (its ice, if
    // any, drawn over the piece), which (as NGUI does) gets OnDragStart, one OnDrag per further cell
    // and OnDragEnd, a frame between each. The touch is in screen pixels: HGrid takes it from the
    // screen centre, in UI units, as the board's local position, so a cell's pixel is its tile's
    // local position over pixelSizeAdjustment plus the screen centre.
    static void Drag(List<string> cells)
    {
        if (Global.g_LevelManger == null)
            throw new InvalidOperationException("no board");
        List<int[]> rc = cells.Select(x => x.Split(',').Select(int.Parse).ToArray()).ToList();
        HGrid piece = HLHexagonMap.mObjectLayer2List[rc[0][0], rc[0][1]] ?? HLHexagonMap.mObjectLayerList[rc[0][0], rc[0][1]];
        if (piece == null)
            throw new InvalidOperationException("no piece at " + cells[0]);
        float adjust = NGUITools.FindInParents<UIRoot>(piece.transform.parent).pixelSizeAdjustment;
        UICamera.currentTouchID = 0;
        UICamera.currentTouch.pos = CellPixel(rc[0], adjust);
        piece.SendMessage("OnDragStart", null, SendMessageOptions.DontRequireReceiver);
        for (int i = 1; i < rc.Count; i++)
        {
            Engine.Frame();
            Vector2 to = CellPixel(rc[i], adjust);
            Vector2 delta = to - UICamera.currentTouch.pos;
            UICamera.currentTouch.pos = to;
            piece.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        }
        Engine.Frame();
        piece.SendMessage("OnDragEnd", null, SendMessageOptions.DontRequireReceiver);
        Say("dragged over " + string.Join(" ", cells));
    }

    // The screen pixel of a cell: where its background tile (else its piece) stands.
    static Vector2 CellPixel(int[] rc, float adjust)
    {
        HGrid cell = HLHexagonMap.mBgLayerList[rc[0], rc[1]] ?? HLHexagonMap.mObjectLayerList[rc[0], rc[1]];
        if (cell == null)
            throw new InvalidOperationException("no cell at " + rc[0] + "," + rc[1]);
        Vector3 p = cell.transform.localPosition;
        return new Vector2(p.x / adjust + Screen.width / 2f, p.y / adjust + Screen.height / 2f);
    }

    // The running board: its level, Battle's steps or seconds and gold, then the rows from the top
    // (row 6) down, odd columns standing half a cell higher. A cell is its piece's colour (B G R Y, -
    // none) and kind (o coin, z ZhiBi, l LaoTou, ? question mark, s stone, S round stone, b bomb and
    // t timer with their count, K key, L lock, N net, W brick wall), "--" when empty, then the ice
    // over it as {thickness stage-colour}, then its background: "." yellow, "~" blue, "=" dark blue,
    // "t" alternating; a hole is blank. The walls follow with their blocked sides, "turning" if so.
    static void ShowBoard()
    {
        if (Global.g_LevelManger == null)
            return;
        HLHexagonMap map = Global.g_LevelManger.GetGameMapClass();
        winBattle battle = Global.g_MainUI.GetwinBattle();
        Say("board " + map.name + ": " + map.levelType + " " + map.CurGameStatus + "  left " + (map.levelStepOrTime - map.CurlevelStepOrTime)
            + " of " + map.levelStepOrTime + " (Battle shows " + battle._Time.GetComponent<UILabel>().text + ")  gold " + map.CurGetGlods
            + " of " + battle.mLab_MuBiao.GetComponent<UILabel>().text + " (Battle counts " + battle.GetCurGameGetMoney() + ")");
        List<string> walls = new List<string>();
        List<List<string>> rows = new List<List<string>>();
        for (int r = map.rowCount - 1; r >= 0; r--)
        {
            List<string> row = new List<string>();
            for (int c = 0; c < map.colCount; c++)
            {
                HGrid bg = HLHexagonMap.mBgLayerList[r, c];
                HGrid obj = HLHexagonMap.mObjectLayerList[r, c];
                HGrid ice = HLHexagonMap.mObjectLayer2List[r, c];
                string piece = obj == null ? "--" : "-BGRY"[(int)obj.oColorType] + Kind(obj);
                string back = bg == null ? " " : bg.oBackType == OBackType.OBackBlue ? "~" : bg.oBackType == OBackType.OBackBlue1 ? "="
                    : bg.oBackType == OBackType.OBackTrans ? "t" : ".";
                row.Add(bg == null && obj == null ? "" : piece + (ice == null ? "" : "{" + ice.bingKuaiIndex + "-BGRY"[(int)ice.oColorType] + "}") + back);
                HGrid wall = HLHexagonMap.mObstacleLayerList[r, c];
                if (wall != null)
                    walls.Add(r + "," + c + " sides " + string.Join("", Enumerable.Range(0, 6).Where(i => wall.zuDang[i])) + (wall.zuDangIsRoution ? " turning" : ""));
            }
            rows.Add(row);
        }
        int width = rows.Max(row => row.Max(x => x.Length));
        for (int i = 0; i < rows.Count; i++)
            Say("row " + (map.rowCount - 1 - i) + ": " + string.Join(" ", rows[i].Select(x => x.PadRight(width))).TrimEnd());
        if (walls.Count > 0)
            Say("walls: " + string.Join(", ", walls));
        // The board's own active widgets off its cells: the tutorial's hand and tip.
        List<string> own = new List<string>();
        foreach (UIWidget w in map.GetComponentsInChildren<UIWidget>())
        {
            bool onCell = false;
            for (Transform t = w.transform; t != null && !onCell; t = t.parent)
                onCell = t.GetComponent<HGrid>() != null;
            if (!onCell && Active(w.gameObject))
                own.Add(Describe(w) ?? w.name);
        }
        if (own.Count > 0)
            Say("on the board: " + string.Join("  ", own));
    }

    static string Kind(HGrid g)
    {
        int k = Array.IndexOf(new[] { OObjectType.OTypeYinBi, OObjectType.OTypeZhiBi, OObjectType.OTypeLaoTou, OObjectType.OTypeWenHao,
            OObjectType.OTypeShiKuai, OObjectType.OTypeShiKuai2, OObjectType.OTypeYaoShi, OObjectType.OTypeSuoTou,
            OObjectType.OTypeWangGe, OObjectType.OTypeZhuanQiang }, g.oObjectType);
        if (k >= 0)
            return "ozl?sSKLNW"[k].ToString();
        if (g.oObjectType == OObjectType.OTypeZhaDan || g.oObjectType == OObjectType.OTypeTimer)
            return (g.oObjectType == OObjectType.OTypeZhaDan ? "b" : "t") + g.zhaDanNum;
        return ((int)g.oObjectType).ToString();
    }

    // A label as its text, a sprite with its sprite name, a progress bar with its value; null for anything else.
    static string Describe(Component w)
    {
        if (w is UILabel)
            return w.name + "=\"" + ((UILabel)w).text + "\"";
        if (w is UISprite)
            return w.name + (string.IsNullOrEmpty(((UISprite)w).spriteName) ? "" : ":" + ((UISprite)w).spriteName);
        if (w is UIProgressBar)
            return w.name + "=" + ((UIProgressBar)w).value.ToString("0.00", CultureInfo.InvariantCulture);
        return null;
    }

    static void Show()
    {
        List<string> wins = new List<string>();
        Transform root = GameScene.UIRoot.transform;
        for (int i = 0; i < root.childCount; i++)
            if (root.GetChild(i).gameObject.activeSelf)
                wins.Add(root.GetChild(i).name);
        Say("windows: " + string.Join(", ", wins));
        Say("splash (winLogLoading): " + (GameScene.LogLoading != null ? "up" : "closed"));
        for (int i = 0; i < root.childCount; i++)
        {
            GameObject win = root.GetChild(i).gameObject;
            if (!win.activeSelf)
                continue;
            if (win.GetComponent<CMapScrollView>() != null)
            {
                ShowMap(win);
                continue;
            }
            if (win.GetComponent<HLHexagonMap>() != null)
                continue;
            List<string> parts = new List<string>();
            foreach (Component w in win.GetComponentsInChildren<Component>())
            {
                string part = Active(w.gameObject) ? Describe(w) : null;
                if (part != null)
                    parts.Add(part);
            }
            if (parts.Count == 0)
                continue;
            // Star objects: the ends of the window's branches with a Star in their path, + shown, - hidden.
            List<string> stars = new List<string>();
            int winPath = PathOf(win).Length;
            foreach (Transform t in win.GetComponentsInChildren<Transform>(true))
            {
                string below = PathOf(t.gameObject).Substring(winPath);
                if (t.childCount == 0 && Regex.IsMatch(below, "Star(?![a-z])"))
                    stars.Add(below.Substring(1) + (Active(t.gameObject) ? "+" : "-"));
            }
            if (stars.Count > 0)
                parts.Add("stars " + string.Join(" ", stars));
            Say("[" + win.name + "] " + string.Join("  ", parts));
        }
        ShowBoard();
        CUserData u = Global.g_UserData;
        if (u != null)
            Say("player: money " + u.GetTotalMoney() + " (game money " + u.GameMoney + ")  stamina " + u.TiLi
                + " (next in " + u.TimeCount + " s)  level " + u.levelid + "  stars " + u.GetUserGetAllStarNum()
                + "  items " + string.Join(" ", u.GameItemData.Select(kv => kv.Key + "x" + kv.Value)) + "  music " + u.BgAudio
                + (GameScene.UIRoot.GetComponent<AudioSource>().isPlaying ? " (playing)" : "") + "  sound " + u.AudioEffect);
    }

    // Each page: its data index, position and map key, then its markers as
    // #index L<level> "name" back-sprite and one * per star shown.
    static void ShowMap(GameObject map)
    {
        for (int i = 0; i < map.transform.childCount; i++)
        {
            GameObject page = map.transform.GetChild(i).gameObject;
            if (!Active(page) || page.GetComponent<CMapItem>() == null)
                continue;
            List<string> marks = new List<string>();
            int k = 0;
            for (int j = 0; j < page.transform.childCount; j++)
            {
                CLevelItem li = page.transform.GetChild(j).GetComponent<CLevelItem>();
                if (li == null)
                    continue;
                k++;
                if (!Active(li.gameObject) || li.LevelItemData == null)
                    continue;
                string stars = new string('*', (li._Star1.activeSelf ? 1 : 0) + (li._Star2.activeSelf ? 1 : 0) + (li._Star3.activeSelf ? 1 : 0));
                marks.Add("#" + (k - 1) + " L" + li.LevelItemData.levelid + " \"" + li._NameLable.text + "\" "
                    + li._Back.GetComponent<UISprite>().spriteName + stars);
            }
            UILabel key = page.GetComponentInChildren<UILabel>();
            Say("[" + map.name + "/" + page.name + "] y=" + page.transform.localPosition.y + " map " + (key != null ? key.text : "")
                + ": " + string.Join(", ", marks));
        }
    }

    static bool Active(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
            if (!t.gameObject.activeSelf)
                return false;
        return true;
    }

    // PATH lookup: the first name anywhere under the scene roots (an active one first), the next
    // names among the children (or, failing that, further down).
    public static GameObject Find(string path)
    {
        List<GameObject> roots = new List<GameObject> { GameScene.UIRoot, GameScene.GameCamera, GameScene.LogLoading };
        roots.RemoveAll(r => r == null);
        string[] names = path.Split('/');
        List<GameObject> found = Below(roots, names[0], true);
        GameObject go = found.FirstOrDefault(Active) ?? found.FirstOrDefault();
        for (int i = 1; go != null && i < names.Length; i++)
        {
            List<GameObject> kids = new List<GameObject>();
            for (int j = 0; j < go.transform.childCount; j++)
                kids.Add(go.transform.GetChild(j).gameObject);
            List<GameObject> next = Below(kids, names[i], false);
            if (next.Count == 0)
                next = Below(kids, names[i], true);
            go = next.FirstOrDefault();
        }
        if (go == null)
            throw new ArgumentException("no object at " + path);
        return go;
    }

    // Objects among (and with deep, also under) the given ones that match NAME, NAME(Clone) or NAME#K.
    static List<GameObject> Below(List<GameObject> from, string name, bool deep)
    {
        int index = -1;
        int hash = name.LastIndexOf('#');
        if (hash > 0)
        {
            index = int.Parse(name.Substring(hash + 1));
            name = name.Substring(0, hash);
        }
        List<GameObject> result = new List<GameObject>();
        Queue<GameObject> todo = new Queue<GameObject>(from);
        while (todo.Count > 0)
        {
            GameObject go = todo.Dequeue();
            if (go.name == name || go.name == name + "(Clone)")
                result.Add(go);
            if (deep)
                for (int j = 0; j < go.transform.childCount; j++)
                    todo.Enqueue(go.transform.GetChild(j).gameObject);
        }
        if (index >= 0)
            return index < result.Count ? new List<GameObject> { result[index] } : new List<GameObject>();
        return result;
    }

    static string PathOf(GameObject go)
    {
        string p = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
            p = t.name + "/" + p;
        return p;
    }

    static List<string> Split(string line)
    {
        List<string> a = new List<string>();
        int i = 0;
        while (i < line.Length)
        {
            if (char.IsWhiteSpace(line[i]))
            {
                i++;
                continue;
            }
            int start = i;
            if (line[i] == '"')
            {
                int end = line.IndexOf('"', i + 1);
                if (end < 0)
                    end = line.Length;
                a.Add(line.Substring(i + 1, end - i - 1));
                i = end + 1;
                continue;
            }
            while (i < line.Length && !char.IsWhiteSpace(line[i]))
                i++;
            a.Add(line.Substring(start, i - start));
        }
        return a;
    }
}
