/*
 * Runs the tool bar of the heart scene: slides groups of tools in and out with iTween, marks tools
 * draggable, and plays finish effects and the end-of-level reward. Start plays the music and runs
 * BringTools_1, which brings in slots 0–7 and enables tool 0. Other scripts call EnableTool and
 * PlayFinishParticles as each step ends. tools and toolSeq are parallel arrays: toolSeq[i] is
 * tweened to a new x while keeping the local y of tools[i]. Both need at least 14 entries for
 * every BringTools routine to run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HS_Tools : MonoBehaviour {

    public GameObject[] tools;
    public ParticleSystem FinishParticles;
    public ParticleSystem ToolEnableParticle;

    public GameObject GameplayEndParticles;

    public GameObject[] toolSeq;

    void Start () {

        SoundController._SC.PlayBgMusic();
        StartCoroutine(BringTools_1());
    }    

    /// <summary>
    /// Moves the tool and the shared ToolEnableParticle to the end of the sibling list so they draw
    /// on top. It then tags the tool's child 0 with MoveToolTag, starts its TweenScale and resets
    /// its colour to opaque white (Vector4.one).
    /// </summary>
    public void EnableTool(int tool_no)
    {
        ToolEnableParticle.transform.SetAsLastSibling();
        tools[tool_no].transform.SetAsLastSibling();
        
        GameObject moveTool = tools[tool_no].transform.GetChild(0).gameObject;
        print("Enable Tool " + moveTool);
        moveTool.tag = "MoveToolTag";
        moveTool.GetComponent<TweenScale>().enabled = true;
        moveTool.GetComponent<Image>().color = Vector4.one;

        // The single particle system is reparented to each tool that gets enabled, so only the
        // latest enable shows it.
        ToolEnableParticle.transform.parent = tools[tool_no].transform;
        ToolEnableParticle.transform.SetAsLastSibling();
		ToolEnableParticle.transform.localPosition = new Vector3(0,0,-10);
        ToolEnableParticle.Play();

        // Every index except 0 calls XP.instance.IncreaseXP.
        if (tool_no != 0)
        {
            XP.instance.IncreaseXP();
        }
    }
   
    IEnumerator BringTools_1()
    {
        yield return new WaitForSeconds(0.5f);

        // Local x 0 is on-screen; -200 and +200 are used to move tools off-screen. Each tween
        // lasts 0.4 s with easeInOutBack.
        for (int i = 0; i < 4; i++)
        {
            iTween.MoveTo(toolSeq[i], iTween.Hash("position",new Vector3(0,tools[i].transform.localPosition.y,0), "time", 0.4f,"islocal",true,"easetype",iTween.EaseType.easeInOutBack));
        }
        for (int j = 4; j < 8; j++)
        {
            iTween.MoveTo(toolSeq[j], iTween.Hash("position", new Vector3(0, tools[j].transform.localPosition.y, 0), "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeInOutBack));
        }

        // Waits for the 0.4 s slide plus margin before enabling the first tool.
        yield return new WaitForSeconds(1);

        EnableTool(0);
    }

    /// <summary>
    /// Sends slots 0–3 left, waits for that slide, slides slots 8–10 in, then enables tool 8.
    /// </summary>
    IEnumerator BringTools_2()
    {        
        for (int i = 0; i < 4; i++)
        {
            iTween.MoveTo(toolSeq[i], iTween.Hash("position", new Vector3(-200,tools[i].transform.localPosition.y, 0), "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeInOutBack));
        }
        yield return new WaitForSeconds(0.4f);

        for (int i = 8; i <= 10; i++)
        {
            iTween.MoveTo(toolSeq[i], iTween.Hash("position", new Vector3(0, tools[i].transform.localPosition.y, 0), "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeInOutBack));
        }

        yield return new WaitForSeconds(1);
        EnableTool(8);
    }

    /// <summary>
    /// Sends slots 4–7 right and 8–10 left together, then slides 11–13 in and enables tool 11.
    /// </summary>
    IEnumerator BringTools_3()
    {        
        for (int i = 4; i <= 7; i++)
        {
            iTween.MoveTo(toolSeq[i], iTween.Hash("position", new Vector3(200, tools[i].transform.localPosition.y, 0), "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeInOutBack));
        }

        for (int i = 8; i <= 10; i++)
        {
            iTween.MoveTo(toolSeq[i], iTween.Hash("position", new Vector3(-200, tools[i].transform.localPosition.y, 0), "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeInOutBack));
        }
        yield return new WaitForSeconds(0.4f);

        for (int i = 11; i <= 13; i++)
        {
            iTween.MoveTo(toolSeq[i], iTween.Hash("position", new Vector3(0, tools[i].transform.localPosition.y, 0), "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeInOutBack));
        }
        yield return new WaitForSeconds(1);
        EnableTool(11);
    }
    
    /// <summary>
    /// Reparents the single FinishParticles system under the given object and plays it at local
    /// `pos`, so each call moves it from its previous spot.
    /// </summary>
    public void PlayFinishParticles(GameObject collider, Vector3 pos)
    {
        FinishParticles.transform.parent = collider.transform;
        FinishParticles.transform.localPosition = pos;        
					FinishParticles.Play();
        SoundController._SC.particlesEffect();
    }   

    /// <summary>
    /// Grows the scale by 0.2 on x and y and by 2 on z over 0.15 s, then returns to the stored
    /// scale. For example, (1,1,1) goes to (1.2,1.2,3) and back.
    /// </summary>
    IEnumerator Pop(GameObject tool)
    {
        Vector3 tool_scale = tool.transform.localScale;
        print("ToolScale" + tool_scale);

        iTween.ScaleTo(tool, iTween.Hash("scale", new Vector3(tool_scale.x + 0.2f, tool_scale.y + 0.2f, tool_scale.z + 2), "time", 0.15f, "islocal", true, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.16f);

        iTween.ScaleTo(tool, iTween.Hash("scale", tool_scale, "time", 0.15f, "islocal", true, "easetype", iTween.EaseType.linear));
    }

    public void ShowWellDonePopup()
    {
        SoundController._SC.PlayGoodJobSound();
        GameplayEndParticles.SetActive(true);        
        Superhero_Popup.instance.ShowPopup("WELL DONE!" + "\n\n" + "Misson - Part 2 - Completed");

        // CHAR_NO 1 sets CHAR_2_UNLOCKED and CHAR_NO 2 sets CHAR_3_UNLOCKED. Any other value
        // unlocks nothing.
        if (MyConstants.CHAR_NO == 1)
        {
            MyUtils.SetBool(MyConstants.CHAR_2_UNLOCKED,true);
        }
        else if (MyConstants.CHAR_NO == 2)
        {
            MyUtils.SetBool(MyConstants.CHAR_3_UNLOCKED, true);
        }
        // The success ad is shown 1 s after the popup.
        Invoke("ShowSuccessAd", 1);
    }

    void ShowSuccessAd()
    {
        AdsController._ads.SHOW_ON_SUCCESS();
    }

} 
