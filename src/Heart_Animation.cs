/*
 * Animates the heart sprite and handles dragging the replacement heart into place. Start begins a
 * bad-heart beat that restarts every 1.5 s. StartHeartBeat adds a fresh-heart beat, and
 * StopHeartBeat cancels all invokes and coroutines on this component. The drag handlers act only
 * while this object carries a tag. A trigger named HeartParent snaps the heart in, returns the
 * tray, plays finish particles and calls ChangePipeTags on the heart machine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Heart_Animation : MonoBehaviour
{
    public GameObject heart;
    Image heart_img;
    public string badheart_loc;
    public string freshheart_loc;
    string location;

    GameObject heartParent;

    HS_Handtray _tray;
    HS_HeartMachine _heartmachine;
    HS_Tools _manager;


    void Start()
    {
        heartParent = gameObject.transform.parent.gameObject;
        heart_img = heart.GetComponent<Image>();
        // Each beat takes 14 frames × 0.05 s = 0.7 s, well within the 1.5 s repeat.
        InvokeRepeating("badheartbeat", 0.5f, 1.5f);

        _tray = FindObjectOfType<HS_Handtray>();
        _heartmachine = FindObjectOfType<HS_HeartMachine>();
        _manager = FindObjectOfType<HS_Tools>();
    }

    public void StopHeartBeat()
    {
        // With no argument, CancelInvoke cancels every pending invoke on this component, both bad
        // and fresh beats.
        CancelInvoke();
        StopAllCoroutines();
    }

    public void StartHeartBeat()
    {
        InvokeRepeating("freshheartbeat", 0.5f, 1.5f);
    }

    public void badheartbeat()
    {
        StartCoroutine("badheartbeat_start");
    }

    public void freshheartbeat()
    {
        StartCoroutine("freshheartbeat_start");
    }

    IEnumerator badheartbeat_start()
    {
        // Frames go 1–7, then 7–1; each path is badheart_loc followed by the number. For example,
        // frame 3 loads badheart_loc + "3".
        for (int i = 1; i < 8; i++)
        {
            heart_img.sprite = Resources.Load<Sprite>(badheart_loc + i);
            yield return new WaitForSeconds(0.05f);
        }

        for (int i = 7; i > 0; i--)
        {
            heart_img.sprite = Resources.Load<Sprite>(badheart_loc + i);
            heart_img.enabled = true;
            yield return new WaitForSeconds(0.05f);
        }
    }

    IEnumerator freshheartbeat_start()
    {
        for (int i = 1; i < 8; i++)
        {
            heart_img.sprite = Resources.Load<Sprite>(freshheart_loc + i);
            heart_img.enabled = true;
            yield return new WaitForSeconds(0.05f);
        }

        for (int i = 7; i > 0; i--)
        {
            heart_img.sprite = Resources.Load<Sprite>(freshheart_loc + i);
            heart_img.enabled = true;
            yield return new WaitForSeconds(0.05f);
        }
    }

    public void BeginDrag()
    {
        if (gameObject.tag != "Untagged")
        {
            iTween.RotateTo(gameObject, iTween.Hash("z", 0, "time", 0.25, "islocal", true));
        }
    }

    public void Drag()
    {
        if (gameObject.tag != "Untagged")
        {
            // Follows the pointer at a point 10 units in front of the main camera.
            gameObject.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
        }
    }

    public void EndDrag()
    {
        if (gameObject.tag != "Untagged")
        {
            // If the trigger already fired, the tag is cleared and this does nothing. Otherwise
            // the heart tweens back to local (-70,95,0) with z rotation -270.
            iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-70, 95, 0), "time", 0.25f, "islocal", true));          
            iTween.RotateTo(gameObject, iTween.Hash("z", -270, "time", 0.25f, "islocal", true));
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.name == "HeartParent")
        {
            print("Fresh Heart Collision");
            // Clearing the tag turns off all three drag handlers, so EndDrag will not pull the
            // heart back.
            gameObject.tag = "Untagged";

            gameObject.transform.parent = collider.transform;
            // First sibling draws the heart behind the parent's other children.
            gameObject.transform.SetAsFirstSibling ();
            // Disabling the target's collider makes this snap happen once.
            collider.GetComponent<BoxCollider2D>().enabled = false;

            iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0, 0, 0), "time", 0.5f, "islocal", true));
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.5f, "islocal", true));
            iTween.RotateTo(gameObject, iTween.Hash("z", 0, "time", 0.5, "islocal", true));

            _tray.StartCoroutine("TrayBack", 0.5f);
            _manager.PlayFinishParticles(collider.gameObject, new Vector3(-20,60,-10));

            _heartmachine.ChangePipeTags();
        }
    }

    /// <summary>
    /// Shows frame 1 of the fixed fresh-heart sprites, tags `heart` as MoveToolTag and enables the
    /// parent's BoxCollider2D.
    /// </summary>
    public void ChangeToFreshHeart()
    {
        heart_img.sprite = Resources.Load<Sprite>("Zoom_Gameplay_2/heart insides/heart/1");
        heart.tag = "MoveToolTag";
        heartParent.GetComponent<BoxCollider2D>().enabled = true;
    }

    /// <summary>
    /// Stopping first cancels the bad beat and any running cycle, so the new sprite is not
    /// overwritten. StartHeartBeat then repeats only the fresh beat.
    /// </summary>
    public void ReplaceFreshHeart()
    {
        StopHeartBeat();
        heart_img.sprite = Resources.Load<Sprite>("Zoom_Gameplay_2/heart insides/heart/1");
        StartHeartBeat();
    }
}
