/*
 * Builds the part-one operation scene by hand for each test: tool box, tool bar with arrow, timer
 * bar, XP text, popup, and one slotted MoveTool per requested kind with its collision component
 * and spots. Tests then drive the tools by calling BeingDrag, Drag and EndDrag directly. A tool is
 * usable while tagged "MoveTool" and locked while "Untagged". g.toolNo tracks how far unlocking
 * has got. Unlock opens the box and finishes the first hint, and the drag tests need this before
 * tool 0 can move.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Part 1: the tool box, the tools dragged onto their spots, the bar, the timer and the popup.</summary>
public class Part1OperationTests : GameTest
{
    /// <summary>
    /// The hint has 24 characters, so typing it at 16 per second takes 1.5 s.
    /// </summary>
    const string Hint = "Rub the gel off the cuts";
    /// <summary>
    /// Away lies off every spot (spots are at y 100, slots at y -300). The tray box starts 500 to
    /// the right of TrayAt.
    /// </summary>
    static readonly Vector3 Away = new Vector3(0, 250, 0), TrayAt = new Vector3(0, -150, 0);
    G1_Manager g; ToolBar bar; TopBar top; XP xp; Superhero_Popup pop; HandTray tray;
    readonly List<MoveTool> tools = new List<MoveTool>();
    /// <summary>
    /// Each new spot takes the next x, -500 + 130·n, so the first three spots land at -500, -370
    /// and -240.
    /// </summary>
    int spotNo;
    /// <summary>
    /// Spots are grouped by collider name, each list in creation order.
    /// </summary>
    readonly Dictionary<string, List<GameObject>> spots = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// Every box gets a 40 by 40 trigger area at a world position. Tools and the tray are built
    /// with it switched off.
    /// </summary>
    static GameObject Box(string name, Transform p, Vector3 at, bool on = true)
    {
        var go = Scenes.Obj(name, p);
        go.transform.position = at;
        var c = go.AddComponent<BoxCollider2D>();
        c.size = new Vector2(40, 40);
        c.enabled = on;
        return go;
    }

    // A spot named name, under a holder whose child "hint" goes off when it is done (the gel sits one level deeper, beside its cut).
    GameObject Spot(string name)
    {
        // The hint sits under the holder at the root, so transform.root.Find("hint") reaches it
        // from any spot depth. Gel adds a "wound" level with its "cut" image as child 0, beside
        // the gel.
        if (!spots.ContainsKey(name)) spots[name] = new List<GameObject>();
        var at = new Vector3(-500 + 130 * spotNo++, 100, 0);
        Transform holder = Scenes.Obj(name + "Spot").transform;
        Scenes.Img("hint", holder);
        if (name == "gel") { holder = Scenes.Obj("wound", holder).transform; Scenes.Img("cut", holder); }
        GameObject s = Box(name, holder, at);
        s.AddComponent<Image>();
        // Only the gel-tube spot gets an Animation, because the tube test checks that
        // "GelAnimation" plays on it.
        if (name == "GellCollider") s.AddComponent<Animation>();
        spots[name].Add(s);
        return s;
    }

    MoveTool Tool(int i, int spotCount)
    {
        // Slot i sits at x -500 + 200·i, so tool 1's slot is (-300, -300), the point a locked tool
        // is expected to stay at. Child 0 of the slot is the hint, and the "star" starts at zero
        // scale and reaches full scale when its tool finishes.
        Transform slot = Scenes.Obj("Slot" + i).transform;
        slot.position = new Vector3(-500 + 200 * i, -300, 0);
        var hint = Scenes.Img("Hint", slot).gameObject.AddComponent<Tool_HintText>();
        hint.gameObject.AddComponent<Animator>().enabled = false;
        hint.txtString = Scenes.Obj("txt", hint.transform).AddComponent<Text>();
        hint.txtString.text = Hint;
        Scenes.Obj("star", slot).transform.localScale = Vector3.zero;
        // Tools start grey with their trigger off, and an inactive "moving" child that shows while
        // the tool is dragged.
        GameObject go = Box("Tool" + i, slot, slot.position, false);
        go.AddComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f);
        Box("moving", go.transform, slot.position, false).SetActive(false);
        var t = go.AddComponent<MoveTool>();
        t.totalCollisions = spotCount;
        tools.Add(t);
        return t;
    }

    void Scene(int time, params string[] kinds)
    {
        Host.Build(() =>
        {
            Scenes.Persistent();
            MainCamera();
            g = Scenes.Obj("G1").AddComponent<G1_Manager>();
            g.toolBox = Scenes.Obj("ToolBox", g.transform).transform;
            g.toolAnim = g.toolBox.gameObject.AddComponent<Animation>();
            g.GameplayEndParticles = Scenes.Obj("EndParticles", null, false);
            // toolNo starts at -1, and the first tap on the box makes it 0.
            g.toolNo = -1;
            bar = Scenes.Obj("ToolBar").AddComponent<ToolBar>();
            bar.bar = Scenes.Img("bar", bar.transform);
            bar.bar.fillAmount = 0;
            bar.arrow = Scenes.Obj("arrow", bar.transform);
            bar.arrow.transform.localPosition = new Vector3(0, 100, 0);
            bar.barAnim = bar.gameObject.AddComponent<Animation>();
            top = Scenes.Obj("TopBar").AddComponent<TopBar>();
            top.timeBar = Scenes.Img("time", top.transform);
            // The timer bar fills as the remaining time over this total, so with a total of 2 and
            // 1 second left it reads 0.5.
            top.totalTime = time;
            var x = Scenes.Obj("XP");
            x.AddComponent<Text>();
            xp = x.AddComponent<XP>();
            pop = Scenes.Obj("Popup").AddComponent<Superhero_Popup>();
            pop.BG = Scenes.Img("BG", pop.transform);
            pop.popup = Scenes.Obj("popup", pop.transform);
            pop.popup.transform.localScale = Vector3.zero;
            pop.popupText = Scenes.Obj("text", pop.popup.transform).AddComponent<Text>();
            Scenes.Obj("HRM").AddComponent<Text>().gameObject.AddComponent<HRM>().hrmValue = 80;
            var tools = new List<GameObject>();
            for (int i = 0; i < kinds.Length; i++)
            {
                // Each tool needs two spots. The tweezers override this to one, and their glass
                // spot and tray are made inside the switch.
                MoveTool t = Tool(i, 2);
                GameObject go = t.gameObject;
                tools.Add(go);
                var hints = new List<Image>();
                switch (kinds[i])
                {
                    case "cotton": go.AddComponent<CottonCollision>().totalCollision = 2; break;
                    case "tissue": go.AddComponent<TissueCollider>().totalCollision = 2; break;
                    case "gel": go.AddComponent<GellCollision>().totalCollisions = 2; break;
                    case "syringe":
                        var s = go.AddComponent<InjectionCollision>();
                        s.totalCollision = 2;
                        s.piston = Scenes.Obj("piston", go.transform);
                        s.tapTrigger = Scenes.Obj("tap", null, false);
                        break;
                    case "tweezer":
                        t.totalCollisions = 1;
                        var tw = go.AddComponent<TweezerCollision>();
                        tw.objects = Scenes.Obj("held", go.transform);
                        Scenes.Obj("glass", tw.objects.transform, false);
                        Scenes.Obj("nail", tw.objects.transform, false);
                        tw.tweezerBack = Scenes.Obj("back", go.transform);
                        tw.tweezerFront = Scenes.Obj("front", go.transform);
                        tw.myScroll = Scenes.Obj("scroll").AddComponent<ScrollRect>();
                        var tip = go.transform.GetChild(0).gameObject.AddComponent<MovingTweezerCollision>();
                        tip.totalCollisions = 1;
                        tip.tweezerObjects = tw.objects.transform;
                        tip.tweezerBack = tw.tweezerBack;
                        tip.tweezerFront = tw.tweezerFront;
                        tip.myScroll = tw.myScroll;
                        Transform rail = Scenes.Obj("rail").transform;
                        rail.position = TrayAt;
                        tray = Box("tray", rail, TrayAt + new Vector3(500, 0, 0), false).AddComponent<HandTray>();
                        Scenes.Obj("glass", tray.transform, false);
                        Scenes.Obj("nail", tray.transform, false);
                        hints.Add(Spot("glass").transform.root.Find("hint").GetComponent<Image>());
                        break;
                }
                // Kinds not in this map, such as the tweezers, get null and no extra spots.
                string spot = new Dictionary<string, string> { { "cotton", "gel" }, { "tissue", "blood" }, { "gel", "GellCollider" }, { "syringe", "InjectionCollider" } }.GetValueOrDefault(kinds[i]);
                for (int k = 0; spot != null && k < 2; k++) hints.Add(Spot(spot).transform.root.Find("hint").GetComponent<Image>());
                t.hints = hints.ToArray();
            }
            g.tools = tools.ToArray();
        });
        Host.Frame();
    }

    static void DragTo(MoveTool t, Vector3 at, int frames = 1)
    {
        PointAt(at);
        t.Drag();
        // One Drag call and then the given number of frames of time, so trigger callbacks for the
        // new position can run.
        Host.Run(frames * Host.FrameTime);
    }

    // Moves the dragged tool onto the spot and off again, n times.
    static void Rub(MoveTool t, GameObject spot, int n)
    {
        for (int i = 0; i < n; i++) { DragTo(t, spot.transform.position); DragTo(t, Away); }
    }

    // The hint types out and its animation ends; the event hands tapping back.
    void HintDone(int i)
    {
        // Three seconds covers the 1.5 s of typing. AfterAnimation is then called directly, as the
        // animation's end event would call it.
        Host.Run(3);
        Tool_HintText h = tools[i].transform.parent.GetChild(0).GetComponent<Tool_HintText>();
        Assert.Equal(Hint, h.txtString.text);
        h.AfterAnimation();
    }

    void Unlock()
    {
        g.TapToolBox();
        Host.Run(0.6f);
        HintDone(0);
    }

    [Fact]
    public void CottonThenTweezersClearTheirSpotsAndTheLastEndsThePartForBat()
    {
        MyConstants.CHAR_NO = 2;
        // Finishing with CHAR_NO 2 leads to HeartSurgery_Bat, so that scene is registered for
        // Cancel to load.
        Host.RegisterScene("HeartSurgery_Bat", () => { });
        Scene(100, "cotton", "tweezer");
        MoveTool cotton = tools[0], tweezers = tools[1];
        Unlock();
        Assert.Equal("MoveTool", cotton.tag);
        Assert.Equal("Untagged", tweezers.tag);
        Assert.True(g.canTap);

        cotton.BeingDrag();
        // Six rubs per gel spot are enough to clear both.
        foreach (GameObject gel in spots["gel"]) Rub(cotton, gel, 6);
        cotton.EndDrag();
        Assert.All(spots["gel"], s => Assert.False(s.transform.root.Find("hint").GetComponent<Image>().enabled));
        // Within 3 s of the last clear, the bar is full, the cotton is back in its slot and
        // locked, the bar resets, the star shows, XP reads 10 and the tweezers unlock.
        Host.Run(3);
        Assert.Equal(1f, bar.bar.fillAmount, 3);
        Assert.Equal(Vector3.zero, cotton.transform.localPosition);
        Assert.Equal("Untagged", cotton.tag);
        Assert.True(bar.barAnim.IsPlaying("ResetBar"));
        Assert.Equal(Vector3.one, cotton.transform.parent.Find("star").localScale);
        Assert.Equal("10", xp.XPtext.text);
        Assert.Equal("MoveTool", tweezers.tag);

        HintDone(1);
        tweezers.BeingDrag();
        // Touching the glass hides it, and holding the pointer over TrayAt for a second puts the
        // glass into the tray.
        DragTo(tweezers, spots["glass"][0].transform.position);
        Assert.False(spots["glass"][0].activeSelf);
        PointAt(TrayAt);
        Host.Run(1);
        Assert.True(tray.transform.GetChild(0).gameObject.activeSelf);
        tweezers.EndDrag();
        // As the last tool, the tweezers end the part: the popup appears, the tray returns to its
        // start, the end particles switch on, and 20 XP is shown and saved.
        Host.Run(2.5f);
        Assert.StartsWith("WELL DONE!", pop.popupText.text);
        Assert.Equal(Vector3.one, pop.popup.transform.localScale);
        Assert.Equal(TrayAt + new Vector3(500, 0, 0), tray.transform.position);
        Assert.True(g.GameplayEndParticles.activeSelf);
        Assert.Equal(Vector3.one, tweezers.transform.parent.Find("star").localScale);
        Assert.Equal("20", xp.XPtext.text);
        Assert.Equal(20, MyUtils.GetInt(MyConstants.XP));
        pop.Cancel();
        Host.Run(1.5f);
        Assert.Equal("HeartSurgery_Bat", SceneManager.GetActiveScene().name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ToolBoxOpensAndClosesButUnlocksOnceAndTheHintTypesAt16CharsASecond()
    {
        Scene(100, "cotton", "tissue");
        Assert.True(g.canTap);
        // The first tap opens the box and makes toolNo 0 within 0.6 s, and a second tap while the
        // hint runs plays the open animation again.
        g.TapToolBox();
        Assert.True(g.toolAnim.IsPlaying("openToolBox"));
        Host.Run(0.6f);
        Assert.Equal(0, g.toolNo);
        g.TapToolBox();
        Assert.True(g.toolAnim.IsPlaying("openToolBox"));
        Tool_HintText h = tools[0].transform.parent.GetChild(0).GetComponent<Tool_HintText>();
        Host.Run(0.42f);
        // Typing starts after 1.02 s. 0.5 s later it shows 7 to 9 characters, about 0.5 × 16 = 8.
        Assert.Equal("", h.txtString.text);
        Host.Run(0.5f);
        Assert.InRange(h.txtString.text.Length, 7, 9);
        Host.Run(1.1f);
        Assert.Equal(Hint, h.txtString.text);
        // The Animator stays off while the text types and is on 0.8 s later, with tapping blocked
        // until AfterAnimation.
        Assert.False(h.GetComponent<Animator>().enabled);
        Host.Run(0.8f);
        Assert.True(h.GetComponent<Animator>().enabled);
        Assert.False(g.canTap);
        h.AfterAnimation();
        Assert.True(g.canTap);
        Assert.False(h.gameObject.activeSelf);
        // With tapping back, the box closes and opens again, but toolNo stays 0 and tool 1 stays
        // locked, so unlocking happens only once.
        g.TapToolBox();
        Assert.True(g.toolAnim.IsPlaying("closeToolBox"));
        g.EnableToolBox();
        g.TapToolBox();
        Assert.True(g.toolAnim.IsPlaying("openToolBox"));
        Host.Run(1);
        Assert.Equal(0, g.toolNo);
        Assert.Equal("Untagged", tools[1].tag);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ALockedToolStaysAndOneReleasedOffItsSpotsGoesBackAndDragsAgain()
    {
        Scene(100, "cotton", "tissue");
        Unlock();
        MoveTool cotton = tools[0], tissue = tools[1];
        GameObject moving = cotton.transform.GetChild(0).gameObject;
        tissue.BeingDrag();
        // The tissue is still locked, so dragging it to its spot leaves it at its slot and the
        // blood unfaded.
        DragTo(tissue, spots["blood"][0].transform.position);
        Assert.Equal(new Vector3(-300, -300, 0), tissue.transform.position);
        Assert.Equal(1f, spots["blood"][0].GetComponent<Image>().color.a);

        cotton.BeingDrag();
        // While dragged, the cotton hides its own image and shows "moving". After 5 frames it sits
        // exactly at the pointer.
        Assert.True(moving.activeSelf);
        Assert.False(cotton.GetComponent<Image>().enabled);
        DragTo(cotton, Away, 5);
        Assert.Equal(Away, cotton.transform.position);
        cotton.EndDrag();
        // Released off its spots, a tool turns off its trigger within 0.5 s and is back in its
        // slot by 1.2 s, with "moving" hidden and its image shown again; it can then be dragged,
        // and one rub fades a gel to 0.8.
        cotton.BeingDrag();
        Host.Run(0.5f);
        Assert.False(cotton.GetComponent<BoxCollider2D>().enabled);
        Host.Run(0.7f);
        Assert.Equal(Vector3.zero, cotton.transform.localPosition);
        Assert.False(moving.activeSelf);
        Assert.True(cotton.GetComponent<Image>().enabled);
        cotton.BeingDrag();
        Assert.True(moving.activeSelf);
        Rub(cotton, spots["gel"][0], 1);
        Assert.Equal(0.8f, spots["gel"][0].GetComponent<Image>().color.a, 3);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EachClearedSpotCountsOnceAndTheToolUnlocksAfterItsLast()
    {
        Scene(100, "cotton", "tissue", "gel");
        Unlock();
        foreach (int i in new[] { 0, 1 })
        {
            MoveTool t = tools[i];
            GameObject first = spots[i == 0 ? "gel" : "blood"][0], second = spots[i == 0 ? "gel" : "blood"][1];
            t.BeingDrag();
            // Holding a tool on a spot for 10 frames fades it only once, to 0.8, so a spot counts
            // entries and not frames. Eight more rubs clear it and disable its trigger.
            DragTo(t, first.transform.position, 10);
            Assert.Equal(0.8f, first.GetComponent<Image>().color.a, 3);
            DragTo(t, Away);
            Rub(t, first, 8);
            Assert.False(first.GetComponent<BoxCollider2D>().enabled);
            // With one spot left, the same tool stays unlocked and the arrow stays at 0.
            Host.Run(2.6f);
            Assert.Equal(i, g.toolNo);
            Assert.Equal("MoveTool", t.tag);
            Assert.Equal(0f, bar.arrow.transform.localPosition.y, 1);
            // Clearing the second spot moves on to the next tool, locks this one, drops the arrow
            // to -100 and adds 10 XP.
            Rub(t, second, 6);
            t.EndDrag();
            Host.Run(3);
            Assert.Equal(i + 1, g.toolNo);
            Assert.Equal("Untagged", t.tag);
            Assert.Equal(-100f, bar.arrow.transform.localPosition.y, 1);
            Assert.Equal((10 * (i + 1)).ToString(), xp.XPtext.text);
            HintDone(i + 1);
        }
        Transform gel = spots["gel"][0].transform;
        // The gel's cut, child 0 of the same parent, fades together with the gel.
        Assert.Equal(gel.GetComponent<Image>().color.a, gel.parent.GetChild(0).GetComponent<Image>().color.a, 3);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheGelTubeAndTheSyringeCountOneSpotPerDropAndUnlockAfterTheirLast()
    {
        Scene(100, "gel", "syringe");
        Unlock();
        MoveTool tube = tools[0], syringe = tools[1];
        var piston = syringe.GetComponent<InjectionCollision>().piston;
        foreach (GameObject spot in spots["GellCollider"])
        {
            Assert.Equal("Untagged", syringe.tag);
            tube.BeingDrag();
            // Each drop parents the tube to the spot, locks the tube and disables that spot's
            // trigger, and the gel animation is playing 1.7 s after release. After both spots the
            // tube has counted 2.
            DragTo(tube, spot.transform.position);
            Assert.Equal("Untagged", tube.tag);
            Assert.Equal(spot.transform, tube.transform.parent);
            Assert.False(spot.GetComponent<BoxCollider2D>().enabled);
            tube.EndDrag();
            Host.Run(1.7f);
            Assert.True(spot.GetComponent<Animation>().IsPlaying("GelAnimation"));
        }
        Assert.Equal(2, tube.GetComponent<GellCollision>().currentCollision);
        HintDone(1);
        Assert.Equal("MoveTool", syringe.tag);
        Assert.Equal("Untagged", tube.tag);
        Assert.Equal(new Vector3(-500, -300, 0), tube.transform.position);

        GameObject one = spots["InjectionCollider"][0];
        syringe.BeingDrag();
        // Dropping the syringe on a spot unlocks the piston and shows the tap trigger.
        DragTo(syringe, one.transform.position);
        Assert.Equal("MoveTool", piston.tag);
        Assert.True(syringe.GetComponent<InjectionCollision>().tapTrigger.activeSelf);
        syringe.EndDrag();
        var inj = syringe.GetComponent<InjectionCollision>();
        // Two taps on the same spot still count once.
        inj.TapInjection();
        inj.TapInjection();
        Host.Run(2);
        Assert.Equal(1, inj.currentCollision);
        Assert.Equal("MoveTool", syringe.tag);
        Assert.Equal(1, g.toolNo);
        Assert.Equal("", pop.popupText.text);
        syringe.BeingDrag();
        // A used spot does not unlock the piston again. The second spot plus one tap makes the
        // count 2, and since the syringe is the last tool the popup follows within 4 s.
        DragTo(syringe, one.transform.position, 3);
        Assert.Equal("Untagged", piston.tag);
        DragTo(syringe, spots["InjectionCollider"][1].transform.position);
        inj.TapInjection();
        Host.Run(4);
        Assert.Equal(2, inj.currentCollision);
        Assert.StartsWith("WELL DONE!", pop.popupText.text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheTimerAtZeroShowsOutOfTimeOnceStopsAndCancelLeavesForSelection()
    {
        Scene(2, "cotton");
        // With a total of 2 s, the timer reads 1 and the bar 0.5 after about 1 s. The popup is
        // still empty at about 1.95 s.
        Host.Run(1.05f);
        Assert.Equal(1, top.timer);
        Assert.Equal(0.5f, top.timeBar.fillAmount, 3);
        Host.Run(0.9f);
        Assert.Equal("", pop.popupText.text);
        Host.Run(1);
        // By about 2.95 s the out-of-time popup is up, the timer has stopped and the bar is empty.
        Assert.StartsWith("OUT OF TIME!", pop.popupText.text);
        Assert.False(top.runTimer);
        Assert.Equal(0f, top.timeBar.fillAmount, 3);
        // Restarting the timer by hand is not stopped again, so the timeout acts only once. Cancel
        // then loads SelectionScreen.
        top.runTimer = true;
        Host.Run(2);
        Assert.True(top.runTimer);
        pop.Cancel();
        Host.Run(1.5f);
        Assert.Equal("SelectionScreen", SceneManager.GetActiveScene().name);
    }
}
