/*
 * Builds the heart repair popup from plain objects and plays the job through it: pipes into walls,
 * the laser on the fat, the syringe on the shots, gel, spray, both shock paddles, and finally
 * pulling the pipes to close the popup. Layout makes every object with Add, which records each
 * script in made. It then wires the manager and runs Fill over made to set the remaining null
 * public fields by name and type. Open switches to doctor 3 and opens the popup. Press, Pump and
 * Inject imitate pointer input by moving Input.mousePosition and sending drag messages, while
 * Host.Run lets tweens and timers finish. Some tests skip stages by calling the manager's stage
 * methods directly.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 10: doctor 3's heart repair popup (HER_ scripts), opened and closed by HS_PopupManager.</summary>
public class HeartRepairTests : GameTest
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so Layout fills these fields fresh every
    /// time.
    /// </summary>
    HS_PopupManager popups;
    HS_Handtray tray;
    HER_SubManager man;
    GameObject popup, shockBox;
    /// <summary>
    /// The arrays follow the layout: four pipe and wall pairs, three fat, shot and gel spots, and
    /// two each of spray spots, paddles and pads.
    /// </summary>
    readonly HER_WallPipe[] pipes = new HER_WallPipe[4];
    readonly HER_PipeWall[] walls = new HER_PipeWall[4];
    HER_Laser laser;
    readonly HER_Fat[] fats = new HER_Fat[3];
    HER_InjectionToolDrag syringe;
    readonly HER_InjectionInjury[] shots = new HER_InjectionInjury[3];
    HER_GelTube gel;
    readonly HER_TubeInjury[] gels = new HER_TubeInjury[3];
    HER_SprayTool spray;
    readonly HER_SprayDirt[] sprays = new HER_SprayDirt[2];
    readonly HER_ElectricShock[] paddles = new HER_ElectricShock[2];
    readonly HER_ShockCollider[] pads = new HER_ShockCollider[2];
    /// <summary>
    /// Every script Add creates, in creation order, so Layout can Fill them after wiring.
    /// </summary>
    readonly List<MonoBehaviour> made = new List<MonoBehaviour>();

    /// <summary>An object with a 40 px trigger box, an image and an idle TweenScale, holding script T.</summary>
    T Add<T>(string name, Transform parent, float x, float y, string tag = "Untagged") where T : MonoBehaviour, new()
    {
        GameObject go = Scenes.Obj(name, parent);
        go.tag = tag;
        // The position is local, so x and y are offsets inside the popup, the tool group or the
        // shock box.
        go.transform.localPosition = new Vector3(x, y, 0);
        go.AddComponent<BoxCollider2D>().size = new Vector2(40, 40);
        go.AddComponent<Image>();
        go.AddComponent<TweenScale>().enabled = false;
        T s = go.AddComponent<T>();
        // Recording the script here lets Fill reach every script, the manager included.
        made.Add(s);
        return s;
    }

    /// <summary>Sets the fields the scene leaves to plain parts: child objects (hints, particles, tool looks),
    /// images, sprites, the own collider and position tween, the manager and the home place.</summary>
    void Fill(MonoBehaviour s)
    {
        GameObject go = s.gameObject;
        // GetFields with no flags returns public fields only, so private state is never touched.
        foreach (FieldInfo f in s.GetType().GetFields())
        {
            Type t = f.FieldType;
            string n = f.Name;
            // This is set before the value-type skip below, which would otherwise pass it over. It
            // records where Layout placed the object, and the release test expects a tool to
            // return to that place.
            if (n == "stationartyPos") f.SetValue(s, go.transform.localPosition);
            // Value-type fields and fields Layout already set are left alone, so any wiring done
            // before Fill wins.
            if (t.IsValueType || f.GetValue(s) != null) continue;
            object v = null;
            if (n == "manager") v = man.gameObject;
            else if (n == "stationaryParent") v = go.transform.parent.gameObject;
            else if (t == typeof(GameObject))
            {
                // Names containing article, Parent or oveable start inactive, so a particle child
                // starts hidden and a test can see it switched on. Each child gets both an Image
                // and a ParticleSystem, so either component is available to the script.
                GameObject c = Scenes.Obj(n, go.transform, !(n.Contains("article") || n.Contains("Parent") || n.Contains("oveable")));
                c.AddComponent<Image>();
                c.AddComponent<ParticleSystem>();
                v = c;
            }
            else if (t == typeof(Image)) v = n.Contains("This") || n.Contains("Fat") ? go.GetComponent<Image>() : Scenes.Img(n, go.transform);
            else if (t == typeof(Sprite)) v = new Sprite { name = n };
            else if (t == typeof(Sprite[])) v = new[] { new Sprite { name = "0" }, new Sprite { name = "1" }, new Sprite { name = "2" } };
            else if (t == typeof(BoxCollider2D)) v = go.GetComponent<BoxCollider2D>();
            else if (t == typeof(HER_SubManager)) v = man;
            else if (t == typeof(TweenPosition))
            {
                // A new position tween that starts and ends at the object's current place, lasts
                // 0.1 s, and stays off until a script runs it.
                var tp = go.AddComponent<TweenPosition>();
                tp.from = tp.to = go.transform.localPosition;
                tp.duration = 0.1f;
                tp.enabled = false;
                v = tp;
            }
            // For types with no matching branch, v stays null, so a null field stays null.
            f.SetValue(s, v);
        }
    }

    /// <summary>Part 2's popup manager and tray, and the closed repair popup laid out as the scene holds it.</summary>
    void Layout()
    {
        Host.Build(() =>
        {
            Scenes.Persistent();
            MainCamera();
            popups = Scenes.Obj("PopupManager").AddComponent<HS_PopupManager>();
            // The popup starts inactive; only OpenPopup shows it.
            popup = popups.heartrepair = Scenes.Obj("HeartRepair", null, false);
            tray = Scenes.Obj("Handtray").AddComponent<HS_Handtray>();
            tray.tween = tray.gameObject.AddComponent<TweenPosition>();
            tray.tween.enabled = false;
            // The manager sits at (900, 900), far from every spot and tool.
            man = Add<HER_SubManager>("Manager", popup.transform, 900, 900);
            Transform left = (man.leftTools = Scenes.Obj("LeftTools", popup.transform)).transform;
            // The tools first, so a tool's box comes first in the trigger pass: the syringe and its spot
            // each switch their own box off on entry, and a box switched off gets no further call.
            laser = Add<HER_Laser>("LaserFatBurner", left, -600, -300);
            syringe = Add<HER_InjectionToolDrag>("InjectionTool", left, -600, -200);
            // The syringe stays locked until the fat stage ends, as the full-job test checks.
            syringe.canMove = false;
            gel = Add<HER_GelTube>("GelTube", left, -600, -100);
            spray = Add<HER_SprayTool>("Spray", left, -600, 0);
            shockBox = Scenes.Obj("ElectricShock", popup.transform, false);
            for (int i = 0; i < 2; i++)
            {
                paddles[i] = Add<HER_ElectricShock>("Paddle" + i, shockBox.transform, 600, -100 - 100 * i);
                // The paddles can move from the start, but their inactive group keeps them out of
                // reach until the shock stage shows it.
                paddles[i].canMove = true;
                // colliderName pairs each paddle with the pad of that name, which is created with
                // that name on the next line.
                paddles[i].colliderName = i == 0 ? "ShockLeft" : "ShockRight";
                pads[i] = Add<HER_ShockCollider>(paddles[i].colliderName, shockBox.transform, 300 + 150 * i, -230);
            }
            // Building from 3 down to 0 means pipes[i + 1] already exists when pipes[i].nextTool
            // is wired. Pipe 3 points to the manager, which ends the chain. The walls sit at x
            // -300, -150, 0 and 150.
            for (int i = 3; i >= 0; i--)
            {
                walls[i] = Add<HER_PipeWall>("Wall" + i, popup.transform, -300 + 150 * i, 300, "_HeartWall");
                pipes[i] = Add<HER_WallPipe>("Pipe" + i, popup.transform, -300 + 150 * i, -320);
                pipes[i].nextTool = i == 3 ? man.gameObject : pipes[i + 1].gameObject;
            }
            // Only the first pipe can move at the start, and it begins hidden until the popup
            // opens.
            pipes[0].canMove = true;
            pipes[0].gameObject.SetActive(false);
            for (int i = 0; i < 3; i++)
            {
                fats[i] = Add<HER_Fat>("Fat" + i, popup.transform, -300 + 150 * i, 150, "_HeartFat");
                shots[i] = Add<HER_InjectionInjury>("Shot" + i, popup.transform, -300 + 150 * i, 50, "_InjectionInjury");
                gels[i] = Add<HER_TubeInjury>("Gel" + i, popup.transform, -300 + 150 * i, -50, "_TubeDirt");
                // There are only two spray spots, named spray1 and spray2.
                if (i < 2) sprays[i] = Add<HER_SprayDirt>("spray" + (i + 1), popup.transform, -300 + 150 * i, -150, "_SprayDirt");
            }
            man.pipe1 = pipes[0].gameObject;
            man.laserTool = laser.gameObject;
            man.injectionTool = syringe.gameObject;
            man.gelTubeTool = gel.gameObject;
            man.sprayTool = spray.gameObject;
            man.electricShock = shockBox;
            man.electricTool = new[] { paddles[0].gameObject, paddles[1].gameObject };
            // Fill runs after the manager's tool links are set, so it keeps them, because it skips
            // fields that are not null.
            foreach (MonoBehaviour s in made) Fill(s);
            // The laser stays hidden until the pipes are in, the syringe starts empty, and the
            // shock and weight images start off.
            laser.gameObject.SetActive(false);
            syringe.syrumGO.GetComponent<Image>().fillAmount = 0;
            man.imgOfElectricShock.enabled = man.imgOfWeightMachine.enabled = false;
        });
    }

    /// <summary>Opens the popup as part 2 does for doctor 3 and waits for the first pipe.</summary>
    void Open()
    {
        Layout();
        // The doctor number is set after the layout and before the frame in which OpenPopup runs.
        MyConstants.CHAR_NO = 3;
        Host.Frame();
        popups.OpenPopup();
        // 3.5 s lets the opening finish before the first pipe is checked.
        Host.Run(3.5f);
    }

    static Vector3 At(Component c) { return c.transform.position; }

    /// <summary>Presses the tool, drags it to a place and runs the given time.</summary>
    static void Press(Component tool, Vector3 to, float seconds)
    {
        // The syringe is pressed 30 units below the spot it should reach; every other tool is
        // pressed exactly on its target.
        PointAt(tool is HER_InjectionToolDrag ? to - new Vector3(0, 30, 0) : to);
        // The syringe starts with ObjectBeginDrag and the others with ObjectPointerDown. Each then
        // gets one ObjectDrag and the given time to settle.
        tool.SendMessage(tool is HER_InjectionToolDrag ? "ObjectBeginDrag" : "ObjectPointerDown");
        tool.SendMessage("ObjectDrag");
        Host.Run(seconds);
    }

    /// <summary>Presses the snapped syringe and drags the pointer by dy, steps times.</summary>
    void Pump(int steps, float dy)
    {
        Input.mousePosition = new Vector3(100, 300, 10);
        syringe.ObjectPointerDown();
        for (int k = 1; k <= steps; k++)
        {
            // Each step moves the pointer dy further from y 300. In the syringe test, 69 steps of
            // 2 give a fill of 0.69, which is 0.01 per step.
            Input.mousePosition = new Vector3(100, 300 + k * dy, 10);
            syringe.ObjectDrag();
            Host.Frame();
        }
    }

    void Inject(int i)
    {
        // The syringe is dropped on the shot and released. Then 75 upward steps fill it to 0.75,
        // past 0.7, and 1.1 s lets it return home.
        Press(syringe, At(shots[i]), 0.6f);
        syringe.ObjectPointerUp();
        Pump(75, 2);
        Host.Run(1.1f);
    }

    /// <summary>
    /// activeInHierarchy counts a child of the closed popup as off even when its own flag is on.
    /// </summary>
    static bool On(GameObject go) { return go.activeInHierarchy; }

    [Fact]
    public void RepairJobRunsFromPipesToTray()
    {
        Open();
        Assert.True(On(popup) && On(pipes[0].gameObject));
        for (int i = 0; i < 4; i++)
        {
            Assert.False(On(laser.gameObject));
            // Each pipe dropped on its wall becomes that wall's child and turns off the wall's
            // hint.
            Press(pipes[i], At(walls[i]), 1f);
            Assert.Equal(walls[i].transform, pipes[i].transform.parent);
            Assert.False(walls[i].hint.activeSelf);
        }
        // The laser appears and can move only once the fourth pipe is in.
        Assert.True(On(laser.gameObject) && laser.canMove);

        for (int i = 0; i < 3; i++)
        {
            Assert.False(syringe.canMove);
            // Holding the laser on a fat for 1.9 s fades the fat image below alpha 0.2 and turns
            // its particle on.
            Press(laser, At(fats[i]), 1.9f);
            Assert.True(fats[i].imgOfFat.canvasRenderer.GetAlpha() < 0.2f);
            Assert.True(fats[i].particle.activeSelf && !fats[i].hint.activeSelf);
        }
        // A further 0.6 s must pass before the syringe unlocks.
        Host.Run(0.6f);
        Assert.True(syringe.canMove);

        for (int i = 0; i < 3; i++)
        {
            Assert.False(gel.canMove);
            Inject(i);
            Assert.True(shots[i].particle.activeSelf);
        }
        Assert.True(gel.canMove);
        // Each gel spot takes 2.2 s and each spray spot 4.2 s; the last spray spot shows the shock
        // box.
        for (int i = 0; i < 3; i++) Press(gel, At(gels[i]), 2.2f);
        Assert.True(spray.canMove);
        for (int i = 0; i < 2; i++) Press(spray, At(sprays[i]), 4.2f);
        Assert.True(On(shockBox));

        // Only after both paddles are on their pads does the shock image show one of shockSprites.
        Press(paddles[0], At(pads[0]), 0.6f);
        Press(paddles[1], At(pads[1]), 0.5f);
        Assert.True(man.imgOfElectricShock.enabled);
        Assert.Contains(man.imgOfElectricShock.sprite, man.shockSprites);
        // After 3.2 s the shock image is off. Within the next 0.2 s the heart sprite moves to
        // another entry of hearts.
        Host.Run(3.2f);
        Assert.False(man.imgOfElectricShock.enabled);
        Sprite beat = man.imgHeart.sprite;
        Host.Run(0.2f);
        Assert.Contains(man.imgHeart.sprite, man.hearts);
        Assert.NotSame(beat, man.imgHeart.sprite);
        Assert.True(man.isGameplayDone && man.pipeRemoveHintParent.activeSelf);

        // The popup must still be open before each press, so it closes only once all four pipes
        // are pulled.
        foreach (HER_WallPipe p in pipes)
        {
            Assert.True(On(popup));
            p.ObjectPointerDown();
        }
        // Once the popup closes, the tray tween starts and the whoosh sound plays.
        Host.Run(1f);
        Assert.False(On(popup));
        Assert.True(tray.tween.enabled);
        Assert.True(SoundController._SC._jhilriwhoosh.isPlaying);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SyringeFillsOnlyOnUpwardDragsAndFinishesPastSevenTenths()
    {
        Open();
        // FatRemoved moves straight to the injection stage.
        man.FatRemoved();
        Press(syringe, At(shots[0]), 0.6f);
        syringe.ObjectPointerUp();
        Assert.Equal(shots[0].transform, syringe.transform.parent);
        Image fill = syringe.syrumGO.GetComponent<Image>(), spot = shots[0].GetComponent<Image>();
        Vector3 handle = syringe.injectionHandle.transform.localPosition;
        // Thirty downward steps leave the fill at 0, the spot opaque and the handle where it was.
        Pump(30, -2);
        Assert.Equal(0, fill.fillAmount);
        Assert.Equal(1, spot.color.a);
        Assert.Equal(handle, syringe.injectionHandle.transform.localPosition);
        // Sixty-nine upward steps of 2 give a fill of 0.69, which is not yet past 0.7, so no
        // particle appears.
        Pump(69, 2);
        Assert.Equal(0.69f, fill.fillAmount, 3);
        Assert.False(shots[0].particle.activeSelf);
        // Three more steps bring the fill to 0.72, past 0.7: the particle comes on and the spot
        // turns fully transparent.
        Pump(3, 2);
        Assert.True(shots[0].particle.activeSelf);
        Assert.Equal(0, spot.color.a);
        // After 1.1 s the syringe is back at its home parent and place, movable and empty. Gel
        // stays locked because only one of the three shots is done.
        Host.Run(1.1f);
        Assert.Equal(syringe.stationaryParent.transform, syringe.transform.parent);
        Assert.Equal(syringe.stationartyPos, syringe.transform.localPosition);
        Assert.True(syringe.canMove);
        Assert.Equal(0, fill.fillAmount);
        Assert.Equal(handle, syringe.injectionHandle.transform.localPosition);
        Assert.False(gel.canMove);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ShockNeedsBothPaddlesAndEachPipeIsPulledOnce()
    {
        Open();
        // SprayDirtRemoved jumps to the shock stage, and the frame lets that take effect.
        man.SprayDirtRemoved();
        Host.Frame();
        Vector3 pipe1 = pipes[1].transform.position;
        // One paddle, even held for 3 s, gives no shock, does not finish the job and leaves the
        // heart sprite null.
        Press(paddles[0], At(pads[0]), 3f);
        Assert.False(man.imgOfElectricShock.enabled || man.isGameplayDone);
        Assert.Null(man.imgHeart.sprite);
        // A pipe pressed before the job is done must not move.
        pipes[1].ObjectPointerDown();
        Host.Run(1f);
        Assert.Equal(pipe1, pipes[1].transform.position);
        Press(paddles[1], At(pads[1]), 4f);
        Assert.True(man.isGameplayDone);
        // Four presses on the same pipe pull it only once: it ends above y 1000 with its hint off.
        for (int i = 0; i < 4; i++) pipes[1].ObjectPointerDown();
        Host.Run(1f);
        Assert.True(pipes[1].transform.localPosition.y > 1000);
        Assert.False(pipes[1].hintForRemovePipe.activeSelf);
        // With three of the four pipes pulled the popup stays open; the fourth press closes it.
        pipes[0].ObjectPointerDown();
        pipes[2].ObjectPointerDown();
        Host.Run(1f);
        Assert.True(On(popup));
        pipes[3].ObjectPointerDown();
        Host.Run(1f);
        Assert.False(On(popup));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ToolsReleasedOffTargetGoHomeAndWorkAgain()
    {
        Open();
        // Calling each stage method in turn, followed by one second, leaves every tool in jobs
        // movable at once.
        man.NextPipe();
        man.FatRemoved();
        man.InjectionDone();
        man.GelDirtRemoved();
        man.SprayDirtRemoved();
        Host.Run(1f);
        // Each tool is paired with the spot it works on.
        var jobs = new Dictionary<MonoBehaviour, Component> { { pipes[0], walls[0] }, { laser, fats[0] }, { syringe, shots[0] },
            { gel, gels[0] }, { spray, sprays[0] }, { paddles[0], pads[0] } };
        foreach (var job in jobs)
        {
            Transform tool = job.Key.transform, home = tool.parent;
            // The home place is read by reflection because the field sits on several different
            // script types.
            Vector3 place = (Vector3)job.Key.GetType().GetField("stationartyPos").GetValue(job.Key);
            // The tool is dropped 150 units left of itself, away from any spot.
            Press(job.Key, tool.position - new Vector3(150, 0, 0), 0.1f);
            Assert.NotEqual(place, tool.localPosition);
            job.Key.SendMessage("ObjectPointerUp");
            // 0.4 s after release, the tool must be back under its home parent at its recorded
            // place.
            Host.Run(0.4f);
            Assert.Equal(home, tool.parent);
            Assert.Equal(place, tool.localPosition);
            Press(job.Key, At(job.Value), 0.4f);
            // The laser is not reparented, so a fade below alpha 1 after 0.4 s shows that it
            // worked. Every other tool must end up as a child of its spot.
            if (job.Key == laser) Assert.True(fats[0].imgOfFat.canvasRenderer.GetAlpha() < 1);
            else Assert.Equal(job.Value.transform, tool.parent);
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GelTubeAndSprayCountTheirSpots()
    {
        Open();
        // InjectionDone moves to the gel stage, where only the tube can move.
        man.InjectionDone();
        for (int i = 0; i < 3; i++)
        {
            Assert.True(gel.canMove && !spray.canMove);
            Press(gel, At(gels[i]), 2.2f);
            // Each gel spot shows its paste image and particle with its hint off, and the tube
            // goes home after each spot.
            Assert.True(gels[i].imgOfPaste.gameObject.activeSelf && gels[i].particle.activeSelf && !gels[i].hint.activeSelf);
            Assert.Equal(gel.stationaryParent.transform, gel.transform.parent);
        }
        // After the third gel spot the tube locks and the spray unlocks.
        Assert.True(!gel.canMove && spray.canMove);
        for (int i = 0; i < 2; i++)
        {
            Assert.True(spray.canMove && !On(shockBox));
            Press(spray, At(sprays[i]), 4.2f);
            Assert.True(sprays[i].particle.activeSelf && !sprays[i].hint.activeSelf);
            // A sprayed spot's own image ends fully transparent.
            Assert.Equal(0, sprays[i].imgOfThis.canvasRenderer.GetAlpha());
        }
        // After the second spray spot the spray locks and the shock box appears.
        Assert.True(!spray.canMove && On(shockBox));
        Assert.Empty(Host.Errors);
    }
}
