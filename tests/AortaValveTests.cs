/*
 * Drives the aorta valve popup and its seven tools. Layout builds a part-two root with eight
 * HS_Tools slots, XP, sew and heart objects and the closed popup. It then fills the popup with
 * VALVE_Tools, the damaged and old valves, a side tray, five stitches and seven tool trays, each
 * tool given its VALVE_ script and the children that script is handed. Tests open the popup
 * through HS_PopupManager or directly with Open, move tools with Drop and Move, and advance time
 * with Host.Run. A tool counts as armed when tagged Move, and the tests expect the order spray,
 * clip, scissor, tweezer, new pipe, needle, dropper.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 9: doctor 2's aorta valve popup (VALVE_ scripts), opened from part 2 by HS_PopupManager.</summary>
public class AortaValveTests : GameTest
{
    /// <summary>
    /// The needle test relies on tool 5 being named needle.
    /// </summary>
    static readonly string[] Names = { "bottomSpray", "bottomClip", "bottomScissor", "bottomTweezer", "bottomNewPipe", "needle", "dropper" };
    /// <summary>
    /// valve is the damagedValve drop target, oldValve the image the tweezer lifts, and sideTray
    /// the tray that rises to receive it.
    /// </summary>
    GameObject popup, valve, oldValve, sideTray;
    /// <summary>
    /// tools holds the tool images, not their trays; clips is one array shared by the clip and pipe
    /// scripts.
    /// </summary>
    GameObject[] tools = new GameObject[7], clips, stitches = new GameObject[5];
    VALVE_Tools vt;
    HS_Tools hs;
    /// <summary>
    /// The spray's particle system under its moving child, whose starts the main test counts.
    /// </summary>
    ParticleSystem puff;

    static GameObject O(string n, Transform p, float x = 0, float y = 0, bool on = true)
    {
        var g = Scenes.Obj(n, p, on);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }
    /// <summary>
    /// Adds an Image whose enabled flag follows on, while the object itself is left active; On
    /// reads that flag.
    /// </summary>
    static GameObject Img(string n, Transform p, float x = 0, float y = 0, bool on = true)
    {
        var g = O(n, p, x, y);
        g.AddComponent<Image>().enabled = on;
        return g;
    }
    static void Box(GameObject g, float s) { g.AddComponent<BoxCollider2D>().size = new Vector2(s, s); }
    /// <summary>
    /// Tweeners start disabled with a 0.3 s duration, which the timings below assume.
    /// </summary>
    static T Tw<T>(GameObject g) where T : UITweener, new() { var t = g.AddComponent<T>(); t.enabled = false; t.duration = 0.3f; return t; }
    /// <summary>
    /// No play on awake and a 0.1 s duration, so each puff start the main test sees comes from a
    /// script playing it.
    /// </summary>
    static ParticleSystem Ps(string n, Transform p) { var s = O(n, p).AddComponent<ParticleSystem>(); s.playOnAwake = false; s.duration = 0.1f; return s; }
    static bool On(GameObject g) { return g.GetComponent<Image>().enabled; }

    /// <summary>Part 2 (HS_Tools, HS_Sew, Heart_Animation, HS_PopupManager) with the aorta popup, closed.</summary>
    void Layout()
    {
        Host.Build(() =>
        {
            Scenes.Persistent();
            MainCamera();
            Transform p2 = O("Part2", null).transform;
            hs = p2.gameObject.AddComponent<HS_Tools>();
            hs.tools = new GameObject[8];
            hs.toolSeq = new GameObject[8];
            // Slot i sits at x -900 with tool i and a pulsing move image under it; the main test
            // reads hs.tools[5].GetChild(0), that move image, for its tag.
            for (int i = 0; i < 8; i++)
            {
                hs.toolSeq[i] = O("seq" + i, p2, -900);
                hs.tools[i] = O("tool" + i, hs.toolSeq[i].transform);
                Tw<TweenScale>(Img("move" + i, hs.tools[i].transform));
            }
            hs.ToolEnableParticle = Ps("enable2", p2);
            hs.FinishParticles = Ps("finish2", p2);
            GameObject xp = O("XP", p2);
            xp.AddComponent<Text>();
            xp.AddComponent<XP>();
            O("Sew", p2).AddComponent<HS_Sew>();
            O("sewMove", p2.Find("Sew"));
            var heart = O("Heart", O("HeartParent", p2).transform).AddComponent<Heart_Animation>();
            heart.heart = Img("heartImg", p2);
            popup = O("AortaPopup", p2, 0, 0, false);
            // The main test expects OpenPopup to show this popup when CHAR_NO is 2.
            p2.gameObject.AddComponent<HS_PopupManager>().heartAorta_popup = popup;

            Transform P = popup.transform;
            vt = O("ValveTools", P).AddComponent<VALVE_Tools>();
            vt.tools = tools;
            // Trays start at x -800 and 800, and the main test expects them at -500 and 500 once
            // the popup has run 5.1 s.
            vt.leftTools = O("leftTools", P, -800);
            vt.rightTools = O("rightTools", P, 800);
            vt.hints = new[] { O("hint", P, 0, 0, false) };
            vt.ToolEnableParticle = Ps("enable", P);
            vt.FinishParticles = Ps("finish", P);
            Box(valve = O("damagedValve", P), 100);
            oldValve = Img("oldValve", P, 0, 200);
            Box(O("tweezerCollider", oldValve.transform), 40);
            GameObject empty = Img("emptyValve", P, 0, 0, false);
            clips = new[] { Img("clipA", P, 0, 0, false), Img("clipB", P, 0, 0, false) };
            sideTray = O("sideTray", P, 250, -600);
            Box(sideTray, 80);
            Img("trayValve", sideTray.transform);
            // sideTray tweens from (250, -600) up to (250, -250); the tweezer test expects it up
            // while the valve is carried and down again after the drop.
            var tp = Tw<TweenPosition>(sideTray);
            tp.from = sideTray.transform.localPosition;
            tp.to = new Vector3(250, -250, 0);
            var hints = new GameObject[5];
            // Five stitches 100 apart on y -200 with hidden Images, each with an inactive
            // stitchHint child passed to the needle script.
            for (int i = 0; i < 5; i++)
            {
                stitches[i] = Img("stitch" + (i + 1), P, -200 + 100 * i, -200, false);
                Box(stitches[i], 20);
                hints[i] = Img("stitchHint", stitches[i].transform);
                hints[i].SetActive(false);
            }
            for (int i = 0; i < 7; i++)
            {
                // Tools 0 to 3 go on the left tray and 4 to 6 on the right, each column stepping
                // down 130 from y 200 by i % 4.
                GameObject tray = Img("tray" + i, (i < 4 ? vt.leftTools : vt.rightTools).transform, 0, 200 - 130 * (i % 4));
                Tw<TweenScale>(tray);
                GameObject t = tools[i] = Img(Names[i], tray.transform);
                Box(t, 40);
                // Clip and needle have no moving child. The other moving children start inactive,
                // except the dropper's, which stays active with its Image off and is the drop
                // image the dropper checks read.
                GameObject m = i == 1 || i == 5 ? null : Img("moving", t.transform);
                if (m != null && i != 6) m.SetActive(false);
                if (i == 0) { Ps("sprayParticles", m.transform); t.AddComponent<VALVE_Spray>().movingSprayLoc = "spray"; }
                if (i == 1) t.AddComponent<VALVE_Clip>().attachedClips = clips;
                if (i == 2) { Tw<TweenRotation>(O("blade1", m.transform)); Tw<TweenRotation>(O("blade2", m.transform)); t.AddComponent<VALVE_Scissor>(); }
                // The pipe gets the same clips array as the clip tool, and the main test expects
                // its drop to hide both clips.
                if (i == 3) { var tw = t.AddComponent<VALVE_Tweezer>(); tw.sideTray = sideTray; tw.emptyValve = empty; tw.tweezerLoc = "tweezerValve"; }
                if (i == 4) { Box(m, 10); var pa = t.AddComponent<VALVE_Patti>(); pa.emptyValve = empty; pa.attachedClips = clips; }
                if (i == 5) { Tw<TweenRotation>(t); Tw<TweenScale>(t); t.AddComponent<VALVE_Stitch>().stitchHints = hints; }
                if (i == 6) { m.GetComponent<Image>().enabled = false; Tw<TweenPosition>(m); t.AddComponent<VALVE_Dropper>(); }
            }
            puff = tools[0].transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>();
        });
        // One frame is run after building so that a frame has passed before a test acts.
        Host.Frame();
    }

    /// <summary>The popup opened straight away, its trays in and tool n enabled.</summary>
    void Open(int n)
    {
        // Opens the popup directly, skipping HS_PopupManager. The 2.3 s lets the trays arrive
        // before EnableTool(n); n 0 skips the call, as tool 0 is armed by the popup itself.
        Layout();
        popup.SetActive(true);
        Host.Run(2.3f);
        if (n > 0) vt.EnableTool(n);
        Host.Run(0.6f);
    }

    /// <summary>Presses tool i, drags it over a world position, lets the trigger pass run, and releases it.</summary>
    void Drop(int i, Vector3 at, bool release = true)
    {
        // Unlike the angina DragTo, Move runs exactly one frame, so a trigger acts in that frame
        // and the release follows at once.
        tools[i].SendMessage("BeginDrag");
        Move(i, at);
        if (release) tools[i].SendMessage("EndDrag");
    }

    void Move(int i, Vector3 at)
    {
        PointAt(at);
        tools[i].SendMessage("Drag");
        Host.Frame();
    }

    bool Armed(int i) { return tools[i].tag == "Move"; }
    Vector3 At(GameObject g) { return g.transform.position; }

    [Fact]
    public void ValveJobRunsFromPart2PopupThroughSevenToolsAndBack()
    {
        MyConstants.CHAR_NO = 2;
        Layout();
        HS_PopupManager.instance.OpenPopup();
        Host.Run(2.8f);
        Assert.True(popup.activeSelf);
        Host.Run(1.4f);
        Assert.False(Armed(0));
        Host.Run(0.9f);
        Assert.Equal(-500, vt.leftTools.transform.localPosition.x, 1);
        Assert.Equal(500, vt.rightTools.transform.localPosition.x, 1);
        Assert.True(Armed(0));
        Assert.NotNull(tools[0].GetComponent<iTween>());

        Drop(0, At(valve));
        // Counts not-alive to alive changes over 160 frames after the spray drop; three puffs are
        // expected before the clip is armed.
        int puffs = 0;
        for (int f = 0; f < 160; f++)
        {
            bool was = puff.IsAlive(false);
            Host.Frame();
            if (!was && puff.IsAlive(false)) puffs++;
        }
        Assert.Equal(3, puffs);
        Assert.True(Armed(1));

        // Two clip drops 0.6 s apart show both clips, and two scissor drops 2.5 s apart arm the
        // tweezer.
        for (int k = 0; k < 2; k++) { Drop(1, At(valve)); Host.Run(0.6f); }
        Assert.True(On(clips[0]) && On(clips[1]) && Armed(2));
        for (int k = 0; k < 2; k++) { Drop(2, At(valve)); Host.Run(2.5f); }
        Assert.True(Armed(3));

        // The tweezer lifts the old valve, hiding it, and over the side tray it arms the pipe
        // within 1 s.
        Drop(3, At(oldValve));
        Assert.False(On(oldValve));
        Host.Run(0.5f);
        Move(3, At(sideTray));
        Host.Run(1);
        Assert.True(Armed(4));

        Drop(4, At(valve));
        Assert.False(On(clips[0]) || On(clips[1]));
        Host.Run(0.6f);
        Assert.True(Armed(5));
        // The needle goes on each stitch with 0.8 s between; after the fifth the dropper is armed
        // 1 s later.
        foreach (GameObject s in stitches) { Drop(5, At(s)); Host.Run(0.8f); }
        Assert.True(On(stitches[4]));
        Host.Run(1);
        Assert.True(Armed(6));

        Drop(6, At(valve));
        // On the valve the press shows the drop, and 5.5 s later the popup is closed.
        tools[6].GetComponent<VALVE_Dropper>().PointerDown(tools[6]);
        Assert.True(On(tools[6].transform.GetChild(0).gameObject));
        Host.Run(5.5f);
        Assert.False(popup.activeSelf);
        Host.Run(1.2f);
        Assert.Equal("MoveToolTag", hs.tools[5].transform.GetChild(0).tag);
        Assert.Equal(1, hs.transform.Find("Sew").GetComponent<HS_Sew>().turn);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ClipAndScissorNeedTwoDropsTheFirstReArming()
    {
        Open(1);
        Drop(1, At(valve));
        Assert.True(On(clips[0]));
        Assert.False(On(clips[1]) || Armed(2));
        Host.Run(0.6f);
        Assert.True(On(tools[1]) && tools[1].GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(Vector3.zero, tools[1].transform.localPosition);
        Drop(1, At(valve));
        Assert.True(On(clips[1]) && Armed(2));
        Assert.Equal("Untagged", tools[1].tag);

        // The scissor is parented to the valve on drop and is back on its tray at zero 2.5 s
        // later; only the second cut arms the tweezer.
        Transform tray = tools[2].transform.parent;
        Drop(2, At(valve));
        Assert.Equal(valve.transform, tools[2].transform.parent);
        Host.Run(2.5f);
        Assert.True(Armed(2) && !Armed(3));
        Assert.Equal(tray, tools[2].transform.parent);
        Assert.Equal(Vector3.zero, tools[2].transform.localPosition);
        Drop(2, At(valve));
        Host.Run(2.5f);
        Assert.True(Armed(3));
        Assert.Equal("Untagged", tools[2].tag);
        Assert.Equal(Vector3.zero, tools[2].transform.localPosition);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TweezerHoldingValveGoesAsideAndEndsOnSideTray()
    {
        Open(3);
        Drop(3, new Vector3(-200, 0, 0));
        Host.Run(0.3f);
        Assert.Equal(Vector3.zero, tools[3].transform.localPosition);
        Drop(3, At(oldValve));
        Assert.Equal("Respawn", tools[3].tag);
        Assert.False(On(oldValve));
        Host.Run(0.4f);
        Assert.Equal(new Vector3(500, 400, 0), tools[3].transform.localPosition);
        Assert.Equal(new Vector3(250, -250, 0), sideTray.transform.localPosition);
        Assert.False(Armed(4));
        Move(3, At(sideTray));
        Assert.Equal("Untagged", tools[3].tag);
        Assert.Equal(sideTray.transform, tools[3].transform.parent);
        Host.Run(1.2f);
        Assert.True(Armed(4));
        Assert.Equal(new Vector3(250, -600, 0), sideTray.transform.localPosition);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NeedleSewsOnlyStitchesWhenNamedNeedleAndFliesHomeAfterFifth()
    {
        Open(5);
        Drop(5, At(valve));
        Host.Run(0.4f);
        Assert.True(Armed(5));
        Assert.Equal(Vector3.zero, tools[5].transform.localPosition);
        tools[5].name = "needle2";
        Drop(5, At(stitches[0]));
        Host.Run(0.8f);
        Assert.False(On(stitches[0]));
        Assert.True(stitches[0].GetComponent<BoxCollider2D>().enabled);
        tools[5].name = "needle";
        for (int i = 0; i < 5; i++)
        {
            Assert.False(Armed(6));
            Drop(5, At(stitches[i]));
            Assert.Equal(stitches[i].transform, tools[5].transform.parent);
            Host.Run(0.8f);
            Assert.True(On(stitches[i]));
            Assert.Equal(i < 4, Armed(5));
        }
        Host.Run(1);
        Assert.True(Armed(6));
        Assert.Equal(Vector3.zero, tools[5].transform.localPosition);
        Assert.False(On(tools[5]));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DropperDripsOnceOnlyWhenOnValve()
    {
        Open(6);
        var d = tools[6].GetComponent<VALVE_Dropper>();
        GameObject drop = tools[6].transform.GetChild(0).gameObject;
        d.PointerDown(tools[6]);
        Assert.False(On(drop));
        Drop(6, At(valve));
        d.PointerDown(tools[6]);
        Assert.True(On(drop));
        Host.Run(1);
        Assert.False(On(drop));
        d.PointerDown(tools[6]);
        Assert.False(On(drop));
        Host.Run(7);
        Assert.False(popup.activeSelf);
        Assert.Equal(10, MyUtils.GetInt(MyConstants.XP));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DragStopsPulseAndToolsWaitForTheirTurn()
    {
        // One frame changes the spray's scale through its iTween pulse, and BeginDrag removes that
        // iTween. The unarmed clip dropped on the valve stays at zero with clip A hidden.
        Open(0);
        Vector3 s = tools[0].transform.localScale;
        Host.Frame();
        Assert.NotEqual(s, tools[0].transform.localScale);
        tools[0].SendMessage("BeginDrag");
        Assert.Null(tools[0].GetComponent<iTween>());
        tools[0].SendMessage("EndDrag");
        Drop(1, At(valve));
        Assert.Equal(Vector3.zero, tools[1].transform.localPosition);
        Assert.False(On(clips[0]));
    }

    [Fact]
    public void MovingAndTouchToolsFollowPointerAndReturn()
    {
        VALVE_MovingTool mt = null;
        VALVE_TouchTools1 t1 = null;
        VALVE_TouchTools2 t2 = null;
        // Three loose tools: a VALVE_MovingTool two levels deep, plus VALVE_TouchTools1 and
        // VALVE_TouchTools2 whose return positions equal their start.
        Host.Build(() =>
        {
            MainCamera();
            GameObject g = O("mt", O("mid", O("root", null).transform).transform, 100);
            Img("img", g.transform, 0, 0, false);
            mt = g.AddComponent<VALVE_MovingTool>();
            t1 = Img("t1", null, -100).AddComponent<VALVE_TouchTools1>();
            t1.returnPosition = new Vector3(-100, 0, 0);
            t2 = Img("t2", null, 0, 100).AddComponent<VALVE_TouchTools2>();
            Img("img2", t2.transform, 0, 0, false);
            t2.returnPosition = new Vector3(0, 100, 0);
            mt.tag = t1.tag = t2.tag = "Move";
        });
        Host.Frame();
        var p = new Vector3(300, 200, 0);
        // The moving tool moves only its first child and keeps its own place, while the others
        // move themselves. The shown Image is on while dragging. 0.3 s after release the moved
        // transform is home and only TouchTools1's Image is still on, while TouchTools2's own
        // Image is on.
        foreach (MonoBehaviour t in new MonoBehaviour[] { mt, t1, t2 })
        {
            Vector3 home = t.transform.position;
            Transform moved = t == mt ? t.transform.GetChild(0) : t.transform;
            Image shown = t == t1 ? t.GetComponent<Image>() : t.transform.GetChild(0).GetComponent<Image>();
            t.SendMessage("BeginDrag");
            PointAt(p);
            t.SendMessage("Drag");
            Assert.Equal(p, moved.position);
            Assert.True(shown.enabled);
            if (t == mt) Assert.Equal(home, t.transform.position);
            t.SendMessage("EndDrag");
            Host.Run(0.3f);
            Assert.Equal(home, moved.position);
            Assert.Equal(t == t1, shown.enabled);
            if (t == t2) Assert.True(t.GetComponent<Image>().enabled);
        }
        Assert.Empty(Host.Errors);
    }
}
