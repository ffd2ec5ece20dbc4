using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a new empty world with its own saved prefs, the start's scenes registered and
/// the game's statics at their launch values.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "surgery-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Reset(dataPath);
        ConsoliAds.Placements.Clear();
        MyConstants.CHAR_NO = 0;
        MyConstants.SPLASH_SUPERHERO = 0;
        SelectionScreen.videoResult = string.Empty;
        Exit.stopAtLoading = true;
        Exit.stopExitPopUp = false;
        Pause.pauseClicked = true;
        Scenes.Register();
    }

    /// <summary>A camera tagged MainCamera on which one world unit is one screen pixel, centred on the origin.</summary>
    protected static Camera MainCamera()
    {
        var go = Scenes.Obj("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        var cam = go.AddComponent<Camera>();
        cam.orthographicSize = Screen.height / 2f;
        return cam;
    }

    /// <summary>Puts the pointer over a world position.</summary>
    protected static void PointAt(Vector3 world) { Input.mousePosition = Camera.main.WorldToScreenPoint(world); }

    public void Dispose()
    {
        Host.Reset(dataPath);
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }
}
