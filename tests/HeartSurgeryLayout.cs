/*
 * Builds the HeartSurgery scene from plain objects for the HS_ script tests. Lay creates
 * everything in one pass: fourteen slots in HS_Tools, the chest, heart and tongs spots, rows of
 * tagged spots, the skeleton, hand tray and heart machine, and finally a tool script under each
 * slot. Small builders share the work: O places an object, Box adds a square collider, Spot and
 * Row create tagged spots recorded in spot, and Tool puts a script under a slot. Fill sets each
 * public GameObject, Image or GameObject[] field that is still null to inactive child objects.
 * Because Fill skips fields that are already set, Lay assigns whatever it wires before calling
 * Fill.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HeartSurgery scene as the HS_ scripts read it: HS_Tools with 14 tool slots (tools = toolSeq)
/// whose child 0 is the tool script's object (Image, TweenScale, box) with its moving image as
/// child 0; the spots by name or tag, one family to a row; the heart, hand tray, machine and pipes.
/// </summary>
public partial class HeartSurgeryTests
{
    /// <summary>
    /// This path prefix forms the start of Heart_Animation's resource strings.
    /// </summary>
    const string Res = "Zoom_Gameplay_2/";
    HS_Tools T;
    HS_HeartMachine machine;
    HS_PopupManager pm;
    Superhero_Popup popup;
    Image wound, yheart;
    /// <summary>
    /// slot[i] is the i-th slot, tool[i] is the script object under it, and jg holds the four
    /// groups of left and right spots.
    /// </summary>
    readonly GameObject[] slot = new GameObject[14], tool = new GameObject[14], jg = new GameObject[4];
    /// <summary>
    /// Every spot by name, so tests can find one without searching the hierarchy.
    /// </summary>
    readonly Dictionary<string, GameObject> spot = new Dictionary<string, GameObject>();
    GameObject heart, heartParent, skeleton, strL, strR, pliers, scissors, veins, cuts, clips, bandages, pipeSpots, tray;

    static GameObject O(string n, Transform p, float x = 0, float y = 0, bool on = true)
    {
        var g = Scenes.Obj(n, p, on);
        // The position is local to the parent p.
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static BoxCollider2D Box(GameObject g, float s, bool on = true)
    {
        var b = g.AddComponent<BoxCollider2D>();
        b.size = new Vector2(s, s);
        b.enabled = on;
        return b;
    }

    /// <summary>Sets each unset GameObject, GameObject[] or Image field to inactive stand-in objects.</summary>
    static C Fill<C>(C c) where C : Component
    {
        // GetFields returns public fields only, and fields of any other type stay null.
        foreach (var f in c.GetType().GetFields().Where(f => f.GetValue(c) == null))
            if (f.FieldType == typeof(GameObject)) f.SetValue(c, Dummy(c));
            else if (f.FieldType == typeof(Image)) f.SetValue(c, Dummy(c).GetComponent<Image>());
            else if (f.FieldType == typeof(GameObject[])) f.SetValue(c, Enumerable.Range(0, 11).Select(i => Dummy(c)).ToArray());
        return c;
    }

    static GameObject Dummy(Component c)
    {
        // Created inactive under the component's own object, with an Image.
        var g = Scenes.Obj("d", c.transform, false);
        g.AddComponent<Image>();
        return g;
    }

    /// <summary>A spot with an Image, a box, and two image children (child 0 and child 1).</summary>
    GameObject Spot(string n, Transform p, float x, float y, string tag = "Untagged", bool on = true)
    {
        var g = O(n, p, x, y);
        g.tag = tag;
        g.AddComponent<Image>();
        Box(g, 30, on);
        Scenes.Img("a", g.transform);
        Scenes.Img("b", g.transform);
        // Records the spot under its name in spot; a repeated name replaces the earlier entry.
        return spot[n] = g;
    }

    /// <summary>A group of n spots tagged tag, in a row at height y.</summary>
    GameObject Row(string tag, int n, float y, bool on = true)
    {
        var g = O(tag, null, 0, y, on);
        // Spots sit at x = -450 + 90k, so a row of 11 spans -450 to 450.
        for (int k = 0; k < n; k++) Spot(tag + k, g.transform, -450 + 90 * k, 0, tag);
        return g;
    }

    /// <summary>Tool i: the script's object under slot i at 0.6 scale, untagged, its moving image child 0.</summary>
    S Tool<S>(int i, string mov = "m", bool movOn = false) where S : MonoBehaviour, new()
    {
        var g = tool[i] = O("tool" + i, slot[i].transform);
        g.transform.localScale = Vector3.one * 0.6f;
        g.AddComponent<Image>();
        g.AddComponent<TweenScale>().enabled = false;
        Box(g, 20);
        // Created before anything else under the tool, so the moving image is child 0. It starts
        // inactive unless movOn is set.
        O(mov, g.transform, 0, 0, movOn).AddComponent<Image>();
        return g.AddComponent<S>();
    }

    S Get<S>(int i) { return tool[i].GetComponent<S>(); }

    HS_SewCollision Sew(int i, string mov)
    {
        // Fill runs first. Then the moving image gets its own box and a collision script that
        // knows the heart.
        var m = Fill(Tool<HS_Sew>(i, mov)).transform.GetChild(0).gameObject;
        Box(m, 20);
        var c = m.AddComponent<HS_SewCollision>();
        c.heart = heart;
        return c;
    }

    void Lay()
    {
        Scenes.Persistent();
        MainCamera();
        T = O("HS_Tools", null).AddComponent<HS_Tools>();
        GameObject l = O("Left", null, -560), r = O("Right", null, 560);
        for (int i = 0; i < 14; i++)
            slot[i] = O("slot" + i, (i / 4 == 1 ? r : l).transform, i / 4 == 1 ? 200 : -200, 200 - 130 * (i % 4));
        // tools and toolSeq refer to the same array, so a change through one shows in the other.
        T.tools = T.toolSeq = slot;
        T.FinishParticles = O("Finish", null).AddComponent<ParticleSystem>();
        T.ToolEnableParticle = O("Enable", null).AddComponent<ParticleSystem>();
        Fill(T);
        O("XP", null).AddComponent<Text>().gameObject.AddComponent<XP>();
        popup = O("Superhero_Popup", null).AddComponent<Superhero_Popup>();
        popup.popupText = O("Text", popup.transform).AddComponent<Text>();
        Fill(popup);
        pm = Fill(O("PopupManager", null).AddComponent<HS_PopupManager>());
        var chest = O("Chest", null).AddComponent<Image>().gameObject.AddComponent<HeartBeat_Animation>();
        chest.chest_loc1 = "Zoom_Gameplay_";
        chest.chest_loc2 = "/heart insides/heart/";

        heartParent = O("HeartParent", null, 250, -150);
        // The heart parent's box starts disabled while the heart's own box is on.
        Box(heartParent, 60, false);
        heart = O("Heart", heartParent.transform);
        heart.AddComponent<Image>();
        Box(heart, 60);
        var ha = heart.AddComponent<Heart_Animation>();
        ha.heart = heart;
        ha.badheart_loc = Res + "Moving Tools/pipe_machine/machine_";
        ha.freshheart_loc = Res + "heart insides/heart/";
        Spot("TongCollider", null, 250, -150);
        // The massage spot's box starts off; the tongs are given this collider further down.
        var massage = Spot("TongMassageCollider", null, 250, -150, "Untagged", false);

        pliers = Row("PlierColliderTag", 11, -50);
        scissors = Row("ScissorColliderTag", 4, -250);
        veins = Row("SewVeinColliderTag", 4, -320);
        cuts = Row("SewCutColliderTag", 7, -420);
        clips = Row("ClipColliderTag", 11, 400);
        bandages = Row("BandageColliderTag", 7, -550);
        // Bandage spots start with an empty fill inside a hidden group.
        foreach (var b in bandages.GetComponentsInChildren<Image>()) b.fillAmount = 0;
        bandages.SetActive(false);
        pipeSpots = Row("PippeColliderTag", 4, -850);
        string[] names = { "InjectionCollider", "MarkerCollider", "KnifeCollider", "knife_blood", "MedicineCollider" };
        // Five single spots along y 300, at x -400 to 200.
        for (int k = 0; k < names.Length; k++) Spot(names[k], null, -400 + 150 * k, 300);
        Spot("StrecherCollider_left", null, -450, 150);
        Spot("StrecherCollider_right", null, -350, 150);
        string[] js = { "JhilriCollider_", "LungCollider_", "LungBack_", "JhilriBack_" };
        for (int t = 0; t < 4; t++)
        {
            // Only the first group, JhilriCollider_, starts active.
            jg[t] = O(js[t], null, -250 + 200 * t, 150, t == 0);
            Spot(js[t] + "left", jg[t].transform, 0, 0);
            Spot(js[t] + "right", jg[t].transform, 100, 0);
        }

        skeleton = O("Skeleton", null, -450, -150);
        skeleton.AddComponent<Image>();
        Box(skeleton, 40);
        skeleton.AddComponent<HS_Skeleton>().plier_colliders = pliers;
        tray = O("Handtray", null, 450, -1200);
        Box(tray, 100);
        var tr = tray.AddComponent<HS_Handtray>();
        tr.tween = tray.AddComponent<TweenPosition>();
        tr.tween.enabled = false;
        tr.tween.from = tray.transform.localPosition;
        tr.tween.to = new Vector3(450, -200, 0);
        tr.heart = heart.GetComponent<Image>();
        tr.skeleton = skeleton;
        // The skeleton's back collider is the box of a SkeletonCut spot, which starts disabled.
        tr.SkeletonBackCollider = Spot("SkeletonCut", null, 350, 300, "Untagged", false).GetComponent<BoxCollider2D>();
        O("Pipes", null).AddComponent<HS_Pipes>();
        machine = O("HeartMachine", null, -450, -700).AddComponent<HS_HeartMachine>();
        machine.tween = machine.gameObject.AddComponent<TweenPosition>();
        machine.tween.enabled = false;
        // A four-slot array is assigned before Fill, so Fill leaves it alone instead of filling it
        // with eleven objects; the loop below fills it.
        machine.pipes = new GameObject[4];
        Fill(machine);
        for (int k = 0; k < 4; k++)
        {
            // The pipes are named 1 to 4. Each has a hidden image, the MoveToolTag tag, a box, an
            // inactive child and its own HS_HeartMachine, which shares the pipes array and the
            // machine_img that Fill(machine) created.
            var p = machine.pipes[k] = O("" + (k + 1), machine.transform);
            p.tag = "MoveToolTag";
            p.AddComponent<Image>().enabled = false;
            p.AddComponent<TweenScale>().enabled = false;
            Box(p, 20);
            O("c", p.transform, 0, 0, false);
            var pm2 = p.AddComponent<HS_HeartMachine>();
            pm2.pipes = machine.pipes;
            pm2.machine_img = machine.machine_img;
        }

        Fill(Tool<HS_Injection>(0));
        // The marker line starts empty, and so do the knife's blood and cut images.
        Fill(Tool<HS_Marker>(1)).markerline_img.fillAmount = 0;
        var kn = Fill(Tool<HS_Knife>(2));
        kn.blood_image.fillAmount = kn.cut_image.fillAmount = 0;
        Fill(Tool<HS_Tissue>(3));
        var st = Tool<HS_Strecher>(4);
        wound = Scenes.Img("OpenWound");
        yheart = Scenes.Img("YellowHeart");
        wound.GetComponent<RectTransform>().sizeDelta = yheart.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        // Both stretcher halves are set before Fill(st), so Fill keeps them. Each half's collision
        // script knows both halves plus the wound and yellow heart images.
        st.strecher_left = strL = O("strecher_left", st.transform, 0, 0, false);
        st.strecher_right = strR = O("strecher_right", st.transform, 0, 0, false);
        foreach (var h in new[] { strL, strR })
        {
            Box(h, 20);
            var c = h.AddComponent<HS_StrecherCollision>();
            c.s_left = strL;
            c.s_right = strR;
            c.openwound_img = wound;
            c.yellowheart_img = yheart;
        }
        Fill(st);
        var jh = Tool<HS_Jhilri>(5);
        // The animation sits under the jhilri's moving image and is given all four spot groups.
        var an = O("anim", jh.transform.GetChild(0)).AddComponent<HS_JhilriAnimation>();
        an.tray_jhilri = jh.gameObject;
        an.jhilri_coll = jg[0];
        an.lung_coll = jg[1];
        an.lungback_coll = jg[2];
        an.jhilriback_coll = jg[3];
        Fill(an);
        Fill(jh);
        Fill(Tool<HS_Pliers>(6)).skeleton = skeleton;
        Fill(Tool<HS_Scissor>(7)).heartParent = heartParent;
        var tg = Tool<HS_Tongs>(8);
        // The in object sits under the tongs' moving image, with its own image and an idle
        // TweenScale.
        var inpos = O("in", tg.transform.GetChild(0));
        inpos.AddComponent<Image>();
        inpos.AddComponent<TweenScale>().enabled = false;
        tg.bad_heart = heart;
        tg.TongMassgeHeartCollider = massage.GetComponent<BoxCollider2D>();
        Fill(tg);
        Sew(9, "moving_sew");
        // The clips' moving image starts active, but its Image is disabled.
        var cl = Fill(Tool<HS_Clips>(10, "m", true)).transform.GetChild(0).gameObject;
        cl.GetComponent<Image>().enabled = false;
        Box(cl, 20);
        var cc = cl.AddComponent<HS_ClipCollision>();
        cc.clipcoll = clips;
        cc.pliercoll = pliers;
        cc.skeletonParent = O("SkeletonParent", null);
        Sew(11, "moving_stitchsew");
        var md = Tool<HS_Medicine>(12, "m", true);
        // The medicine's particle sits under its moving image and does not play on awake.
        O("p", md.transform.GetChild(0)).AddComponent<ParticleSystem>().playOnAwake = false;
        md.bandage_collider = bandages;
        Fill(md);
        Fill(Tool<HS_Bandage>(13));
    }
}
