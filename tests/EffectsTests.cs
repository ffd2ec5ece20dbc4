/*
 * Drives the effect, demo and UI scripts through Host frames and checks what each one leaves in
 * the world. Each test builds its objects inside Host.Build, advances time with Host.Run or
 * Host.Frame, and then reads transforms, activity, camera rects or text; most tests also require
 * Host.Errors to be empty at the end. Particles and Near are the shared helpers: Particles makes a
 * ParticleSystem object with a chosen duration, and Near checks a float against a tolerance. Two
 * tests change statics that GameTest does not reset, the camera's rotating flag and the loaded
 * languages, so they restore them in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectsTests : GameTest
{
    /// <summary>A particle object with the given duration; playOnAwake as the stand-in's default unless said.</summary>
    static ParticleSystem Particles(string name, float duration, bool playOnAwake = true, Transform parent = null)
    {
        var ps = Scenes.Obj(name, parent).AddComponent<ParticleSystem>();
        ps.duration = duration;
        ps.playOnAwake = playOnAwake;
        return ps;
    }

    /// <summary>
    /// Passes when got lies in [want - tol, want + tol]. The default of 1e-3 suits viewport
    /// fractions, while the angle and position checks pass a wider 0.01.
    /// </summary>
    static void Near(float want, float got, float tol = 1e-3f) { Assert.InRange(got, want - tol, want + tol); }

    [Fact]
    public void FinishedParticlesGoRotationTurnsAndViewportFollowsCorners()
    {
        // These are declared outside the Build lambda so the asserts after it can reach the
        // objects it creates.
        ParticleSystem gone = null, off = null;
        GameObject spin = null;
        Camera view = null;
        Host.Build(() =>
        {
            Scenes.Persistent();
            MainCamera();
            gone = Particles("Blood", 1);
            gone.gameObject.AddComponent<CFX_AutoDestructShuriken>();
            off = Particles("Spark", 1);
            // Both objects share a 1 s duration, but only Spark sets OnlyDeactivate, so after they
            // finish Blood should be gone while Spark is only switched off.
            off.gameObject.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
            spin = Scenes.Obj("Spin");
            // At 90 degrees a second about z, the 0.5 s run below turns this object to 45 degrees.
            spin.AddComponent<CFX_AutoRotate>().rotation = new Vector3(0, 0, 90);
            // On 1280x720 with one unit a pixel: top left at screen (128,360), bottom right at (384,144).
            view = Scenes.Obj("ViewCam").AddComponent<Camera>();
            var vp = view.gameObject.AddComponent<UIViewport>();
            vp.topLeft = Scenes.Obj("TL").transform;
            // The main camera's size is 360 on a 720-high screen, so world x -512 maps to screen
            // 128 and y 0 maps to 360.
            vp.topLeft.position = new Vector3(128 - 640, 0, 0);
            vp.bottomRight = Scenes.Obj("BR").transform;
            // World (-256, -216) maps to screen (384, 144) in the same way.
            vp.bottomRight.position = new Vector3(384 - 640, 144 - 360, 0);
        });
        // This runs half of the 1 s duration, so neither particle object has finished yet.
        Host.Run(0.5f);
        // Unity's overloaded equality reports a destroyed object as null, so gone != null means
        // Blood still exists.
        Assert.True(gone != null && off.gameObject.activeSelf);
        Near(45, spin.transform.eulerAngles.z, 0.01f);
        // The corners give x 128/1280 = 0.1, y 144/720 = 0.2, width (384-128)/1280 = 0.2 and
        // height (360-144)/720 = 0.3.
        Near(0.1f, view.rect.x); Near(0.2f, view.rect.y); Near(0.2f, view.rect.width); Near(0.3f, view.rect.height);
        // The expected orthographic size equals the 0.3 height fraction.
        Near(0.3f, view.orthographicSize);
        // This brings the total to 1.6 s, past the 1 s duration of both systems.
        Host.Run(1.1f);
        Assert.True(gone == null);
        Assert.False(off == null);
        Assert.False(off.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ParticlesStayWhileAnyChildSystemIsAliveAndRecheckWhenActivatedAgain()
    {
        ParticleSystem root = null;
        Host.Build(() =>
        {
            // The root's own 0.2 s ends early, but its 2 s child keeps the effect alive.
            root = Particles("Root", 0.2f);
            Particles("Child", 2, true, root.transform);
            root.gameObject.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        });
        // At 1.5 s the child is still running, so the root must stay active.
        Host.Run(1.5f);
        Assert.True(root.gameObject.activeSelf);
        // At 2.5 s the child has ended, so the root is switched off.
        Host.Run(1);
        Assert.False(root.gameObject.activeSelf);
        // After reactivation the same 1.5 s and 2.5 s timings must hold again, which shows the
        // check resumes each time the object is activated.
        root.gameObject.SetActive(true);
        Host.Run(1.5f);
        Assert.True(root.gameObject.activeSelf);
        Host.Run(1);
        Assert.False(root.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ChildlessObjectGoesOnItsFirstFrameAndOneWithAChildStays()
    {
        GameObject lone = null, parent = null;
        Host.Build(() =>
        {
            lone = Scenes.Obj("Lone");
            lone.AddComponent<CFX_AutodestructWhenNoChildren>();
            parent = Scenes.Obj("Parent");
            parent.AddComponent<CFX_AutodestructWhenNoChildren>();
            Scenes.Obj("Child", parent.transform);
        });
        // A single frame is enough for the childless object to be destroyed.
        Host.Frame();
        Assert.True(lone == null);
        // Half a second later, the object that has a child must still exist.
        Host.Run(0.5f);
        Assert.True(parent != null);
    }

    [Fact]
    public void RandomDirectionStaysInRangeAndTranslateMovesAlongItsAxis()
    {
        var dirs = new List<Transform>();
        CFX_Demo_RandomDirectionTranslate move = null, fall = null;
        Host.Build(() =>
        {
            // Twenty objects make it very unlikely that every random y angle is the same, which
            // the Distinct check below relies on.
            for (int i = 0; i < 20; i++)
            {
                var d = Scenes.Obj("Dir" + i).AddComponent<CFX_Demo_RandomDir>();
                d.min = new Vector3(10, 100, 20);
                d.max = new Vector3(40, 200, 30);
                dirs.Add(d.transform);
            }
            move = Scenes.Obj("Move").AddComponent<CFX_Demo_RandomDirectionTranslate>();
            fall = Scenes.Obj("Fall").AddComponent<CFX_Demo_RandomDirectionTranslate>();
            fall.axis = Vector3.zero;
            fall.baseDir = new Vector3(1, 0, 0);
            fall.gravity = true;
        });
        Host.Run(1);
        foreach (Transform t in dirs)
        {
            Vector3 e = t.eulerAngles;
            // Each Euler component must lie between its own min and max, with 1e-3 slack for
            // rounding.
            Assert.InRange(e.x, 10 - 1e-3f, 40 + 1e-3f);
            Assert.InRange(e.y, 100 - 1e-3f, 200 + 1e-3f);
            Assert.InRange(e.z, 20 - 1e-3f, 30 + 1e-3f);
        }
        Assert.True(dirs.Select(t => t.eulerAngles.y).Distinct().Count() > 1);
        Vector3 p = move.transform.position;
        // Move keeps its default settings and is expected to travel along z only.
        Assert.True(p.z > 0);
        Near(0, p.x); Near(0, p.y);
        // speed 30 along baseDir for 1 s, and gravity on top.
        Near(30, fall.transform.position.x, 0.01f);
        Near(-9.81f, fall.transform.position.y, 0.01f);
    }

    [Fact]
    public void RotatingCameraOrbitsItsCentreOnlyWhileRotating()
    {
        CFX_Demo_RotateCamera cam = null;
        Host.Build(() =>
        {
            cam = Scenes.Obj("Cam").AddComponent<CFX_Demo_RotateCamera>();
            // The camera starts 10 units out on x from a centre at the origin. A quarter turn at
            // 90 degrees a second for 1 s brings it to (0, 0, -10).
            cam.transform.position = new Vector3(10, 0, 0);
            cam.rotationCenter = Scenes.Obj("Centre").transform;
            cam.speed = 90;
        });
        try
        {
            Host.Run(1);
            Vector3 p = cam.transform.position;
            Near(0, p.x, 0.01f); Near(-10, p.z, 0.01f);
            // This static flag is shared by every instance and GameTest does not reset it, so the
            // finally block sets it back for later tests.
            CFX_Demo_RotateCamera.rotating = false;
            Host.Run(1);
            // Exact equality requires no movement at all while the flag is false.
            Assert.True(cam.transform.position == p);
        }
        finally { CFX_Demo_RotateCamera.rotating = true; }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ThreadFixHoldsEmissionOneFrameThenPlaysChildren()
    {
        ParticleSystem root = null, child = null;
        Host.Build(() =>
        {
            root = Particles("Root", 1, false);
            child = Particles("Child", 1, false, root.transform);
            root.gameObject.AddComponent<CFX_ShurikenThreadFix>();
        });
        // Before any frame runs, neither system emits, and the root is not alive even when its
        // children are counted.
        Assert.False(root.enableEmission || child.enableEmission);
        Assert.False(root.IsAlive(true));
        // After one frame both systems emit, and IsAlive(false) holds for each system on its own.
        Host.Frame();
        Assert.True(root.enableEmission && child.enableEmission);
        Assert.True(root.IsAlive(false) && child.IsAlive(false));
    }

    [Fact]
    public void ButtonSetsItsTargetsStateAndIgnoresAMissingOne()
    {
        UIButtonActivate on = null, off = null, none = null;
        GameObject target = null;
        Host.Build(() =>
        {
            // The target starts inactive, so the first click has to switch it on.
            target = Scenes.Obj("Target", null, false);
            on = Scenes.Obj("On").AddComponent<UIButtonActivate>();
            off = Scenes.Obj("Off").AddComponent<UIButtonActivate>();
            none = Scenes.Obj("None").AddComponent<UIButtonActivate>();
            on.target = off.target = target;
            off.state = false;
        });
        on.SendMessage("OnClick");
        // A second click leaves the target active, so a click sets the state rather than toggling
        // it.
        on.SendMessage("OnClick");
        Assert.True(target.activeSelf);
        off.SendMessage("OnClick");
        Assert.False(target.activeSelf);
        // The None button has no target; its click must log no error.
        none.SendMessage("OnClick");
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Builds a list with one Editor item plus LanguageSelection, then runs a frame so the
    /// selection script can act before callers read the items.
    /// </summary>
    static UIPopupList Popup()
    {
        UIPopupList list = null;
        Host.Build(() =>
        {
            list = Scenes.Obj("Languages").AddComponent<UIPopupList>();
            list.items.Add("Editor");
            list.gameObject.AddComponent<LanguageSelection>();
        });
        Host.Frame();
        return list;
    }

    [Fact]
    public void LanguagePopupListsKnownLanguagesAndAChoiceSetsTheLanguage()
    {
        try
        {
            // With no languages loaded, the list must keep its own single item.
            Localization.Load(null);
            UIPopupList kept = Popup();
            Assert.Equal(new[] { "Editor" }, kept.items);
            Localization.Load(new[] { "English", "French" });
            UIPopupList list = Popup();
            Assert.Equal(new[] { "English", "French" }, list.items);
            Assert.Equal("English", list.value);
            // Showing English as the current value writes nothing to the Language pref.
            Assert.Equal("", PlayerPrefs.GetString("Language"));
            list.value = "French";
            // Setting the popup value carries the choice through to Localization.language.
            Assert.Equal("French", Localization.language);
        }
        finally { Localization.Load(null); }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HeartRateShowsValuesNearHrmAndChangesEveryFiveSeconds()
    {
        Text text = null;
        Host.Build(() =>
        {
            text = Scenes.Obj("HRM").AddComponent<Text>();
            text.gameObject.AddComponent<HRM>().hrmValue = 80;
        });
        Host.Frame();
        // The first frame shows the configured 80 exactly.
        Assert.Equal("80", text.text);
        var seen = new List<string>();
        // This moves 1 s into each interval, so every reading falls well inside a five-second
        // window.
        Host.Run(1);
        for (int n = 0; n < 6; n++)
        {
            string shown = text.text;
            seen.Add(shown);
            // Each shown value stays between 5 below and 4 above the base of 80.
            Assert.InRange(int.Parse(shown), 75, 84);
            Host.Run(4.9f);
            // The value must hold for 4.9 s; the 0.1 s step after it crosses into the next
            // interval.
            Assert.Equal(shown, text.text);
            Host.Run(0.1f);
        }
        // Across six readings, at least two must differ.
        Assert.True(seen.Distinct().Count() > 1);
    }
}
