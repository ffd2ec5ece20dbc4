using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 7: part 2, the heart surgery (HS_Tools and its tools).</summary>
public partial class HeartSurgeryTests : GameTest
{
    public HeartSurgeryTests() { Host.Build(Lay); }

    bool On(int i) { return tool[i].tag == "MoveToolTag"; }

    static Vector3 At(GameObject g) { return g.transform.position; }

    GameObject Sp(GameObject row, int k) { return spot[row.name + k]; }

    /// <summary>Points at the spot, calls the named drag handler and runs a frame (the trigger pass).</summary>
    static void Move(GameObject g, GameObject at, string drag = "Drag")
    {
        PointAt(At(at));
        g.SendMessage(drag);
        Host.Frame();
    }

    static void Drop(GameObject g, GameObject at)
    {
        g.SendMessage("BeginDrag");
        Move(g, at);
        g.SendMessage("EndDrag");
    }

    [Fact]
    public void ToolsComeInAndTheStepsRunToWellDone()
    {
        MyConstants.CHAR_NO = 1;
        Host.Run(0.5f);
        Assert.False(On(0));
        Host.Run(1.5f);
        for (int i = 0; i < 8; i++) Assert.Equal(0, slot[i].transform.localPosition.x, 2);
        Assert.Equal(-200, slot[8].transform.localPosition.x, 2);
        Assert.True(On(0));
        Assert.False(On(1));

        Drop(tool[0], spot["InjectionCollider"]);
        Assert.Same(spot["InjectionCollider"].transform, tool[0].transform.parent);
        Get<HS_Injection>(0).InjectionClick();
        Host.Run(1.1f);
        Assert.True(On(1));

        var mk = Get<HS_Marker>(1);
        Drop(tool[1], spot["MarkerCollider"]);
        for (int k = 0; k < 150 && !On(2); k++)
        {
            Input.mousePosition = new Vector3(600, 700 - 2 * k, 0);
            mk.Marker_Drag();
            if (k == 100) Assert.InRange(mk.markerline_img.fillAmount, 0.6f, 0.8f);
            if (mk.markerline_img.fillAmount >= 1) Host.Run(1.1f);
        }
        Assert.Equal(1, mk.markerline_img.fillAmount);
        Assert.True(On(2));
        Assert.Equal(20, MyUtils.GetInt(MyConstants.XP));

        // The end: the medicine hands on to the bandage, which wraps its seven spots.
        T.EnableTool(12);
        var md = Get<HS_Medicine>(12);
        Drop(tool[12], spot["MedicineCollider"]);
        Host.Run(1.8f);
        Assert.Equal(1, md.medicine.canvasRenderer.GetAlpha());
        Assert.False(On(13));
        Host.Run(0.5f);
        Assert.True(On(13));
        Assert.True(bandages.activeSelf);
        for (int k = 0; k < 7; k++)
        {
            Drop(tool[13], Sp(bandages, k));
            Host.Run(2.3f);
            Assert.Equal(1, Sp(bandages, k).GetComponent<Image>().fillAmount);
        }
        Assert.Equal("", popup.popupText.text);
        Host.Run(2);
        Assert.Equal("WELL DONE!\n\nMisson - Part 2 - Completed", popup.popupText.text);
        Assert.True(MyUtils.GetBool(MyConstants.CHAR_2_UNLOCKED));
        Assert.False(MyUtils.GetBool(MyConstants.CHAR_3_UNLOCKED));
        Host.Run(1);
        Assert.Equal(new[] { 4 }, ConsoliAds.Placements);
        Assert.Empty(Host.Errors);
    }
}
