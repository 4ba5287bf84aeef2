/*
 * Builds single scene scripts as their scenes would hold them and checks what they do: each test
 * creates the GameObjects and fields a script needs, advances time with Engine.Frame or
 * Engine.Run, then reads positions, names, meshes, recorded lines or logged text. Clicks go
 * through UICamera.Click, and reach their target through the UIButtonMessage that Wire adds. Each
 * test begins with TestSupport.FreshSave. The level-picker test puts Global.nLevel back in a
 * finally block, because that static value outlives the test. Near compares vectors within a
 * tolerance, since tweens stop close to a point rather than exactly on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The scripts a Unity scene holds beside the game's windows, each built as its scene would hold it
/// and run on the engine stand-in.
/// </summary>
public class SceneScriptTests
{
    // The receiver a LoopScrollView tells about each recycled row.
    class RowReceiver : MonoBehaviour
    {
        /// <summary>
        /// Names of the rows passed to OnChangeItem, in call order, so a test can check both which
        /// rows were recycled and in what sequence.
        /// </summary>
        public List<string> changed = new List<string>();

        /// <summary>
        /// Takes the recycled row's GameObject; the tests read its name as the data index the row
        /// now shows.
        /// </summary>
        void OnChangeItem(GameObject row)
        {
            changed.Add(row.name);
        }
    }

    // A button wired in the scene: a click sends functionName to target.
    static void Wire(GameObject button, GameObject target, string functionName)
    {
        // Only adds the message component; the click itself comes later from UICamera.Click.
        UIButtonMessage message = button.AddComponent<UIButtonMessage>();
        message.target = target;
        message.functionName = functionName;
    }

    /// <summary>
    /// The distance must be strictly below the tolerance, so the default 0.01 accepts tweens that
    /// end a fraction off their target.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        // The message prints both vectors, because Assert.True shows only the text it is given.
        Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + ", got " + actual);
    }

    [Fact]
    public void SceneScreensDropTheirObjectsInReplaceThePreviousRootAndMainAsksForScene2()
    {
        TestSupport.FreshSave();
        var root1 = new GameObject("Scene1");
        var btn = TestSupport.Child(root1, "btn");
        // The button's rest position in the scene: the entry tween places it above y 500 and must
        // bring it back to (0, -100) within 1.1 s.
        btn.transform.localPosition = new Vector3(0f, -100f, 0f);
        root1.AddComponent<Scene1>().btn = btn;
        // Wired to the root, so a click sends OnClick to the Scene1 component itself.
        Wire(btn, root1, "OnClick");

        // One frame lets Scene1 start: the button is active and already moved above y 500, ready
        // to drop in.
        Engine.Frame();
        Assert.True(btn.activeSelf);
        Assert.True(btn.transform.localPosition.y > 500f, "drops in from the top");
        Engine.Run(1.1f);
        Near(new Vector3(0f, -100f, 0f), btn.transform.localPosition);

        // The exit tween runs to where the button is.
        UICamera.Click(btn);
        // The click adds an iTween at once. After 1.1 s the iTween has removed itself, the button
        // is back at (0, -100), and level "2" has been requested exactly once.
        Assert.NotNull(btn.GetComponent<iTween>());
        Engine.Run(1.1f);
        Near(new Vector3(0f, -100f, 0f), btn.transform.localPosition);
        Assert.Null(btn.GetComponent<iTween>());
        Assert.Equal(new[] { "2" }, Engine.LoadedLevels);

        // Scene 2 finds its buttons when it wakes; showing it destroys Scene 1's root.
        var root2 = new GameObject("Scene2");
        var button1 = TestSupport.Child(root2, "Button1");
        var button2 = TestSupport.Child(root2, "Button2");
        button2.transform.localPosition = new Vector3(0f, -300f, 0f);
        root2.AddComponent<Scene2>();
        Engine.Frame();
        // Unity's overloaded == reports a destroyed object as null, which is how the test sees
        // that Scene2 destroyed root1.
        Assert.True(root1 == null);
        // Button1 keeps the origin as its rest point and Button2 its set (0, -300); both start
        // above y 500.
        Assert.True(button1.transform.localPosition.y > 500f);
        Engine.Run(1.1f);
        Near(new Vector3(0f, 0f, 0f), button1.transform.localPosition);
        Near(new Vector3(0f, -300f, 0f), button2.transform.localPosition);

        // TestWin drops its nine parts in, replaces Scene 2, and its click removes it.
        var root3 = new GameObject("Win");
        // The first of the nine names is the button wired below; the other eight parts must drop
        // in as well.
        string[] parts = { "btn_start", "spr_starbg_1", "spr_starbg_2", "spr_starbg_3", "Sprite_1", "Sprite_2", "Sprite_3", "Sprite_4", "stargamebg" };
        GameObject[] winParts = parts.Select(n => TestSupport.Child(root3, n)).ToArray();
        root3.AddComponent<TestWin>();
        Wire(winParts[0], root3, "OnClick");
        Engine.Frame();
        Assert.True(root2 == null);
        // Every part starts active and above y 500, then settles at the origin where each was
        // created.
        Assert.All(winParts, p => Assert.True(p.activeSelf && p.transform.localPosition.y > 500f));
        Engine.Run(1.1f);
        Assert.All(winParts, p => Near(Vector3.zero, p.transform.localPosition));
        // The click on btn_start destroys the Win root itself within one frame.
        UICamera.Click(winParts[0]);
        Engine.Frame();
        Assert.True(root3 == null);

        var main = new GameObject("Main");
        // Main is added before its button exists, yet the OnSClick message still reaches it. Main
        // requests level "2" again, so LoadedLevels now holds both loads in order.
        main.AddComponent<Main>();
        var start = TestSupport.Child(main, "btn_start");
        Wire(start, main, "OnSClick");
        UICamera.Click(start);
        Assert.Equal(new[] { "2", "2" }, Engine.LoadedLevels);
    }

    [Fact]
    public void Test1BuildsItsTwoQuadMeshOnTheFace()
    {
        TestSupport.FreshSave();
        var face = new GameObject("face");
        face.AddComponent<MeshFilter>();
        // Test1 lives on another object, yet after one frame the mesh sits on face's MeshFilter.
        new GameObject("MeshTest").AddComponent<Test1>();
        Engine.Frame();
        Mesh mesh = face.GetComponent<MeshFilter>().mesh;
        // Six vertices make two quads side by side. Triangles (0,1,2) and (3,2,1) cover the first
        // quad, and (2,3,4) and (5,4,3) cover the second. Vertices 2 and 3 are shared, and vertex
        // 5 at (2, 1, 0) closes the second quad.
        Assert.Equal(6, mesh.vertices.Length);
        Assert.Equal(new Vector3(2f, 1f, 0f), mesh.vertices[5]);
        Assert.Equal(new[] { 0, 1, 2, 3, 2, 1, 2, 3, 4, 5, 4, 3 }, mesh.triangles);
    }

    [Fact]
    public void PathMoversStartOnTheirPathsFirstPointAndKeepGoingRoundIt()
    {
        TestSupport.FreshSave();
        var paths = new GameObject("Paths");
        iTweenPath loopPath = paths.AddComponent<iTweenPath>();
        loopPath.pathName = "Loop";
        // The shared path named Loop, which TestITweenPath reaches only through its Name, not
        // through a reference.
        loopPath.nodes = new List<Vector3> { new Vector3(0f, 0f, 0f), new Vector3(100f, 0f, 0f), new Vector3(100f, 100f, 0f) };
        var looper = new GameObject("Looper");
        looper.AddComponent<TestITweenPath>().Name = "Loop";

        var bouncer = new GameObject("Bouncer");
        // Placed far from its path, so moving to the first node at (0, 300) shows as a real jump.
        bouncer.transform.localPosition = new Vector3(500f, 500f, 0f);
        AniPath ani = bouncer.AddComponent<AniPath>();
        // GetComponent finds an iTweenPath right after AniPath is added, so AniPath brings its
        // own. Its name and nodes are filled in afterwards.
        iTweenPath own = bouncer.GetComponent<iTweenPath>();
        own.pathName = "Bounce";
        own.nodes = new List<Vector3> { new Vector3(0f, 300f, 0f), new Vector3(0f, 500f, 0f) };
        ani.PathName = "Bounce";

        Engine.Frame();
        // 15 units of slack: the check only needs each mover near its first node after one frame,
        // not exactly on it.
        Near(new Vector3(0f, 0f, 0f), looper.transform.localPosition, 15f);
        Near(new Vector3(0f, 300f, 0f), bouncer.transform.localPosition, 15f);
        // A lap of either path takes well under 2 s; both are still on their way after several.
        Engine.Run(2f);
        // Both iTween components are still present after 2 s, so neither movement stopped at the
        // end of a lap.
        Assert.NotNull(looper.GetComponent<iTween>());
        Assert.NotNull(bouncer.GetComponent<iTween>());
    }

    [Fact]
    public void LineDrawDrawsAClosedRedHexagonAroundItsPoint()
    {
        TestSupport.FreshSave();
        var camera = new GameObject("____GameCamera____");
        camera.AddComponent<LineDraw>().SetNewPos(new Vector2(0f, 0f));
        Engine.Frame();

        // Around the offset point (320, 480), on the screen's 0..1 scale.
        var lines = GL.Recorded;
        // Twelve recorded vertices form six segments, each a start and an end point, all red.
        Assert.Equal(12, lines.Count);
        Assert.All(lines, v => Assert.Equal(Color.red, v.color));
        // rate scales the hexagon with screen width, and the offsets 25, 44 and 50 apply at a
        // width of 640. At 1280 wide, rate is 2, so vertex 0 lies at ((320 - 50) / 1280, (480 +
        // 88) / Screen.height).
        float rate = Screen.width / 640f;
        Near(new Vector3((320f - 25f * rate) / Screen.width, (480f + 44f * rate) / Screen.height, 0f), lines[0].vertex, 1e-5f);
        Near(new Vector3((320f + 50f * rate) / Screen.width, 480f / Screen.height, 0f), lines[3].vertex, 1e-5f);
        // Each segment ends where the next one starts, and the last end returns to vertex 0, so
        // the six sides close.
        for (int i = 1; i < 11; i += 2) Assert.Equal(lines[i].vertex, lines[i + 1].vertex);
        Assert.Equal(lines[0].vertex, lines[11].vertex);
    }

    [Fact]
    public void LevelPickerBuildsPagesLocksPastThePlayersLevelReportsClicksAndRecentresOnDrag()
    {
        TestSupport.FreshSave();
        // The player's level is kept here and restored in the finally block; 14 puts the player on
        // the second page.
        int playerLevel = Global.nLevel;
        Global.nLevel = 14;
        try
        {
            var uiRoot = new GameObject("UI Root");
            uiRoot.AddComponent<UIRoot>();
            var camera = TestSupport.Child(uiRoot, "Camera");
            SelectLevel select = camera.AddComponent<SelectLevel>();
            var win = TestSupport.Child(uiRoot, "spr_Win");
            UISprite left = TestSupport.Child(win, "spr_left").AddComponent<UISprite>();
            UISprite right = TestSupport.Child(win, "spr_right").AddComponent<UISprite>();
            select.mObj = win;
            var view = TestSupport.Child(uiRoot, "LevelView");
            // The panel clips 510 wide and the grid's cells are 510 apart, so page k (counting
            // from 0) sits at x 510 k.
            view.AddComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 510f, 510f);
            view.AddComponent<UIScrollView>();
            // Three pages are built, named item1 to item3 with Unity's (Clone) suffix.
            view.AddComponent<SelectLevelInit>().itemCount = 3;
            var grid = TestSupport.Child(view, "UIGrid");
            grid.AddComponent<UIGrid>().cellWidth = 510f;
            grid.AddComponent<_UICenterOnChild>();

            Engine.Frame();
            Assert.Equal(new[] { "item1(Clone)", "item2(Clone)", "item3(Clone)" },
                Enumerable.Range(0, 3).Select(i => grid.transform.GetChild(i).name));
            Transform page2 = grid.transform.GetChild(1);
            Assert.Equal(510f, page2.localPosition.x);
            // Nine levels per page: page 2 holds levels 10 to 18, so page k (counting from 1)
            // starts at level 9(k - 1) + 1.
            Assert.Equal(Enumerable.Range(10, 9).Select(n => "level" + n),
                Enumerable.Range(0, 9).Select(i => page2.GetChild(i).name));

            // Levels up to the player's go to OnSelectLevelClick, those past it are locked.
            GameObject level14 = page2.FindChild("level14").gameObject;
            GameObject level15 = page2.FindChild("level15").gameObject;
            // Level 14 is the fifth entry of its page, at (1, -43) inside it, and its txt_1 label
            // shows its number.
            Assert.Equal(new Vector3(1f, -43f, 0f), level14.transform.localPosition);
            Assert.Equal("14", level14.transform.FindChild("txt_1").GetComponent<UILabel>().text);
            // Unlocked and locked entries both message the camera's SelectLevel; only the function
            // name differs. Level 21 on page 3 is locked as well.
            Assert.Equal("OnSelectLevelClick", level14.GetComponent<UIButtonMessage>().functionName);
            Assert.Same(camera, level14.GetComponent<UIButtonMessage>().target);
            Assert.Equal("OnSelectLevelLockClick", level15.GetComponent<UIButtonMessage>().functionName);
            Assert.Equal("OnSelectLevelLockClick", grid.transform.GetChild(2).FindChild("level21").GetComponent<UIButtonMessage>().functionName);

            // The view opens on the player's page, its arrows showing pages on both sides.
            Assert.Equal(-510f, view.transform.localPosition.x);
            // -510 is minus one page width, which brings page 2 (holding level 14) under the
            // panel. While pages lie on both sides, both arrows use the sprite "right", with the
            // left one mirrored by its -1 x scale.
            Assert.Equal("right", left.spriteName);
            Assert.Equal(-1f, left.transform.localScale.x);
            Assert.Equal("right", right.spriteName);

            // Logged captures what the clicks write; the unlocked and locked handlers log
            // different prefixes.
            string log = TestSupport.Logged(() =>
            {
                UICamera.Click(level14);
                UICamera.Click(level15);
            });
            Assert.Contains("click:level14", log);
            Assert.Contains("click1:level15", log);

            // Dragging a level 300 to the right leaves the view nearer page 1: it recentres there.
            GameObject level12 = page2.FindChild("level12").gameObject;
            // OnDrag moves the view by the drag's x at once: -510 + 300 = -210. That is 210 from
            // page 1 at 0 and 300 from page 2 at -510.
            level12.SendMessage("OnDrag", new Vector2(300f, 0f));
            Assert.Equal(-210f, view.transform.localPosition.x);
            // OnDragEnd recentres on the nearer page, x 0. With no page to its left, the left
            // arrow switches to the sprite "left" at normal scale.
            level12.SendMessage("OnDragEnd");
            Assert.Equal(0f, view.transform.localPosition.x);
            Assert.Equal("left", left.spriteName);
            Assert.Equal(1f, left.transform.localScale.x);
        }
        finally
        {
            Global.nLevel = playerLevel;
        }
    }

    [Fact]
    public void LoopScrollViewRecyclesRowsAsTheyScrollAndTellsItsReceiver()
    {
        TestSupport.FreshSave();
        // A view 300 wide showing rows 100 wide; the grid starts 100 left of the view's centre.
        var view = new GameObject("ListView");
        // The clip is 300 by 100 around the view's centre, so it spans x -150 to 150.
        view.AddComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 300f, 100f);
        UIScrollView scrollView = view.AddComponent<UIScrollView>();
        var template = new GameObject("Row");
        RowReceiver receiver = new GameObject("Receiver").AddComponent<RowReceiver>();

        // Loaded as a scene: its fields are set before it wakes.
        var gridObject = new GameObject("Grid");
        // Kept inactive while its fields are set, so that when it is activated, LoopScrollView
        // already sees the template, receiver and row count, as a loaded scene would provide them.
        gridObject.SetActive(false);
        gridObject.transform.parent = view.transform;
        gridObject.transform.localPosition = new Vector3(-100f, 0f, 0f);
        LoopScrollView loop = gridObject.AddComponent<LoopScrollView>();
        // GetComponent finds a UIGrid right after LoopScrollView is added, so the grid comes with
        // it; cells are 100 apart.
        gridObject.GetComponent<UIGrid>().cellWidth = 100f;
        loop.mItemTemplate = template;
        loop.mReceiver = receiver.gameObject;
        loop.mMaxShowCount = 6;
        gridObject.SetActive(true);

        // Six rows from the template, named 0 to 5, at grid x 0 to 500, which is view x -100 to
        // 400.
        List<UIWidget> rows = loop.GetList();
        Assert.Equal(new[] { "0", "1", "2", "3", "4", "5" }, rows.Select(r => r.name));
        Assert.Equal(new[] { 0f, 100f, 200f, 300f, 400f, 500f }, rows.Select(r => r.transform.localPosition.x));
        // UpdateList gets 20 and 0 before any frame; with that, the first frame moves no row and
        // tells the receiver nothing.
        loop.UpdateList(20, 0);

        // At the start of the data nothing moves.
        Engine.Frame();
        Assert.Empty(receiver.changed);

        // Scrolled 250 to the left: the first row goes after the last one, as row 6.
        scrollView.MoveRelative(new Vector3(-250f, 0f, 0f));
        // The -250 move takes row 0 from view x -100 to -350. Only that row is moved behind row 5,
        // to grid x 600, and renamed 6; the receiver hears about it once.
        Engine.Run(0.1f);
        Assert.Equal(new[] { "6" }, receiver.changed);
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "6" }, rows.Select(r => r.name));
        Assert.Equal(600f, rows[5].transform.localPosition.x);
        // restrictWithinPanel is off away from the start of the data and on again once the view is
        // back at the start.
        Assert.False(scrollView.restrictWithinPanel);

        // Back 250 to the right: that row returns in front as row 0; at the start the view is held.
        scrollView.MoveRelative(new Vector3(250f, 0f, 0f));
        // Row 6 returns to grid x 0 as row 0, so the receiver's list grows to 6 then 0, and the
        // layout matches the first one.
        Engine.Run(0.1f);
        Assert.Equal(new[] { "6", "0" }, receiver.changed);
        Assert.Equal(new[] { "0", "1", "2", "3", "4", "5" }, rows.Select(r => r.name));
        Assert.Equal(new[] { 0f, 100f, 200f, 300f, 400f, 500f }, rows.Select(r => r.transform.localPosition.x));
        Assert.True(scrollView.restrictWithinPanel);
    }

    [Fact]
    public void EquipItemsEquipsItsListAtStartAndEquipRandomItemEquipsOneOnClick()
    {
        TestSupport.FreshSave();
        // Slots cast from plain numbers, giving two distinct slots without relying on the enum's
        // member names.
        InvBaseItem.Slot slot1 = (InvBaseItem.Slot)1, slot2 = (InvBaseItem.Slot)2;
        InvDatabase database = new GameObject("Database").AddComponent<InvDatabase>();
        // Item ids carry the database id in their upper 16 bits and id16 in the lower 16. So 1 <<
        // 16 (65536) is database 1's item 0, and 1 << 16 | 1 (65537) is its item 1.
        database.databaseID = 1;
        database.items.Add(new InvBaseItem { id16 = 0, slot = slot1, minItemLevel = 5, maxItemLevel = 5 });
        database.items.Add(new InvBaseItem { id16 = 1, slot = slot2, minItemLevel = 1, maxItemLevel = 3 });

        var player = new GameObject("Player");
        // The third id, 7, has 0 in its upper bits, naming no database this test creates; only the
        // two slots are checked.
        player.AddComponent<EquipItems>().itemIDs = new[] { 1 << 16, 1 << 16 | 1, 7 };
        Engine.Frame();
        InvEquipment equipment = player.GetComponent<InvEquipment>();
        InvGameItem weapon = equipment.GetItem(slot1);
        Assert.Same(database.items[0], weapon.baseItem);
        Assert.Equal(1 << 16, weapon.baseItemID);
        // Item 0's level range is 5 to 5, so its level is exactly 5; item 1's range of 1 to 3
        // allows any of those three.
        Assert.Equal(5, weapon.itemLevel);
        InvGameItem shield = equipment.GetItem(slot2);
        Assert.Same(database.items[1], shield.baseItem);
        Assert.InRange(shield.itemLevel, 1, 3);
        // EquipItems is gone after its first frame, so the list is equipped once.
        Assert.Null(player.GetComponent<EquipItems>());

        // The button equips one of the first database's items, its index as id.
        var button = new GameObject("BtnRandom");
        // Given the player's equipment directly, not found through the player object.
        button.AddComponent<EquipRandomItem>().equipment = equipment;
        UICamera.Click(button);
        // Exactly one of the two slots holds an id below 65536, the random item with no database
        // bits, and that id is also its index in the items list.
        InvGameItem drawn = new[] { equipment.GetItem(slot1), equipment.GetItem(slot2) }
            .Single(item => item.baseItemID < 1 << 16);
        Assert.Same(database.items[drawn.baseItemID], drawn.baseItem);
    }

    [Fact]
    public void MapMangerLogsTheChosenItem()
    {
        TestSupport.FreshSave();
        var manager = new GameObject("MapManger");
        manager.AddComponent<CMapManger>();
        var item = new GameObject("level7");
        Wire(item, manager, "OnSelectItem");
        // The chosen item's name follows the logged prefix.
        Assert.Contains("选择:level7", TestSupport.Logged(() => UICamera.Click(item)));
    }

    [Fact]
    public void BgObjectTilesItsTemplateAroundTheCentre()
    {
        TestSupport.FreshSave();
        var template = new GameObject("Star");
        var bg = new GameObject("Background");
        bg.AddComponent<CBgObject>().mItemTemplate = template;
        Engine.Frame();
        // 18 rows 71 apart from y 580, 22 columns 39 apart from x 400; 11 rows x 15 columns fall in the centre.
        Assert.Equal(18 * 22 - 11 * 15, bg.transform.childCount);
        // 18 × 22 = 396 grid points, minus the 165 central ones, leaves 231 tiles. Columns are at
        // x = 400 - 39k for k 0 to 21, and rows at y = 580 - 71j for j 0 to 17. |x| < 300 holds
        // for k 3 to 17 (15 columns) and |y| < 400 for j 3 to 13 (11 rows).
        Transform[] tiles = Enumerable.Range(0, bg.transform.childCount).Select(i => bg.transform.GetChild(i)).ToArray();
        Assert.All(tiles, t => Assert.Equal("Star(Clone)", t.name));
        Assert.Equal(new Vector3(400f, 580f, 0f), tiles[0].localPosition);
        // The last tile is the far corner, k 21 and j 17: (400 - 819, 580 - 1207) = (-419, -627).
        Assert.Equal(new Vector3(400f - 21 * 39, 580f - 17 * 71, 0f), tiles[tiles.Length - 1].localPosition);
        Assert.DoesNotContain(tiles, t => Mathf.Abs(t.localPosition.x) < 300 && Mathf.Abs(t.localPosition.y) < 400);
    }
}
