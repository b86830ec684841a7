/*
 * Drives an animated gripper whose grip is confirmed by GripperItem trigger sensors on its right
 * and left sides. CloseJz plays "close" and opens a catch window; each Update, CheckJZ catches
 * once enough sensors on both sides touch a pickup object. A catch freezes the animation, stores
 * its normalized time, and makes held objects kinematic children of the gripper. After Anilen the
 * window closes and the close callback receives whether a catch happened. OpenJz resumes "open"
 * from the stored time, releases objects after GripperDelayTime, and calls its own callback after
 * Anilen.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GripperController : MonoBehaviour
{
    private Animator animator;
    /// <summary>
    /// Delay between starting the open animation and releasing held objects.
    /// </summary>
    public float GripperDelayTime = 0.2f;
    /// <summary>
    /// Wait in seconds before the open callback fires and before the catch window closes.
    /// </summary>
    public float Anilen = 1.2f;
    /// <summary>
    /// Minimum touching sensors needed on each side; with the default 2, a side with fewer than two
    /// items can never catch.
    /// </summary>
    public int SuccessLNum = 2; // 两次碰撞检测才成功
    public int SuccessRNum = 2; // 两次碰撞检测才成功

    List<GripperItem> GripperItems = new List<GripperItem>();

    public GripperItem[] GripperRightItems;
    public GripperItem[] GripperLeftItems;

    /// <summary>
    /// Lengths are cached in Start, so the sensor arrays must not change size afterwards.
    /// </summary>
    int gripperLen;
    int gripperLeftLen;
    int gripperRightLen;
    bool isCatch; //catch up
    Transform stuffParentTr;

    private float lastNormalizedTime; // catch up时Normalizetime缓存
    /// <summary>
    /// Catch window: set by CloseJz and cleared by checkState or OpenJz, so contact only counts
    /// while a close is in progress.
    /// </summary>
    private bool willCatch;
    Coroutine _delayOpenExe;
    Coroutine _delayAniOpenExe;
    System.Action<bool> _openCallback;
    Coroutine _delayCloseExe;
    System.Action<bool> _catchCallback;
    // Start is called before the first frame update
    void Start()
    {
        gripperRightLen = GripperRightItems.Count();
        gripperLeftLen = GripperLeftItems.Count();
        GripperItems.AddRange(GripperRightItems);
        GripperItems.AddRange(GripperLeftItems);
        gripperLen = GripperItems.Count;
        animator = gameObject.GetComponent<Animator>();
        // This also assigns stuffParentTr, so an Init call made before Start is replaced by this
        // ModelRoot transform.
        stuffParentTr = GameObject.Find("DontDestroy/ModelRoot").transform;
    }

    public void Init(Transform stuffPTr)
    {
        stuffParentTr = stuffPTr;
    }

    public bool IsCatch
    {
        get { return isCatch; }
    }

    // Update is called once per frame
    void Update()
    {
        CheckJZ();
    }

    /// <summary>
    /// 张开爪子
    /// </summary>
    public void OpenJz(System.Action<bool> callback = null)
    {
        _openCallback = callback;
        if (isCatch) // 夹持状态张开均需要释放夹子 同时允许再次夹取
        {

            // While holding, the open animation resumes from the frozen close position instead of
            // starting over.
            animator.Play("open", 0, lastNormalizedTime);
            if (_delayOpenExe != null)
            {
                StopCoroutine(_delayOpenExe);
                _delayOpenExe = null;
            }
            _delayOpenExe = StartCoroutine(releaseCatch());
        }
        else
        {
            animator.Play("open");
        }
        if (_delayAniOpenExe != null)
        {
            StopCoroutine(_delayAniOpenExe);
            _delayAniOpenExe = null;
        }
        // Restarting this coroutine means only the latest open call's callback fires, and only
        // once, after Anilen.
        _delayAniOpenExe = StartCoroutine(this.openCallBack(Anilen));
        // Ends any pending catch window so contact during opening cannot grab.
        willCatch = false;
    }

    IEnumerator openCallBack(float time)
    {

        yield return new WaitForSeconds(time);

        if (_openCallback != null)
        {
            _openCallback(true);
        }
    }

    IEnumerator releaseCatch()
    {
        yield return new WaitForSeconds(GripperDelayTime);
        isCatch = false;
        SetAllPickup(isCatch);
        lastNormalizedTime = 0;
    }
    /// <summary>
    /// 收紧爪子
    /// </summary>
    public void CloseJz(System.Action<bool> callback)
    {

        // When already holding, only the callback and flag are stored and no close timer starts,
        // so this call does not invoke the callback.
        _catchCallback = callback;
        willCatch = true;
        if (!isCatch) // 不是夹持状态则播放收趋动画
        {
            Debug.Log("play close");
            animator.Play("close");
            if (_delayCloseExe != null)
            {
                StopCoroutine(_delayCloseExe);
                _delayCloseExe = null;
            }
            _delayCloseExe = StartCoroutine(checkState());
        }

    }

    IEnumerator checkState()
    {
        yield return new WaitForSeconds(Anilen);
        // Closing the window here means contact after Anilen no longer triggers a catch; the
        // callback gets true only if CheckJZ caught in time.
        willCatch = false;
        if (_catchCallback != null)
        {
            _catchCallback(isCatch);
        }
    }


    public void CheckJZ()
    {
        // Runs every frame but acts only once per catch, because isCatch stays true until
        // releaseCatch clears it.
        if (!isCatch && CalcNowGripperState() && willCatch)
        {

            animator.Play("empty"); //若碰撞检测成功立即进行静帧存储 静帧没有捕获动画状态
            isCatch = true;
            SetAllPickup(true);
            lastNormalizedTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
        }

    }

    public bool CalcNowGripperState()
    {
        bool canleft = false;
        bool canright = false;
        int lnum = 0;
        int rnum = 0;
        // Counts touching sensors per side; e.g. right sensors with StayState true, false, true
        // give rnum 2, meeting the default threshold.
        for (int i = 0; i < gripperRightLen; i++)
        {
            if (GripperRightItems[i].StayState)
            {
                rnum++;
                if (rnum >= SuccessRNum)
                {
                    canright = true;
                }
            }
        }
        for (int i = 0; i < gripperLeftLen; i++)
        {
            if (GripperLeftItems[i].StayState)
            {
                lnum++;
                if (lnum >= SuccessLNum)
                {
                    canleft = true;
                }
            }
        }
        return canright && canleft;
    }

    /// <summary>
    /// Right items come first, then left, in GripperItems; each item's references are cleared after
    /// use and refilled by its next OnTriggerStay.
    /// </summary>
    public void SetAllPickup(bool catchup)
    {
        for (int i = 0; i < gripperLen; i++)
        {
            if (GripperItems[i].NowPickUpRg != null)
            {
                if (catchup)
                {
                    GripperItems[i].NowPickUpRg.isKinematic = true;
                }
                else
                {
                    GripperItems[i].NowPickUpRg.isKinematic = false;
                }
            }
            if (GripperItems[i].NowPickUpObj != null)
            {
                if (catchup)
                {
                    GripperItems[i].NowPickUpObj.transform.SetParent(transform);
                }
                else
                {
                    // On release, objects return to stuffParentTr and rigidbodies become
                    // non-kinematic again, so physics takes over.
                    GripperItems[i].NowPickUpObj.transform.SetParent(stuffParentTr);
                }
            }
            GripperItems[i].NowPickUpObj = null;
            GripperItems[i].NowPickUpRg = null;
        }
    }



}
