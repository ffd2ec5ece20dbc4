/*
 * Moves the tongs through one surgery step: drag them to the heart, carry the heart to the hand
 * tray, then squeeze it until it beats. Tags gate the dragging. While the tongs object is not
 * Untagged, BeginDrag, Drag and EndDrag move it with the pointer and send it home. Once it grabs
 * the heart, its own tag is cleared and moving_tool gets MoveToolTag, so Drag keeps following the
 * pointer. The name of the trigger hit picks the phase, and each phase disables the collider it
 * hit so it fires once. Start finds the tray, heart machine and tool manager that the phases call.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HS_Tongs : MonoBehaviour {

    GameObject bottom_tray;
    Image tray_img;
    GameObject moving_tool;
    GameObject tong_inpos;
    
    /// <summary>
    /// Local position under bottom_tray that EndDrag and TongBack tween back to.
    /// </summary>
    public Vector3 returnPosition;

    public GameObject bad_heart;
    /// <summary>
    /// PutHeartOnTray enables this collider 5 s after the heart is set on the tray.
    /// </summary>
    public Collider2D TongMassgeHeartCollider;

    HS_Handtray _tray;
    HS_HeartMachine _heartmachine;
    Heart_Animation _heartani;
    HS_Tools _manager;

    SoundController _sc;

    public GameObject tong_hint;

    void Start () {

        tray_img = gameObject.GetComponent<Image>();
        // Child 0 is the image shown while dragging, and its own child 0 (tong_inpos) is the image
        // swapped in while holding. Start needs both to exist.
        moving_tool = gameObject.transform.GetChild(0).gameObject;
        bottom_tray = gameObject.transform.parent.gameObject;
        tong_inpos = moving_tool.transform.GetChild(0).gameObject;

        _tray = FindObjectOfType<HS_Handtray>();
        _heartmachine = FindObjectOfType<HS_HeartMachine>();
        _heartani = bad_heart.GetComponent<Heart_Animation>();
        _manager = FindObjectOfType<HS_Tools>();

        _sc = FindObjectOfType<SoundController>();

    }

    bool collided;
    /// <summary>
    /// BeginDrag sets this and EndDrag clears it. Only the first branch of Drag checks it.
    /// </summary>
    bool canDrag;
    bool canBegin = true;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.name == "TongCollider")
        {
            print("Tong Collision");

            collided = true;
            // Clearing the tag stops BeginDrag, EndDrag and the first Drag branch from acting on
            // the tongs from here on.
            gameObject.tag = "Untagged";

            // Disabling the hit collider keeps this branch from firing again.
            collider.GetComponent<BoxCollider2D>().enabled = false;
            tong_inpos.GetComponent<Image>().enabled = true;
            moving_tool.GetComponent<Image>().enabled = false;
            // Reparenting makes the local tweens below relative to the hit collider's transform.
            gameObject.transform.parent = collider.transform;


            // The negative x scale mirrors the tongs horizontally.
            gameObject.transform.localScale = new Vector3(-1,1,1);

           iTween.RotateTo (gameObject, iTween.Hash ("z",255, "time",0.2f,"islocal",true, "easetype", iTween.EaseType.linear));
           iTween.MoveTo (gameObject, iTween.Hash ("position",new Vector3(-93,66,0), "time", 0.2f,"islocal",true));

            // Waits just past the 0.2 s tweens, so the heart is attached in the final pose.
            Invoke("AfterCollision", 0.25f);

            // String form of StartCoroutine on the tray component; 0.5f is passed as that
            // coroutine's argument.
            _tray.StartCoroutine("BringTray", 0.5f);

            tong_hint.SetActive(false);

        }
        else if (collider.name == "Handtray")
        {
            print("Tong Tray Collision");
            // Clearing moving_tool's tag ends the second Drag branch, so the pointer stops moving
            // the tongs.
            moving_tool.tag = "Untagged";
            collider.GetComponent<BoxCollider2D>().enabled = false;
            // Parenting to the tray makes the local tweens in PutHeartOnTray use tray space.
            gameObject.transform.parent = collider.transform;
            StartCoroutine(PutHeartOnTray());
            _sc.PlayMetalSound();
            
        }        
        else if (collider.name == "TongMassageCollider")
        {
            print("Tong Massasge Collision");
            gameObject.tag = "Untagged";
            collider.GetComponent<BoxCollider2D>().enabled = false;
            gameObject.transform.parent = collider.transform;


            moving_tool.GetComponent<Image>().enabled = false;
            tong_inpos.GetComponent<Image>().enabled = true;

            iTween.RotateTo(gameObject, iTween.Hash("z", 260, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
            iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-102, 97, 0), "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));

            StartCoroutine(MassageHeart());
            tong_hint.SetActive(false);
        }      

    }

    /// <summary>
    /// Timeline: tong_inpos's TweenScale runs for 3 s, then the fresh heartbeat and its sound
    /// start. Two seconds later the finish particles play at z -10, the tongs return and tool 5 is
    /// enabled, about 5 s in total.
    /// </summary>
    IEnumerator MassageHeart()
    {
        tong_inpos.GetComponent<TweenScale>().enabled = true;
        yield return new WaitForSeconds(3);
        _heartani.StartHeartBeat();
        _sc.PlayHeartBeat();
        tong_inpos.GetComponent<TweenScale>().enabled = false;
        
        yield return new WaitForSeconds(2);
        _manager.PlayFinishParticles(TongMassgeHeartCollider.gameObject, new Vector3(0,0,-10));
        TongBack();
        _manager.EnableTool(5);
    }


    /// <summary>
    /// The first 0.1 s wait follows the reparenting to the tray. The 0.5 s rotate, move and scale
    /// are followed by a 0.51 s wait, so the heart is moved only after they finish.
    /// </summary>
    IEnumerator PutHeartOnTray()
    {
        yield return new WaitForSeconds(0.1f);

        iTween.RotateTo(gameObject, iTween.Hash("z", 340, "time", 0.5f, "islocal", true));
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-120, 30, 0), "time", 0.5f, "islocal", true));
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(-.7f,.7f,.7f), "time", 0.5f, "islocal", true));

        yield return new WaitForSeconds(0.51f);

        // The heart goes to the tongs' current parent, the tray, before the tongs leave, so it
        // stays behind. SetAsFirstSibling draws it beneath the tray's other children.
        bad_heart.transform.parent = gameObject.transform.parent;
        bad_heart.transform.SetAsFirstSibling();
        bad_heart.transform.localPosition = new Vector3(-100,105,0);
        bad_heart.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
        bad_heart.transform.localRotation = Quaternion .Euler (new Vector3(0, 0, 83));

        gameObject.transform.parent = bottom_tray.transform;
        TongBack();
        _tray.StartCoroutine("TrayBack", 0.3f);
        // Starts the tray's TrayBack and the machine's BringMachine coroutines, with 0.3 and 1 as
        // their arguments.
        _heartmachine.StartCoroutine("BringMachine", 1f);

        yield return new WaitForSeconds(5);

        TongMassgeHeartCollider.enabled = true;
    }

    /// <summary>
    /// Over 0.3 s, returns the tongs to bottom_tray at returnPosition with zero rotation, and
    /// resets moving_tool to its parent's origin. ChangeImages runs at 0.31 s, just after the
    /// tweens end.
    /// </summary>
    void TongBack()
    {
        gameObject.transform.SetParent(bottom_tray.transform);
        tong_inpos.GetComponent<Image>().enabled = false;
        moving_tool.GetComponent<Image>().enabled = true;

        iTween.MoveTo(gameObject, iTween.Hash("position", returnPosition, "time", 0.3f, "islocal", true));
        iTween.RotateTo(gameObject, iTween.Hash("z", 0, "time", 0.3f, "islocal", true));

        iTween.MoveTo(moving_tool, iTween.Hash("position", Vector3.zero, "time", 0.3f, "islocal", true));
        iTween.RotateTo(moving_tool, iTween.Hash("z", 0, "time", 0.3f, "islocal", true));

        Invoke("ChangeImages",0.31f);    
    }

    /// <summary>
    /// Parents bad_heart under the tongs with local scale (1,-1,1) and a 75° rotation, drawn first
    /// so the tongs cover it. Tagging moving_tool turns on the second Drag branch, so the tongs and
    /// heart follow the pointer.
    /// </summary>
    void AfterCollision()
    {
        bad_heart.transform.parent = gameObject.transform;
        bad_heart.transform.localScale = new Vector3(1, -1, 1);
        bad_heart.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 75));
        bad_heart.transform.SetAsFirstSibling();

        moving_tool.tag = "MoveToolTag";
    }

    /// <summary>
    /// Runs only while the tongs still carry a tag. It stops the idle TweenScale, swaps the tray
    /// image for moving_tool and shows the hint.
    /// </summary>
    public void BeginDrag()
    {
        if (gameObject.tag != "Untagged")
        {
            canBegin = false;
           
            gameObject.GetComponent<TweenScale>().enabled = false;

            gameObject.transform.localScale = new Vector3(-1,1,1);
            tray_img.enabled = false;
            moving_tool.SetActive(true);
            tong_hint.SetActive(true);
            canDrag = true;
        }           
    }

    public void Drag()
    {
        if (gameObject.tag != "Untagged" && canDrag)
        {
            // z = 10 puts the converted point 10 units in front of the main camera.
            gameObject.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
        }

        // This branch ignores canDrag once AfterCollision has tagged moving_tool, so carrying the
        // heart needs no BeginDrag.
        if (moving_tool.tag != "Untagged")
        {
            gameObject.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));            
        }
        
    }

    /// <summary>
    /// Tweens the tongs home over 0.25 s. ChangeImages runs at 0.21 s, slightly before arrival, and
    /// EnableTool runs at 0.25 s.
    /// </summary>
    public void EndDrag()
    {
        if (gameObject.tag != "Untagged")
        {
            canDrag = false;
            gameObject.GetComponent<TweenScale>().enabled = true;
            iTween.MoveTo(gameObject, iTween.Hash("position", returnPosition, "time", 0.25, "islocal", true));
            
            Invoke("ChangeImages", 0.21f);
            Invoke("EnableTool", 0.25f);
            tong_hint.SetActive(false);
        }
    }

    /// <summary>
    /// Resting look: tray image on, drag image hidden, mirrored at 0.6 scale.
    /// </summary>
    void ChangeImages()
    {
        tray_img.enabled = true;
        moving_tool.SetActive(false);
        gameObject.transform.localScale = new Vector3(-0.6f,0.6f,0.6f);
    }

    void EnableTool()
    {
        canBegin = true;
    }
}
