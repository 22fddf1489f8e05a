/*
 * Each test exercises one small UI or gameplay component in isolation. It builds a tiny scene
 * through Kit and EngineHost, advances frames, and checks the layout, position or state the
 * component leaves behind. Layout tests build inside EngineHost.Build and run one frame, so the
 * components' start-up code has run before anything is asserted. Private enum fields are filled
 * through reflection, with Constrain turning a plain int into the component's nested Constrain
 * enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SmallScriptsTests : GameTest
{
    /// <summary>
    /// Finds the non-public nested type named Constrain on owner and boxes value as that enum, so
    /// InlineData rows can pass plain ints. If owner declares no such nested type, GetNestedType
    /// returns null and Enum.ToObject throws.
    /// </summary>
    static object Constrain(Type owner, int value)
    {
        return Enum.ToObject(owner.GetNestedType("Constrain", System.Reflection.BindingFlags.NonPublic), value);
    }

    [Fact]
    public void ScrollBlockResetsTableAndCutsDragAtThreshold()
    {
        SVScrollBlock block = null;
        UITable table = null;
        // The panel is 400 by 1000 and the container 1500 high, and the table is pushed up by 80
        // with two widgets, so the frame after Build must undo the offset and lay the children
        // out.
        EngineHost.Build(() =>
        {
            block = Kit.Make<SVScrollBlock>();
            block.gameObject.AddComponent<UIPanel>().SetRect(0, 0, 400, 1000);
            Kit.Get<UIWidget>(block, "container").height = 1500;
            table = Kit.Make<UITable>("table", block.gameObject);
            table.transform.localPosition = new Vector3(0, 80, 0);
            Kit.Make<UIWidget>("a", table.gameObject);
            Kit.Make<UIWidget>("b", table.gameObject);
        });
        EngineHost.RunFrames(1);

        Assert.Equal(Vector3.zero, table.transform.localPosition);
        Assert.Equal(new Vector3(150, -50, 0), table.transform.GetChild(1).localPosition);
        // 500 matches the container height of 1500 minus the panel height of 1000.
        Assert.Equal(500, block.Threshold);
        // With the block at y 450, a drag to y 100 is cut back to y 50, which gives 450 + 50 =
        // 500, the threshold. A drag to y 20 stays in range and comes back as given. x and z pass
        // through both times.
        block.transform.localPosition = new Vector3(0, 450, 0);
        Assert.Equal(new Vector3(3, 50, 1), block.CheckThreshold(new Vector3(3, 100, 1)));
        Assert.Equal(new Vector3(3, 20, 1), block.CheckThreshold(new Vector3(3, 20, 1)));
    }

    /// <summary>
    /// The panel is 600 by 400. Constrain 0 fixes columns and maxWidth, and 1 fixes rows and
    /// maxHeight. In row one, 600 / 2 columns gives 300-wide cells; items are capped at 250 wide,
    /// 250 / 1.5 aspect is about 167 high, and adding the gap of 10 makes cells 177 high. With
    /// aspect and max both 0, items fill the cell across and the whole panel the other way: 200 by
    /// 400, or 600 by 100.
    /// </summary>
    [Theory]
    [InlineData(0, 2, 1.5f, 250, 10, 300, 177, 250, 167)]
    [InlineData(0, 3, 0f, 0, 10, 200, 410, 200, 400)]
    [InlineData(1, 2, 1.5f, 150, 0, 225, 200, 225, 150)]
    [InlineData(1, 4, 0f, 0, 0, 600, 100, 600, 100)]
    public void ResizeItemsFitsCellsAndItemsToView(int constrain, int count, float aspect, float max, float gap,
        float cellW, float cellH, int itemW, int itemH)
    {
        SVResizeItems resize = null;
        UIGrid grid = null;
        EngineHost.Build(() =>
        {
            resize = Kit.Make<SVResizeItems>();
            resize.gameObject.AddComponent<UIPanel>().SetRect(0, 0, 600, 400);
            Kit.Set(resize, "constrain", Constrain(typeof(SVResizeItems), constrain));
            // The columns field is given a boxed int and the rows field a boxed float, so each
            // field receives a value of its own type.
            Kit.Set(resize, constrain == 0 ? "columns" : "rows", constrain == 0 ? (object)count : (float)count);
            Kit.Set(resize, "aspect", aspect);
            Kit.Set(resize, constrain == 0 ? "maxWidth" : "maxHeight", max);
            Kit.Set(resize, "heightGap", gap);
            grid = Kit.Make<UIGrid>("grid", resize.gameObject);
            Kit.Make<UIWidget>("a", grid.gameObject);
            Kit.Make<UIWidget>("b", grid.gameObject);
        });
        EngineHost.RunFrames(1);

        Assert.Equal((cellW, cellH), (grid.cellWidth, grid.cellHeight));
        Assert.All(grid.GetComponentsInChildren<UIWidget>(), w => Assert.Equal((itemW, itemH), (w.width, w.height)));
    }

    /// <summary>
    /// The frame is 1000 by 600. A limit of 800 on width gives 800 by 600, and a limit of 400 on
    /// height gives 1000 by 400. A limit of 1200 is above the width already there, so the widget
    /// keeps 1000 by 600.
    /// </summary>
    [Theory]
    [InlineData(0, 800, 800, 600)]
    [InlineData(1, 400, 1000, 400)]
    [InlineData(0, 1200, 1000, 600)]
    public void LimitResizeInsetsOversizeWidgetEqually(int constrain, float limit, int width, int height)
    {
        UIWidget widget = null;
        EngineHost.Build(() =>
        {
            var frame = Kit.Make<UIWidget>("frame");
            frame.SetDimensions(1000, 600);
            widget = Kit.Make<UIWidget>("widget", frame.gameObject);
            widget.SetAnchor(frame.gameObject);
            widget.gameObject.AddComponent<WidgetLimitResize>().Set("constrain", Constrain(typeof(WidgetLimitResize), constrain)).Set("limit", limit);
        });
        EngineHost.RunFrames(1);

        Assert.Equal((width, height), (widget.width, widget.height));
        // The widget's centre stays at the origin, so the oversize is taken off both opposite
        // sides equally rather than from one edge.
        Assert.Equal(Vector3.zero, widget.transform.position);
    }

    [Fact]
    public void ShakeFollowsNoiseFadesOutAndRestoresCamera()
    {
        var shake = Kit.Make<PerlinShake>();
        var cam = shake.m_camera.transform;
        var start = new Vector3(1, 2, -10);
        cam.localPosition = start;
        shake.PlayShake(1f, 4f, 0.5f);
        var seen = new List<Vector3>();
        // Each sample is read before a frame runs, including the first, taken straight after
        // PlayShake. So x and y must already be small noise values, not the start offset of (1,
        // 2).
        for (int i = 1; i < 10; i++)
        {
            // The bound stays at 0.5 for samples 1 to 5 and then falls by 0.1 per frame: 0.4 at i
            // = 6 and 0.1 at i = 9. This traces a linear fade that reaches zero at i = 10. The
            // 1e-4 allows for float rounding.
            float strength = 0.5f * Math.Min(1f, 2f - 0.2f * i) + 1e-4f;
            Assert.InRange(Math.Abs(cam.localPosition.x), 0f, strength);
            Assert.InRange(Math.Abs(cam.localPosition.y), 0f, strength);
            seen.Add(cam.localPosition);
            EngineHost.RunFrames(1);
        }
        Assert.Contains(seen, p => Math.Abs(p.x) > 0.01f && Math.Abs(p.y) > 0.01f && p.z == -10f);
        // All nine samples differ, so the offset changes every frame instead of holding a value.
        Assert.Equal(9, seen.Distinct().Count());
        // Twelve frames after PlayShake the camera is exactly back at its start position.
        EngineHost.RunFrames(3);
        Assert.Equal(start, cam.localPosition);

        // A longer shake is replaced by a one-second one after five frames. The camera is still
        // moving seven frames later and is home five frames after that. The second call therefore
        // sets the remaining time, the same twelve frames as the first run.
        shake.PlayShake(3f, 4f, 0.5f);
        EngineHost.RunFrames(5);
        var restarted = cam.localPosition;
        shake.PlayShake(1f, 4f, 0.5f);
        EngineHost.RunFrames(7);
        Assert.NotEqual(restarted, cam.localPosition);
        EngineHost.RunFrames(5);
        Assert.Equal(start, cam.localPosition);
    }

    [Theory]
    [InlineData(0, "north")]
    [InlineData(1, "east")]
    [InlineData(2, "south")]
    [InlineData(3, "west")]
    public void PlayerEnteringTriggerMovesToNeighbourArea(int direction, string expected)
    {
        var hub = new GameObject("hub");
        string[] names = { "home", "east", "farEast", "north", "south", "west" };
        // East sits slightly off axis at (20, 2) with farEast beyond it, and south at (3, -15).
        // The trigger has to pick the nearest area in its direction, not an exact axis match or
        // the farthest one.
        float[] x = { 0, 20, 40, 0, 3, -20 }, y = { 0, 2, 0, 15, -15, 0 };
        for (int i = 0; i < names.Length; i++)
        {
            var area = new GameObject(names[i]);
            area.transform.SetParent(hub.transform);
            area.transform.position = new Vector3(x[i], y[i]);
        }
        var home = hub.transform.Find("home").gameObject;
        var trigger = Kit.Make<TeleportTrigger>("trigger", home);
        Kit.Set(trigger, "dir", Enum.ToObject(Kit.Get<object>(trigger, "dir").GetType(), direction));
        var player = Kit.Make<PlayerTeleport>("player");
        var crate = Kit.Make<PlayerTeleport>("crate");
        player.tag = "Player";
        player.transform.position = new Vector3(0, 0, -5);

        // The crate has no Player tag. It must be ignored without throwing and keeps its position
        // at the origin.
        trigger.SendMessage("OnTriggerEnter", crate.gameObject.AddComponent<BoxCollider>());
        trigger.SendMessage("OnTriggerEnter", player.gameObject.AddComponent<BoxCollider>());

        Assert.Empty(EngineHost.Exceptions);
        Assert.Equal(Vector3.zero, crate.transform.position);
        // Only x and y follow the neighbour area; the player's z of -5 is kept.
        Assert.Equal(hub.transform.Find(expected).position + new Vector3(0, 0, -5), player.transform.position);
    }

    [Fact]
    public void TweenPunchesOnEveryEnable()
    {
        var punched = Kit.Make<AnimateTweenUI>();
        // The scale leaves one within two frames and settles back at one within half a second. The
        // second pass after disabling and re-enabling proves the punch is replayed on every
        // enable, not only at start.
        for (int i = 0; i < 2; i++)
        {
            EngineHost.RunFrames(2);
            Assert.NotEqual(Vector3.one, punched.transform.localScale);
            EngineHost.RunSeconds(0.5f);
            Assert.Equal(Vector3.one, punched.transform.localScale);
            punched.gameObject.SetActive(false);
            punched.gameObject.SetActive(true);
        }
    }

    [Fact]
    public void UiEventsShowAndHideRoot()
    {
        var root = Kit.Make<SetActiveRoot>();
        var hide = Kit.Make<UIButton>("hide");
        var show = Kit.Make<UIButton>("show");
        // EventDelegate.Set replaces the onClick list, so each button calls exactly one method on
        // the root.
        EventDelegate.Set(hide.onClick, new EventDelegate(root, "DisableRoot"));
        EventDelegate.Set(show.onClick, new EventDelegate(root, "EnableRoot"));

        Click(hide);
        Assert.False(root.gameObject.activeSelf);
        Click(show);
        Assert.True(root.gameObject.activeSelf);
    }

    [Fact]
    public void LocalizationKeyIsMemberName()
    {
        // GetKeys looks up the enum member's name as the localization key. Level has an entry and
        // yields "Lvl". Heal has no entry set here, and its own name comes back.
        Localization.Set("Level", "Lvl");

        Assert.Equal("Lvl", LocalizationManager.GetKeys(LangKeys.Level));
        Assert.Equal("Heal", LocalizationManager.GetKeys(LangKeys.Heal));
    }
}
