/*
 * Exercises the angina popup's mini-games end to end. Layout builds part two's tool slots, the
 * popup manager, heart and sew tray, plus the angina popup with its artery, six tag-coded spots,
 * three artery tools and the capsule and rod trays, and keeps references in fields the tests then
 * drive. Each test calls Layout and runs a frame, then sends drag messages through DragTo and
 * advances time with Host.Run. It asserts on tags, parents, positions, colliders and Image flags
 * at chosen moments. Those moments are the checkpoints the scripts are expected to hit, so
 * changing a tween duration or delay there means revisiting these numbers.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 8: doctor 1's angina mini-game popup (HB_ and ANG_ scripts).</summary>
public class AnginaTests : GameTest
{
    /// <summary>
    /// angina is the popup root, and popup is the HBPopup that the tests expect to come from y 1000
    /// to zero after the artery tap. tray5 is the tool inside part-two slot 5, checked to see that
    /// part two carries on.
    /// </summary>
    GameObject angina, popup, tray5;
    HB_Artery artery;
    HB_Laser laser;
    HB_Vacumm vacuum;
    HB_Dropper dropper;
    /// <summary>
    /// Layout picks each spot's collider tag by i / 2, so spot i belongs to tool i / 2.
    /// </summary>
    GameObject[] spots = new GameObject[6]; // laser 0-1, vacuum 2-3, dropper 4-5
    ANG_capsule capsule;
    ANG_rod rod;
    /// <summary>
    /// Bare 40-unit box colliders that the capsule and rod are dropped on; the capsule test also
    /// drops onto rodSpot as a wrong target.
    /// </summary>
    Transform capsuleSpot, rodSpot;

    /// <summary>
    /// Creates object n under p through Scenes.Obj, passing the active flag along, and sets its
    /// local position to (x, y, 0).
    /// </summary>
    static GameObject O(string n, Transform p, float x = 0, float y = 0, bool active = true)
    {
        var g = Scenes.Obj(n, p, active);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>
    /// Gives g a square BoxCollider2D of the given side and returns g, so calls can be chained as
    /// in Tool and the spot loop.
    /// </summary>
    static GameObject Box(GameObject g, float size)
    {
        g.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        return g;
    }

    /// <summary>
    /// Makes n plain children named o0 to o(n-1) under p, used to fill hint arrays and the rod's
    /// four part fields.
    /// </summary>
    static GameObject[] Objs(Transform p, int n)
    {
        var a = new GameObject[n];
        for (int i = 0; i < n; i++) a[i] = O("o" + i, p);
        return a;
    }

    /// <summary>A tray slot holding the tool (child 0: Image, TweenScale) and its moving image.</summary>
    static GameObject Tool(Transform tray, float x, float y, params string[] images)
    {
        // The tool sits one level under its Slot, so callers reach the slot through
        // transform.parent; its Moving child starts inactive, and every named image under Moving
        // starts with its Image disabled.
        var tool = O("Tool", O("Slot", tray, x, y).transform);
        tool.AddComponent<Image>();
        tool.AddComponent<TweenScale>().enabled = false;
        var moving = O("Moving", tool.transform, active: false);
        moving.AddComponent<Image>();
        foreach (string s in images) O(s, moving.transform).AddComponent<Image>().enabled = false;
        return Box(tool, 20);
    }

    /// <summary>
    /// Adds tweener T to g disabled, so a test can tell a script has started it by reading enabled.
    /// </summary>
    static T Tw<T>(GameObject g) where T : UITweener, new()
    {
        var t = g.AddComponent<T>();
        t.enabled = false;
        return t;
    }

    /// <summary>
    /// open sets whether the angina popup starts active: false for the test that opens it through
    /// HS_PopupManager, true for tests that go straight at the popup's tools.
    /// </summary>
    void Layout(bool open) => Host.Build(() =>
    {
        MainCamera();
        Scenes.Persistent();
        // The popup manager's heartAngina_popup is the object the first test expects OpenPopup to
        // show.
        var pm = O("PopupManager", null).AddComponent<HS_PopupManager>();
        angina = pm.heartAngina_popup = O("AnginaPopup", null, active: open);
        var hs = O("HS_Tools", null).AddComponent<HS_Tools>();
        // Eight slots stacked 40 apart at x 500; tools holds the slots (each Tool's parent), and
        // toolSeq is the same array.
        hs.tools = new GameObject[8];
        for (int i = 0; i < 8; i++) hs.tools[i] = Tool(hs.transform, 500, 40 * i).transform.parent.gameObject;
        hs.toolSeq = hs.tools;
        tray5 = hs.tools[5].transform.GetChild(0).gameObject;
        hs.ToolEnableParticle = O("Particle", hs.transform).AddComponent<ParticleSystem>();
        hs.FinishParticles = O("Finish", hs.transform).AddComponent<ParticleSystem>();
        // The first test reads this HS_Sew's turn after the job, expecting 1.
        Tool(O("SewTray", null, -600, 0).transform, 0, 0).AddComponent<HS_Sew>();
        var heart = O("Heart", O("HeartParent", null, 600, 300).transform).AddComponent<Heart_Animation>();
        heart.heart = O("HeartImg", heart.transform);
        heart.heart.AddComponent<Image>();
        O("XP", null, 0, 600).AddComponent<Text>().gameObject.AddComponent<XP>();

        Transform a = angina.transform;
        artery = O("Artery", a).AddComponent<HB_Artery>();
        O("ArteryHint", artery.transform);
        popup = O("HBPopup", a, 0, 1000);
        var info = popup.AddComponent<HB_PopupInfo>();
        // Each collider count is 2, the number of spots built per tool below.
        info.laser_coll = info.sucker_coll = info.dropper_coll = 2;
        // One popup and one hint, for artery index 0, the only index the tests tap.
        artery.popups = new[] { popup };
        artery.hints = Objs(a, 1);
        Transform group = O("Spots", popup.transform).transform;
        string[] tags = { "LaserColliderTag", "VaccumColliderTag", "DropperColliderTag" };
        // Six spots 100 apart along y 200 from x -250, each with an Image and a Mark child Image
        // read by the On and Mark helpers.
        for (int i = 0; i < 6; i++)
        {
            var s = spots[i] = Box(O("Spot" + i, group, -250 + 100 * i, 200), 40);
            s.tag = tags[i / 2];
            s.AddComponent<Image>();
            O("Mark", s.transform).AddComponent<Image>();
            // Only the vacuum spots get a TweenRotation; the last test expects it on while the
            // vacuum is held on spot 2 and off once it leaves.
            if (i / 2 == 1) Tw<TweenRotation>(s);
        }
        var hb = O("HB_Manager", a).AddComponent<HB_Manager>();
        hb.ToolEnableParticle = O("Particle", a).AddComponent<ParticleSystem>();
        hb.FinishParticles = O("Finish", a).AddComponent<ParticleSystem>();
        Transform tray = O("Tray", a, 0, -300).transform;
        // The names given become children of each tool's Moving object, so for the dropper child 0
        // is Pressed and child 1 is Drop, as the tests read them by index.
        GameObject[] t = { Tool(tray, -400, 0, "Beam"), Tool(tray, -300, 0, "Pipe", "Bulge"), Tool(tray, -200, 0, "Pressed", "Drop") };
        hb.tools = new GameObject[3];
        // Each tool is moved off its slot to local (-600, 0, 0); the tests expect the enabled tool
        // to slide to zero and the finished laser to end at (600, 0, 0).
        for (int i = 0; i < 3; i++) { hb.tools[i] = t[i].transform.parent.gameObject; t[i].transform.localPosition = new Vector3(-600, 0, 0); }
        laser = t[0].AddComponent<HB_Laser>();
        laser.laser_hints = Objs(a, 2);
        vacuum = t[1].AddComponent<HB_Vacumm>();
        vacuum.vacumm_hints = Objs(a, 2);
        dropper = t[2].AddComponent<HB_Dropper>();
        dropper.dropper_hints = Objs(a, 2);

        Transform ang = O("AngTray", a, 0, -500).transform;
        capsuleSpot = Box(O("CapsuleCollider", a, -100, -100), 40).transform;
        rodSpot = Box(O("RodCollider", a, 100, -100), 40).transform;
        capsule = Tool(ang, -100, 0).AddComponent<ANG_capsule>();
        // The timer's TweenPosition starts from x 600. The capsule test expects the timer at zero
        // while it runs and back at (600, 0, 0) when it ends; its Dial child carries the spin.
        capsule.TimerObj = O("Timer", a);
        Tw<TweenPosition>(capsule.TimerObj).from = new Vector3(600, 0, 0);
        Tw<TweenRotation>(O("Dial", capsule.TimerObj.transform));
        capsule.report = O("Report", a);
        // report scales from zero, and the capsule test expects it to reach one and later shrink
        // back to zero.
        Tw<TweenScale>(capsule.report).from = Vector3.zero;
        rod = Tool(ang, 100, 0).AddComponent<ANG_rod>();
        // Capsule and rod start with MoveToolTag, the tag the artery tools only receive once
        // enabled.
        capsule.tag = rod.tag = "MoveToolTag";
        Tw<TweenScale>(rod.rodPopup = O("RodPopup", a));
        Tw<TweenPosition>(rod.rod = O("Rod", a));
        Tw<TweenPosition>(rod.pumpObj = O("Pump", a));
        (rod.pumpCover = O("PumpCover", a)).AddComponent<Button>();
        GameObject[] parts = Objs(a, 4);
        rod.jaali = parts[0]; rod.baloon = parts[1]; rod.charbi1 = parts[2]; rod.charbi2 = parts[3];
        // All four parts start at x scale 0.5, and the rod test expects each StrechGandagi call to
        // add 0.1 to jaali and baloon: five calls reach 1.0.
        foreach (var p in parts) p.transform.localScale = new Vector3(0.5f, 1, 1);
    });

    /// <summary>Picks the tool up and drags it over a world position, then runs frames.</summary>
    static void DragTo(Component tool, Transform over, float seconds = 0.02f)
    {
        // EndDrag is never sent here, so the tool stays held over the target while Host.Run
        // advances the given seconds; that is how the tests keep a tool on a spot for its timed
        // action.
        tool.SendMessage("BeginDrag");
        PointAt(over.position);
        tool.SendMessage("Drag");
        Host.Run(seconds);
    }

    /// <summary>
    /// A cleared spot has both its BoxCollider2D and its Mark child's Image off.
    /// </summary>
    static bool On(GameObject spot) => spot.GetComponent<BoxCollider2D>().enabled;
    static bool Mark(GameObject spot) => spot.transform.GetChild(0).GetComponent<Image>().enabled;

    [Fact]
    public void ArteryToolsClearTheSpotsAndPart2GoesOnWithTool5()
    {
        Layout(false);
        // With CHAR_NO 1, OpenPopup is expected to show the angina popup, which is asserted active
        // 2.8 s later.
        MyConstants.CHAR_NO = 1;
        Host.Frame();
        HS_PopupManager.instance.OpenPopup();
        Host.Run(2.8f);
        Assert.True(angina.activeSelf);

        // The tap hides ArteryHint and hints[0] at once. The popup is at zero by 0.46 s, and the
        // laser gains MoveToolTag between 0.46 and 0.52 s. By about 1.5 s the laser has reached
        // zero with its pulse running.
        artery.TapArtery(0);
        Assert.False(artery.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(artery.hints[0].activeSelf);
        Host.Run(0.46f);
        Assert.True(popup.transform.localPosition == Vector3.zero);
        Assert.Equal("Untagged", laser.tag);
        Host.Run(0.06f);
        Assert.Equal("MoveToolTag", laser.tag);
        Host.Run(1f);
        Assert.True(laser.transform.localPosition == Vector3.zero);
        Assert.True(laser.GetComponent<TweenScale>().enabled);

        // Holding 3.1 s on each spot clears it. After the first spot the laser stays armed; after
        // the second it is untagged and, 1.5 s on, parked at (600, 0, 0) while the vacuum is armed
        // at zero.
        DragTo(laser, spots[0].transform, 3.1f);
        Assert.False(On(spots[0]) || Mark(spots[0]));
        Assert.Equal("MoveToolTag", laser.tag);
        DragTo(laser, spots[1].transform, 3.1f);
        Assert.False(On(spots[1]) || Mark(spots[1]));
        Assert.Equal("Untagged", laser.tag);
        Host.Run(1.5f);
        Assert.True(laser.transform.localPosition == new Vector3(600, 0, 0));
        Assert.Equal("MoveToolTag", vacuum.tag);
        Assert.True(vacuum.transform.localPosition == Vector3.zero);

        DragTo(vacuum, spots[2].transform, 3.1f);
        Assert.False(On(spots[2]) || Mark(spots[2]));
        // The vacuum is expected to take the spot as its child.
        Assert.Equal(vacuum.transform, spots[2].transform.parent);
        Host.Run(1.1f);
        DragTo(vacuum, spots[3].transform, 3.1f);
        Assert.Equal(vacuum.transform, spots[3].transform.parent);
        Host.Run(2.5f);
        Assert.Equal("MoveToolTag", dropper.tag);

        // The dropper is parented to the spot after 0.3 s, and a press shows Pressed. Release
        // shows Drop fully opaque 0.3 s later, and 0.9 s after that the spot's Image has faded to
        // alpha 0.
        for (int i = 4; i < 6; i++)
        {
            DragTo(dropper, spots[i].transform, 0.3f);
            Assert.Equal(spots[i].transform, dropper.transform.parent);
            dropper.DropperPress();
            Assert.True(dropper.transform.GetChild(0).GetChild(0).GetComponent<Image>().enabled);
            dropper.DropperUnpress();
            Host.Run(0.3f);
            Assert.Equal(1f, dropper.transform.GetChild(0).GetChild(1).GetComponent<Image>().canvasRenderer.GetAlpha(), 2);
            Host.Run(0.9f);
            Assert.Equal(0f, spots[i].GetComponent<Image>().canvasRenderer.GetAlpha(), 3);
        }
        Assert.Equal("Untagged", dropper.tag);
        // 0.7 s after the last spot the HBPopup is back at y 1000, the sew turn is 1 and the
        // angina popup is closed; 1.1 s later tray5 is armed and pulsing.
        Host.Run(0.7f);
        Assert.True(popup.transform.localPosition == new Vector3(0, 1000, 0));
        Assert.Equal(1, Object.FindObjectOfType<HS_Sew>().turn);
        Assert.False(angina.activeSelf);
        Host.Run(1.1f);
        Assert.Equal("MoveToolTag", tray5.tag);
        Assert.True(tray5.GetComponent<TweenScale>().enabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CapsuleDroppedOnItsSpotRunsTimerThenReport()
    {
        Layout(true);
        Host.Frame();
        var tp = capsule.TimerObj.GetComponent<TweenPosition>();
        var spin = capsule.TimerObj.transform.GetChild(0).GetComponent<TweenRotation>();
        var report = capsule.report.GetComponent<TweenScale>();
        // Released over rodSpot, the capsule is expected back at returnPosition, still armed, with
        // no timer started.
        DragTo(capsule, rodSpot, 0.1f);
        capsule.SendMessage("EndDrag");
        Host.Run(0.5f);
        Assert.Equal("MoveToolTag", capsule.tag);
        Assert.True(capsule.transform.localPosition == capsule.returnPosition);
        Assert.False(tp.enabled);

        // On capsuleSpot it is parented and untagged. After release the timer slides in between
        // 0.46 and 0.5 s and its dial spins by 1 s.
        DragTo(capsule, capsuleSpot);
        Assert.Equal(capsuleSpot, capsule.transform.parent);
        Assert.Equal("Untagged", capsule.tag);
        capsule.SendMessage("EndDrag");
        Host.Run(0.46f);
        Assert.False(tp.enabled);
        Host.Run(0.04f);
        Assert.True(tp.enabled);
        Host.Run(0.5f);
        Assert.True(spin.enabled);
        // About 10 s later the timer is still in; 1.2 s after that it has left and the report
        // scales to one, then back to zero 5 s on.
        Host.Run(9.9f);
        Assert.True(capsule.TimerObj.transform.localPosition == Vector3.zero);
        Assert.False(report.enabled);
        Host.Run(1.2f);
        Assert.True(capsule.TimerObj.transform.localPosition == new Vector3(600, 0, 0));
        Assert.True(report.enabled);
        Host.Run(0.5f);
        Assert.True(capsule.report.transform.localScale == Vector3.one);
        Host.Run(5f);
        Assert.True(capsule.report.transform.localScale == Vector3.zero);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RodBringsPumpWhosePressesStretchThenCloseTheAngina()
    {
        Layout(true);
        Host.Frame();
        DragTo(rod, rodSpot);
        Assert.Equal(rodSpot, rod.transform.parent);
        Host.Run(0.5f);
        Assert.True(rod.rodPopup.GetComponent<TweenScale>().enabled);
        Assert.False(rod.rod.GetComponent<TweenPosition>().enabled);
        Host.Run(1f);
        Assert.True(rod.rod.GetComponent<TweenPosition>().enabled);
        Host.Run(2f);
        Assert.True(rod.pumpObj.GetComponent<TweenPosition>().enabled);
        Host.Run(1.1f);
        // Five presses take jaali and baloon from 0.5 to 1.0 in steps of 0.1 while the cover stays
        // pressable. The sixth leaves jaali at 1 and disables the cover.
        for (int i = 1; i <= 5; i++)
        {
            rod.StrechGandagi();
            Assert.Equal(0.5f + 0.1f * i, rod.jaali.transform.localScale.x, 4);
            Assert.Equal(0.5f + 0.1f * i, rod.baloon.transform.localScale.x, 4);
        }
        Assert.True(rod.pumpCover.GetComponent<Button>().interactable);
        rod.StrechGandagi();
        Assert.Equal(1f, rod.jaali.transform.localScale.x, 4);
        Assert.False(rod.pumpCover.GetComponent<Button>().interactable);
        // Within 1 s the pump is at x -350 with zero scale, and a second later jaali is at x scale
        // 0.39. The popup closes 1.3 s after that, and tray5 is armed 1 s later.
        Host.Run(1f);
        Assert.Equal(-350f, rod.pumpObj.transform.localPosition.x, 3);
        Assert.True(rod.pumpObj.transform.localScale == Vector3.zero);
        Host.Run(1f);
        Assert.True(rod.jaali.transform.localScale == new Vector3(.39f, 1, 1));
        Assert.True(angina.activeSelf);
        Host.Run(1.3f);
        Assert.False(angina.activeSelf);
        Host.Run(1f);
        Assert.Equal("MoveToolTag", tray5.tag);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LaserKeepsTimeOnLeavingVacuumResetsTo5sDropperTakesOnePressASpot()
    {
        Layout(true);
        Host.Frame();
        DragTo(laser, spots[0].transform, 0.1f);
        Assert.True(On(spots[0]));
        Assert.True(laser.transform.localPosition == new Vector3(-600, 0, 0));
        artery.TapArtery(0);
        Host.Run(1.5f);

        // The angina root's position serves as a point off every spot.
        Transform away = capsuleSpot.parent;
        DragTo(laser, spots[0].transform, 2f);
        DragTo(laser, away, 0.5f);
        DragTo(laser, spots[0].transform, 1.1f);
        Assert.False(On(spots[0]));
        DragTo(laser, spots[1].transform, 3.1f);
        Host.Run(1.5f);

        // Vacuum time restarts on leaving: 2 s on, then away (the spin stops), then 4.9 s back
        // still leaves spot 2 on. It clears 0.2 s later, after more than 5 s in one stay.
        var spin = spots[2].GetComponent<TweenRotation>();
        DragTo(vacuum, spots[2].transform, 2f);
        Assert.True(spin.enabled);
        DragTo(vacuum, away, 0.5f);
        Assert.False(spin.enabled);
        DragTo(vacuum, spots[2].transform, 4.9f);
        Assert.True(On(spots[2]));
        Host.Run(0.2f);
        Assert.False(On(spots[2]));
        Host.Run(1.1f);
        DragTo(vacuum, spots[3].transform, 3.1f);
        Host.Run(2.5f);

        // A press off any spot shows nothing. On spot 4, a second press after a press-and-release
        // shows no Pressed image, so each spot takes one press.
        var pressed = dropper.transform.GetChild(0).GetChild(0).GetComponent<Image>();
        dropper.DropperPress();
        Assert.False(pressed.enabled);
        DragTo(dropper, spots[4].transform, 0.3f);
        dropper.DropperPress();
        dropper.DropperUnpress();
        dropper.DropperPress();
        Assert.False(pressed.enabled);
        Assert.Empty(Host.Errors);
    }
}
