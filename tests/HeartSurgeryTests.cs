/*
 * Drives the heart-surgery part through the test host: each test builds the layout, advances
 * simulated time with Host.Run or single frames with Host.Frame, and moves tools by pointing the
 * mouse at a spot and sending drag messages to the tool. A tool counts as enabled only while its
 * tag is "MoveToolTag". The tests follow the chain in which finishing one tool's steps turns on
 * the next. Most tests jump into the middle of that chain with T.EnableTool. Along the way they
 * check parents, positions, fill amounts, XP, unlock flags and recorded ad placements.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 7: part 2, the heart surgery (HS_Tools and its tools).</summary>
public partial class HeartSurgeryTests : GameTest
{
    /// <summary>
    /// xUnit makes a new instance for every test, so each test gets a freshly built layout that has
    /// already run one frame.
    /// </summary>
    public HeartSurgeryTests()
    {
        Host.Build(Lay);
        Host.Frame();
    }

    /// <summary>Runs until the first tools have come in and tool 0 is enabled.</summary>
    static void Ready() { Host.Run(2); }

    /// <summary>
    /// Every enabled-or-not check in these tests reads this tag, which is why some tests set tags
    /// back to "Untagged" by hand between rounds.
    /// </summary>
    bool On(int i) { return tool[i].tag == "MoveToolTag"; }

    static Vector3 At(GameObject g) { return g.transform.position; }

    /// <summary>
    /// Spot keys are the row object's name with the index appended; for a row named "R", k = 3
    /// looks up "R3".
    /// </summary>
    GameObject Sp(GameObject row, int k) { return spot[row.name + k]; }

    /// <summary>Points at the spot, calls the object's Drag and runs a frame (the trigger pass).</summary>
    static void Move(GameObject g, GameObject at)
    {
        PointAt(At(at));
        g.SendMessage("Drag");
        Host.Frame();
    }

    /// <summary>
    /// EndDrag is sent only after Move's frame, so the trigger pass runs while the object is still
    /// being dragged.
    /// </summary>
    static void Drop(GameObject g, GameObject at)
    {
        g.SendMessage("BeginDrag");
        Move(g, at);
        g.SendMessage("EndDrag");
    }

    [Fact]
    public void ToolsComeInAndTheStepsRunToWellDone()
    {
        // With CHAR_NO 1, the finish sets CHAR_2_UNLOCKED and leaves CHAR_3_UNLOCKED unset, as the
        // last asserts check.
        MyConstants.CHAR_NO = 1;
        Host.Run(0.5f);
        Assert.False(On(0));
        Host.Run(1.5f);
        // By 2 s the first eight slots have slid in to x 0, while slot 8 is still waiting at x
        // -200.
        for (int i = 0; i < 8; i++) Assert.Equal(0, slot[i].transform.localPosition.x, 2);
        Assert.Equal(-200, slot[8].transform.localPosition.x, 2);
        Assert.True(On(0));
        Assert.False(On(1));

        // The drop parents the syringe to its collider, the click finishes the injection, and tool
        // 1 comes on within 1.1 s.
        Drop(tool[0], spot["InjectionCollider"]);
        Assert.Same(spot["InjectionCollider"].transform, tool[0].transform.parent);
        Get<HS_Injection>(0).InjectionClick();
        Host.Run(1.1f);
        Assert.True(On(1));

        var mk = Get<HS_Marker>(1);
        Drop(tool[1], spot["MarkerCollider"]);
        // Each step moves the mouse 2 pixels down from y 700 and calls Marker_Drag directly. At k
        // = 100 (200 pixels) the line is 60–80% filled. Once the fill reaches 1, the test runs 1.1
        // s so tool 2 can come on, and that ends the loop. The cap of 150 keeps a stuck marker
        // from looping forever.
        for (int k = 0; k < 150 && !On(2); k++)
        {
            Input.mousePosition = new Vector3(600, 700 - 2 * k, 0);
            mk.Marker_Drag();
            if (k == 100) Assert.InRange(mk.markerline_img.fillAmount, 0.6f, 0.8f);
            if (mk.markerline_img.fillAmount >= 1) Host.Run(1.1f);
        }
        Assert.Equal(1, mk.markerline_img.fillAmount);
        Assert.True(On(2));
        // After the injection and marker steps, the saved XP is 20.
        Assert.Equal(20, MyUtils.GetInt(MyConstants.XP));

        // The end: the medicine hands on to the bandage, which wraps its seven spots.
        T.EnableTool(12);
        var md = Get<HS_Medicine>(12);
        Drop(tool[12], spot["MedicineCollider"]);
        // The medicine hint hides as soon as the tool is dropped. The image is fully faded in by
        // 1.8 s, but tool 13 comes on only in the following 0.5 s, together with the bandage row.
        Assert.False(md.medicine_hint.activeSelf);
        Host.Run(1.8f);
        Assert.Equal(1, md.medicine.canvasRenderer.GetAlpha());
        Assert.False(On(13));
        Host.Run(0.5f);
        Assert.True(On(13));
        Assert.True(bandages.activeSelf);
        for (int k = 0; k < 7; k++)
        {
            // Each of the seven bandage spots needs its own drop and 2.3 s to fill completely.
            Drop(tool[13], Sp(bandages, k));
            Host.Run(2.3f);
            Assert.Equal(1, Sp(bandages, k).GetComponent<Image>().fillAmount);
        }
        // The popup is still empty right after the last bandage and shows the finish text within
        // two more seconds.
        Assert.Equal("", popup.popupText.text);
        Host.Run(2);
        Assert.Equal("WELL DONE!\n\nMisson - Part 2 - Completed", popup.popupText.text);
        Assert.True(MyUtils.GetBool(MyConstants.CHAR_2_UNLOCKED));
        Assert.False(MyUtils.GetBool(MyConstants.CHAR_3_UNLOCKED));
        Host.Run(1);
        // One second later, placement 4 is the only entry recorded.
        Assert.Equal(new[] { 4 }, ConsoliAds.Placements);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void KnifeAndTissueFinishOnceAndEnableThreeAndFour()
    {
        Ready();
        T.EnableTool(2);
        var kn = Get<HS_Knife>(2);
        Drop(tool[2], spot["KnifeCollider"]);
        // The knife is dragged 200 steps of 2 pixels each, and the blood fill has to end at
        // exactly 1.
        for (int k = 0; k < 200; k++)
        {
            Input.mousePosition = new Vector3(600, 700 - 2 * k, 0);
            kn.KnifeDrag();
        }
        Assert.Equal(1, kn.blood_image.fillAmount);
        Host.Run(0.6f);
        Assert.True(On(3));
        var ts = Get<HS_Tissue>(3);
        tool[3].SendMessage("BeginDrag");
        int passes = 0;
        // One pass moves the tissue onto the knife blood and then off it onto the marker collider.
        // Tool 3 switches itself off after 20 or 21 passes, and the cap of 30 stops the loop if it
        // never does. The upper bound of 1.06 on the tissue alpha lets the fade overshoot 1
        // slightly.
        for (; On(3) && passes < 30; passes++)
        {
            Move(tool[3], spot["knife_blood"]);
            Move(tool[3], spot["MarkerCollider"]);
        }
        Assert.InRange(passes, 20, 21);
        Assert.True(ts.blood_img.color.a <= 0);
        Assert.InRange(ts.bloodytissue_img.color.a, 0.99f, 1.06f);
        Host.Run(0.6f);
        Assert.True(On(4));
        Assert.Equal(30, MyUtils.GetInt(MyConstants.XP));
    }

    [Fact]
    public void StretcherOpensInFiveStepsAndClosingPutsItBack()
    {
        Ready();
        T.EnableTool(4);
        // The first left drop takes the left half. A right drop straight after it is ignored,
        // since strR stays inactive. The same drop repeated 0.4 s later does take.
        Drop(tool[4], spot["StrecherCollider_left"]);
        Assert.Same(spot["StrecherCollider_left"].transform, strL.transform.parent);
        Drop(tool[4], spot["StrecherCollider_right"]);
        Assert.False(strR.activeSelf);
        Host.Run(0.4f);
        Drop(tool[4], spot["StrecherCollider_right"]);
        Assert.Same(spot["StrecherCollider_right"].transform, strR.transform.parent);
        // Tool 5 comes on between 2.3 s and 2.6 s after the right half is placed.
        Host.Run(2.3f);
        Assert.False(On(5));
        Host.Run(0.3f);
        Assert.True(On(5));
        // Opened: the wound is 703 wide, the heart 484 wide, and the halves sit at x -410 and 410.
        Assert.Equal(703, wound.GetComponent<RectTransform>().sizeDelta.x, 2);
        Assert.Equal(484, yheart.GetComponent<RectTransform>().sizeDelta.x, 2);
        Assert.Equal(-410, strL.transform.localPosition.x, 2);
        Assert.Equal(410, strR.transform.localPosition.x, 2);
        // The close coroutine is started by name. Within 3.1 s both widths shrink back to 100, and
        // tool 11 comes on within another 2.2 s while slot 4 slides out to x 200 and slot 13
        // slides in to 0.
        strL.GetComponent<HS_StrecherCollision>().StartCoroutine("CloseStrecher");
        Host.Run(3.1f);
        Assert.Equal(100, wound.GetComponent<RectTransform>().sizeDelta.x, 2);
        Assert.Equal(100, yheart.GetComponent<RectTransform>().sizeDelta.x, 2);
        Assert.False(On(11));
        Host.Run(2.2f);
        Assert.True(On(11));
        Assert.Equal(200, slot[4].transform.localPosition.x, 2);
        Assert.Equal(0, slot[13].transform.localPosition.x, 2);
    }

    [Fact]
    public void FourScissorCutsStopTheHeartbeatAndBringTheSecondGroup()
    {
        Ready();
        // The heart image is switched off by hand so that any re-enable shows up. It is on again
        // after the fourth cut, but when switched off once more it stays off for 3 s, so the
        // heartbeat has stopped.
        var img = heart.GetComponent<Image>();
        img.enabled = false;
        T.EnableTool(7);
        Drop(tool[7], Sp(scissors, 0));
        for (int k = 1; k < 4; k++)
        {
            Host.Run(1.4f);
            Move(tool[7], Sp(scissors, k));
        }
        Assert.True(img.enabled);
        // Right after the fourth cut the scissors row has no parent; 1.4 s later it sits under
        // heartParent.
        Assert.Null(scissors.transform.parent);
        Host.Run(1.4f);
        Assert.Same(heartParent.transform, scissors.transform.parent);
        img.enabled = false;
        Assert.False(On(8));
        Host.Run(3);
        Assert.False(img.enabled);
        Assert.True(On(8));
        // Slot 10 has slid in and slot 3 has slid out.
        Assert.Equal(0, slot[10].transform.localPosition.x, 2);
        Assert.Equal(-200, slot[3].transform.localPosition.x, 2);
    }

    [Fact]
    public void PliersFinishOnTheEleventhSpotAndTheSkeletonGoesToTheTrayAndBack()
    {
        Ready();
        T.EnableTool(6);
        Drop(tool[6], Sp(pliers, 0));
        // Spots 1 to 10 are visited 1.7 s apart. The skeleton stays untagged throughout and
        // becomes draggable, under the pliers, only 1.7 s after the eleventh spot.
        for (int k = 1; k < 11; k++)
        {
            Host.Run(1.7f);
            Assert.Equal("Untagged", skeleton.tag);
            Move(tool[6], Sp(pliers, k));
        }
        Host.Run(1.7f);
        Assert.Equal("MoveToolTag", skeleton.tag);
        Assert.Same(pliers.transform, skeleton.transform.parent);
        // The tray rises to y -200 within 1.3 s. Dropping the skeleton on it parents it there,
        // turns tool 5 on and hides the pliers. After 5.1 s the skeleton is hidden and the tray is
        // back down at -1200.
        Host.Run(1.3f);
        Assert.Equal(-200, tray.transform.position.y, 2);
        Drop(skeleton, tray);
        Assert.Same(tray.transform, skeleton.transform.parent);
        Assert.True(On(5));
        Assert.False(pliers.activeSelf);
        Host.Run(5.1f);
        Assert.False(skeleton.activeSelf);
        Assert.Equal(-1200, tray.transform.position.y, 2);
        // BringTrayWithSkeleton returns the tray. Dropping the skeleton on SkeletonCut turns on
        // tool 10 and shows the pliers again.
        tray.GetComponent<HS_Handtray>().BringTrayWithSkeleton();
        Host.Run(2.1f);
        Drop(skeleton, spot["SkeletonCut"]);
        Assert.Same(spot["SkeletonCut"].transform, skeleton.transform.parent);
        Assert.True(On(10));
        Assert.True(pliers.activeSelf);
    }

    [Fact]
    public void TongsCarryTheHeartPipesAreSetAndClickedAndTheFreshHeartIsMassaged()
    {
        Ready();
        var img = heart.GetComponent<Image>();
        // The heartbeat is stopped first, so that only the massage step changes the image's
        // enabled flag later on.
        heart.GetComponent<Heart_Animation>().StopHeartBeat();
        T.EnableTool(8);
        Drop(tool[8], spot["TongCollider"]);
        Host.Run(0.3f);
        // The tongs pick up the heart 0.3 s after the drop, and moving them to the tray leaves the
        // heart there within 0.7 s.
        Assert.Same(tool[8].transform, heart.transform.parent);
        Host.Run(1.3f);
        Move(tool[8], tray);
        Host.Run(0.7f);
        Assert.Same(tray.transform, heart.transform.parent);
        Host.Run(1.3f);
        var pipes = machine.pipes;
        // Only the first pipe is visible at the start. Each pipe dragged onto its spot reveals the
        // next one, and the fourth click makes the heart draggable.
        Assert.True(pipes[0].GetComponent<Image>().enabled);
        Assert.False(pipes[1].GetComponent<Image>().enabled);
        for (int k = 0; k < 4; k++)
        {
            Host.Run(0.4f);
            PointAt(At(Sp(pipeSpots, k)));
            machine.PipeDrag(pipes[k]);
            Host.Frame();
            Assert.Same(Sp(pipeSpots, k).transform, pipes[k].transform.parent);
            if (k < 3) Assert.True(pipes[k + 1].GetComponent<Image>().enabled);
            machine.PipeClick(pipes[k]);
        }
        Assert.Equal("MoveToolTag", heart.tag);
        Host.Run(1.3f);
        // The machine image switches to a frame whose name starts with "machine_".
        Assert.StartsWith("machine_", machine.machine_img.sprite.name);
        Drop(heart, heartParent);
        Assert.Same(heartParent.transform, heart.transform.parent);
        // Once the heart is back under heartParent, a second round of clicks returns each pipe
        // under the machine. Tool 9 comes on only after the fourth of these clicks.
        for (int k = 0; k < 4; k++)
        {
            Assert.False(On(9));
            machine.PipeClick(pipes[k]);
            Assert.Same(machine.transform, pipes[k].transform.parent);
        }
        Assert.True(On(9));
        Host.Run(2.3f);
        // The tongs are re-enabled for the massage. With the image switched off by hand, it stays
        // off for 3.4 s along with tool 5, and both come on within the next 2 s.
        T.EnableTool(8);
        img.enabled = false;
        Drop(tool[8], spot["TongMassageCollider"]);
        Host.Run(3.4f);
        Assert.False(img.enabled);
        Assert.False(On(5));
        Host.Run(2);
        Assert.True(img.enabled);
        Assert.True(On(5));
    }

    [Fact]
    public void EachJhilriTurnNeedsBothSidesBeforeTheNext()
    {
        Ready();
        // The left stretcher half is activated by hand, and the Jhilri animation component is
        // found two first-children below tool 5.
        strL.SetActive(true);
        var an = tool[5].transform.GetChild(0).GetChild(0).GetComponent<HS_JhilriAnimation>();
        var jh = Get<HS_Jhilri>(5);
        // Each of the four turns needs a drop, a click and 1.1 s on both the left and the right
        // spot of jg[t]. jh.turn stays at t until both sides are done, and only then does the next
        // group appear. Turn 0 enables tool 6, turn 1 tool 7, and turn 2 makes the skeleton
        // draggable. The test clears that tag again, so the next turn's check sees only its own
        // result.
        for (int t = 0; t < 4; t++)
        {
            T.EnableTool(5);
            foreach (string side in new[] { "left", "right" })
            {
                if (t < 3) Assert.False(jg[t + 1].activeSelf);
                Assert.Equal(t, jh.turn);
                Drop(tool[5], spot[jg[t].name + side]);
                an.JhilriClick();
                Host.Run(1.1f);
            }
            Assert.False(On(5));
            if (t < 3) Assert.True(jg[t + 1].activeSelf);
            Assert.Equal(t == 0, On(6));
            Assert.Equal(t == 1, On(7));
            Assert.Equal(t == 2, skeleton.tag == "MoveToolTag");
            if (t < 2) tool[6 + t].tag = "Untagged";
            else skeleton.tag = "Untagged";
        }
        // About 5.3 s after the fourth turn, tool 11 comes on.
        Host.Run(5.3f);
        Assert.True(On(11));
    }

    [Fact]
    public void FourVeinStitchesEnableEightAndSevenCutStitchesTwelve()
    {
        Ready();
        GameObject[] rows = { veins, cuts };
        for (int s = 0; s < 2; s++)
        {
            // For s = 0 this is tool 9 with 4 vein spots and next tool 8. For s = 1 it is tool 11
            // with 7 cut spots and next tool 12.
            int i = 9 + 2 * s, n = 4 + 3 * s, next = 8 + 4 * s;
            var m = tool[i].transform.GetChild(0).gameObject;
            T.EnableTool(i);
            tool[i].SendMessage("BeginDrag");
            for (int k = 0; k < n; k++)
            {
                Host.Run(0.6f);
                // The first move drags the tool itself. Later moves drag its first child m, which
                // ends up parented to each spot in turn.
                Move(k == 0 ? tool[i] : m, Sp(rows[s], k));
                Assert.Same(Sp(rows[s], k).transform, m.transform.parent);
            }
            // The next tool stays off right after the last stitch, comes on within 1.4 s, and the
            // child m is then hidden.
            Assert.False(On(next));
            Host.Run(1.4f);
            Assert.True(On(next));
            Assert.False(m.activeSelf);
        }
        Assert.Same(heart.transform, veins.transform.parent);
    }

    [Fact]
    public void ElevenClipsEnableFiveAndLockTheClipTray()
    {
        Ready();
        T.EnableTool(10);
        // Tool 5 stays off through the first ten clip drops and comes on only after the eleventh.
        // The clip tool then goes off, and both the clips and the pliers end up under
        // "SkeletonParent".
        for (int k = 0; k < 11; k++)
        {
            Assert.False(On(5));
            Drop(tool[10], Sp(clips, k));
            Host.Run(0.3f);
        }
        Assert.True(On(5));
        Assert.False(On(10));
        Assert.Equal("SkeletonParent", clips.transform.parent.name);
        Assert.Equal("SkeletonParent", pliers.transform.parent.name);
    }

    [Fact]
    public void EachDoctorGetsItsPopupAndItsUnlock()
    {
        Ready();
        GameObject[] pops = { pm.heartAngina_popup, pm.heartAorta_popup, pm.heartrepair };
        string[] close = { "CloseHeartBlockPopup", "CloseHeartAorta", "CloseHeartRepair" };
        var sew = Get<HS_Sew>(9);
        // The first OpenPopup runs with whatever CHAR_NO is already set, and after 3 s none of the
        // three doctor popups is shown.
        pm.OpenPopup();
        Host.Run(3);
        Assert.DoesNotContain(pops, p => p.activeSelf);
        // Each round sets CHAR_NO to d and resets tool 5's tag and sew.turn so every round starts
        // alike. After 2.8 s (1.8 s for doctor 3), only popup d-1 is open. Closing it through its
        // coroutine hides it within 5 s. Doctors 1 and 2 then re-enable tool 5 and move sew.turn
        // to 1; doctor 3 does neither.
        for (int d = 1; d <= 3; d++)
        {
            MyConstants.CHAR_NO = d;
            tool[5].tag = "Untagged";
            sew.turn = 0;
            pm.OpenPopup();
            Host.Run(d == 3 ? 1.8f : 2.8f);
            Assert.Equal(new[] { d == 1, d == 2, d == 3 }, System.Array.ConvertAll(pops, p => p.activeSelf));
            pm.StartCoroutine(close[d - 1]);
            Host.Run(5);
            Assert.False(pops[d - 1].activeSelf);
            Assert.Equal(d < 3, On(5));
            Assert.Equal(d < 3 ? 1 : 0, sew.turn);
        }
        Assert.Equal(-200, tray.transform.position.y, 2);
        // With CHAR_NO left at 3, the well-done popup sets neither unlock flag. With CHAR_NO 2, it
        // sets only CHAR_3_UNLOCKED.
        T.ShowWellDonePopup();
        Assert.False(MyUtils.GetBool(MyConstants.CHAR_2_UNLOCKED) || MyUtils.GetBool(MyConstants.CHAR_3_UNLOCKED));
        MyConstants.CHAR_NO = 2;
        T.ShowWellDonePopup();
        Assert.False(MyUtils.GetBool(MyConstants.CHAR_2_UNLOCKED));
        Assert.True(MyUtils.GetBool(MyConstants.CHAR_3_UNLOCKED));
    }

    [Fact]
    public void HeartAndChestFramesLoadByPath()
    {
        // With CHAR_NO 2, the chest frame "1" is loaded by 0.3 s. The heart shows "machine_1" at
        // 0.5 s and "machine_2" 0.06 s later, and then has no sprite 0.06 s after that.
        MyConstants.CHAR_NO = 2;
        var chest = Object.FindObjectOfType<HeartBeat_Animation>().GetComponent<Image>();
        var img = heart.GetComponent<Image>();
        Host.Run(0.3f);
        Assert.Equal("1", chest.sprite.name);
        Host.Run(0.2f);
        Assert.Equal("machine_1", img.sprite.name);
        Host.Run(0.06f);
        Assert.Equal("machine_2", img.sprite.name);
        Host.Run(0.06f);
        Assert.Null(img.sprite);
        // After switching to CHAR_NO 1, the chest has no sprite within 1.2 s. ReplaceFreshHeart
        // loads heart frame "1" within 0.52 s even after the sprite is cleared by hand.
        MyConstants.CHAR_NO = 1;
        Host.Run(1.2f);
        Assert.Null(chest.sprite);
        heart.GetComponent<Heart_Animation>().ReplaceFreshHeart();
        img.sprite = null;
        Host.Run(0.52f);
        Assert.Equal("1", img.sprite.name);
    }
}
