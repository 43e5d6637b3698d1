/*
 * Exercises the shared helpers the game scripts rely on: the object snapshot store and its
 * restore, number and time formatting, enum parsing and sorting, collection shuffling and copying,
 * counters kept in player prefs, picking an object under the mouse, and the split storage of a
 * date. Each test builds its own objects or prefs values and checks results directly, without
 * going through a scene menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Hat = BBMonster.enumHatType;

[Collection("Game")]
public class ScriptsTests : GameTest
{
    [Fact]
    public void ObjectSystemStoresOnceInsertsAfterSpotAndCallRestores()
    {
        var sys = new ObjectSystem();
        var a = new GameObject("A");
        a.transform.position = new Vector3(1, 2, 3);
        a.transform.localScale = Vector3.one * 2;
        var mat = a.AddComponent<Renderer>().material = new Material();
        GameObject b = new GameObject("B"), c = new GameObject("C");
        sys.Store(a, 1);
        sys.Store(a, 1);
        sys.Store(b, 1);
        sys.Store(c, 1);
        sys.Store(c, 1);
        // b lands after a, then c, stored with the same spot 1, is inserted at index 1 ahead of b,
        // giving a, c, b; the repeated a and c add no entries.
        Assert.Equal(new[] { a, c, b }, sys.StoredObj.Select(o => o._Object));
        a.name = "X";
        // Every stored property is changed here so that Call(0) has something to undo for the
        // first entry.
        a.transform.position = a.transform.localScale = Vector3.zero;
        a.GetComponent<Renderer>().material = new Material();
        sys.Call(0);
        Assert.Equal(("A", new Vector3(1, 2, 3), Vector3.one * 2), (a.name, a.transform.position, a.transform.localScale));
        // Call has to put back the same material instance, not merely an equal one.
        Assert.Same(mat, a.GetComponent<Renderer>().material);
    }

    [Fact]
    public void CommonFormatsNumbersTimesAndEnums()
    {
        Assert.Equal(new[] { "07", "123", "007", "0042", "12345" },
            new[] { Common.int2String00(7), Common.int2String00(123), Common.int2String000(7), Common.int2String0000(42), Common.int2String0000(12345) });
        Assert.Equal(("01:15.50", "01:15"), (Common.FormatSeconds(75.5f, true), Common.FormatSeconds(75.5f, false)));
        // Parsing ignores letter case.
        Assert.Equal(Hat.White, "wHite".ToEnum<Hat>());
        // The expected order Black, None, White is alphabetical.
        Assert.Equal(new[] { Hat.Black, Hat.None, Hat.White }, Common.Sort<Hat>());
    }

    [Fact]
    public void CommonShufflesClonesAndSwapsKeepingElements()
    {
        int[] a = Enumerable.Range(0, 20).ToArray(), s = a.shuffleClone();
        Assert.Equal(Enumerable.Range(0, 20), a);
        // With 20 distinct items, a shuffle that leaves the order unchanged has a chance of 1 in
        // 20!, so this check is effectively deterministic.
        Assert.NotEqual(a, s);
        Assert.Equal(a, s.OrderBy(x => x));
        var l = a.ToList();
        l.shuffleMe();
        Assert.Equal(a, l.OrderBy(x => x));
        Assert.NotSame(a, a.CloneMe());
        Assert.Equal(a, a.CloneMe());
        // Swap returns the list it was given, so the result can be compared directly.
        Assert.Equal(new[] { 3, 2, 1 }, new List<int> { 1, 2, 3 }.Swap(0, 2));
    }

    [Fact]
    public void CommonCountsFirstLaunchAndSentBubblesInPrefs()
    {
        Assert.True(Common.firstLaunch());
        Common.setFirstLaunch();
        Common.addSentBubbleBlast(2);
        Common.addSentBubbleBlast(3);
        Assert.False(Common.firstLaunch());
        // The two sends add up: 2 + 3 = 5.
        Assert.Equal(5, Common.getSentBubbleBlast());
    }

    [Fact]
    public void CommonFindsTheObjectUnderTheMouse()
    {
        var cam = Scenes.Add<Camera>("Cam");
        var box = Scenes.Go("Box");
        box.transform.position = new Vector3(0, 0, 10);
        box.AddComponent<BoxCollider>();
        Host.Tap(cam.WorldToScreenPoint(box.transform.position));
        Host.Frame();
        Assert.Same(box, Common.GetClickedItemOnMouse(cam));
        // For the same tap, GetClickedItem gives null while GetClickedItemOnMouse finds the box.
        Assert.Null(Common.GetClickedItem(cam));
        // (-1, -1) lies off screen, so nothing can be hit there.
        Host.Tap(new Vector3(-1, -1, 0));
        Host.Run(0.1f);
        Assert.Null(Common.GetClickedItemOnMouse(cam));
    }

    [Fact]
    public void SerDateTimeKeepsDateAndKind()
    {
        foreach (var date in new[] { new DateTime(0x08D7_0000_8000_0000L, DateTimeKind.Utc), new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Local) })
        {
            var s = new SerDateTime { d = date };
            // Only i1 and i2 are copied, so the date must survive being stored as these two parts.
            var back = new SerDateTime { i1 = s.i1, i2 = s.i2 }.d;
            Assert.Equal((date, date.Kind), (back, back.Kind));
        }
    }
}
