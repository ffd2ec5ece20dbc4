/*
 * A drag-and-drop piece for a 2D UI task: pressing it shows a hint and resets its scale, dragging
 * makes it follow the pointer, and releasing it sends it back to its stored local position. When
 * its trigger touches the object named colliderName, it locks itself, attaches to that object,
 * snaps to a side-specific offset, pops in scale and then tells manager the task is done. canMove
 * gates the pointer-down, pointer-up and drag handlers and is cleared on success; MoveBack
 * reparents the piece to stationaryParent and tweens it home.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HER_ElectricShock : MonoBehaviour
{
    private SoundController _soundController;
    public  GameObject      stationaryParent;       //父容器存放原有位置
    public  bool            canMove;
    /// <summary>
    /// The tweens read this as a local position, so where the piece lands depends on the parent it
    /// has when the tween runs.
    /// </summary>
    public  Vector3         stationartyPos;         //保存原始位置
    private BoxCollider2D   _boxCollider2D;         //碰撞体
    public  GameObject      hintParent;             //提示
    private TweenScale      _tweenScale;
    /// <summary>
    /// Set on pointer down; ObjectDrag moves the piece only once this is true.
    /// </summary>
    private bool            isBegin;                //是否可以移动的
    public  string          colliderName;           //拖拽目标陀螺体

    // 控制范围
    public Vector3 collidedPos;
    public GameObject manager;

    private Image imgOfThis;

    // Use this for initialization
    void Start()
    {
        _soundController = FindObjectOfType<SoundController>();

        //得到碰撞体.
        _boxCollider2D = GetComponent<BoxCollider2D>();
        
        imgOfThis = GetComponent<Image>();
        _tweenScale = GetComponent<TweenScale>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ObjectPointerDown()
    {
        if (canMove)
        {
            _soundController.PlayToolBeginSound();
            isBegin = true;
            _tweenScale.enabled = false;
            //白色的箭头提示
            hintParent.SetActive(true);

            //手机位置
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
        }
    }

    public void ObjectPointerUp()
    {
        if (canMove)
        {
            hintParent.SetActive(false);

            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
            _tweenScale.enabled = true;
            // 归位。
            iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
        }
    }

    public void ObjectBeginDrag()
    {
        if (canMove)
        {
        }
    }

    public void ObjectDrag()
    {
        if (canMove && isBegin)
        {
            // Converts the pointer to a world point 10 units in front of the main camera, so the
            // piece follows the cursor on that plane.
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));
        }
    }

    public void ObjectEndDrag()
    {
    }

    /// <summary>
    /// 碰撞陀螺成功 == 完成任务
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only the configured target counts; any other trigger is ignored.
        if (other.gameObject.name == colliderName)
        {
            // 关闭碰撞体。
            _boxCollider2D.enabled = false;
            canMove = false;
            //陀螺碰撞体移除
            other.SendMessage("DisableHint");
            // Reparenting first makes the local MoveTo offsets below relative to the target.
            gameObject.transform.parent = other.transform;

            // ShockRight and ShockLeft get mirrored offsets of plus or minus 100 and -200; any
            // other target keeps the spot where it touched.
            if (other.name == "ShockRight")
            {
                iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(100, -200, 0), "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
            }

            if (other.name == "ShockLeft")
            {
                iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-100, -200, 0), "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
            }

            _soundController.PlayCollisionSound();
            hintParent.SetActive(false);
            _boxCollider2D.enabled = false;

            StartCoroutine(PopE());
        }
    }

    IEnumerator PopE()
    {
        // It grows to 1.2 over 0.15 s, but the wait is only 0.13 s, so the shrink back begins
        // before the grow ends; manager is notified about 0.26 s after contact.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.15f, "islocal", true, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.13f);
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.15f, "islocal", true, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.13f);

        manager.SendMessage("ElectricShockDone");
    }

    public void MoveBack()
    {
        gameObject.transform.parent = stationaryParent.transform;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
    }

    IEnumerator MoveBackE()
    {
        yield return new WaitForSeconds(0.5f);
    }
}
