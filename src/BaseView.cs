/*
 * Runs a UI panel's open and close cycle. Init caches the GameObject, Transform and CanvasGroup
 * and records the starting local position, and every later method relies on these. OpenView raises
 * OnOpen and plays a fade or a slide-in. CloseView raises OnClose and hides the panel, either by
 * deactivating it or by moving it away, and waits for the animation when one plays. The hiding
 * mode is remembered so RecoverfromClose can reactivate the panel before reopening it.
 */
using System;
using UnityEngine;

public class BaseView : MonoBehaviour
{

    public SerilizeInfo SerilizeInfo;

    [SerializeField]
    private UIAnimationState m_UIAnimation;

    private bool isFalseActive = false;

    [HideInInspector]
    public CanvasGroup group;

    private Vector3 bornPos = Vector3.zero;

    public bool IsOpen { get; set; }

    public float LastCloseTime { get; set; }

    public GameObject Obj { get; private set; }

    public Transform Tr { get; private set; }

    public event Action OnOpen;
    public event Action OnClose;

    public BaseView ()
    {
        
    }

    /// <summary>
    /// Moves the panel to local (9999, 9999, 9999) instead of deactivating it. ResetPos or the Move
    /// animation brings it back to the position saved in Init.
    /// </summary>
    public virtual void MoveOut()
    {
        Tr.localPosition = Vector3.one * 9999;
    }

    public virtual void ResetPos()
    {
        Tr.localPosition = bornPos;
    }

    public virtual void Init()
    {
        Obj = gameObject;
        Tr = transform;
        group = Tr.GetComponent<CanvasGroup>();
        if (SerilizeInfo != null)
        {
            SerilizeInfo.LoadSerizeInfoAsset(null);
        }
        bornPos = Tr.localPosition;


    }

    /// <summary>
    /// Init must run first, because the Fade branch uses group and the Move branch slides the panel
    /// from local (0, 800, 0) back to the saved position.
    /// </summary>
    public virtual void OpenView()
    {
        if (OnOpen != null)
        { 
            OnOpen();
        }

        if (m_UIAnimation == UIAnimationState.Fade)
        {
            ResetPos();
            group.Fade(0, 1, 0.3f);
        }
        if (m_UIAnimation == UIAnimationState.Move)
        {
            Tr.Move(new Vector3(0, 800, 0), bornPos, 0.3f);

        }

        IsOpen = true;

    }

    /// <summary>
    /// Returns at once when the panel is already closed. IsOpen turns false immediately, but with
    /// an animation the actual hiding happens only in the tween callback. isFalseActive chooses
    /// SetActive(false) over MoveOut and is stored for RecoverfromClose.
    /// </summary>
    public virtual void CloseView(bool isFalseActive = false, bool isShowCloseAni = true)
    {
        if (IsOpen == false)
            return;
        this.isFalseActive = isFalseActive;
        LastCloseTime = Time.time;
        if (OnClose != null)
        {
            OnClose();
        }


        if (isShowCloseAni)
        {
            if (m_UIAnimation == UIAnimationState.Fade)
            {
                group.Fade(1, 0, 0.5f, () =>
                 {
                     if (isFalseActive)
                     {
                         Obj.SetActive(false);
                     }
                     else
                     {
                         MoveOut();
                     }
                 });
            }
            if (m_UIAnimation == UIAnimationState.Move)
            {
                Tr.Move(bornPos, new Vector3(0, 800, 0), 0.5f, () =>
                 {
                     if (isFalseActive)
                     {
                         Obj.SetActive(false);
                     }
                     else
                     {
                         MoveOut();
                     }
                 });
            }
        }
        else
        {
            if (isFalseActive)
            {
                Obj.SetActive(false);
            }
            else
            {
                MoveOut();
            }
        }
        IsOpen = false;
      }

    /// <summary>
    /// Reactivates the GameObject only when the last close deactivated it, since a panel hidden by
    /// MoveOut is still active. It then reopens the panel through OpenView.
    /// </summary>
    public void RecoverfromClose()
    {
        if (isFalseActive)
        {
            Obj.SetActive(true);
        }
        OpenView();
    }

    /// <summary>
    /// Removes all OnOpen and OnClose subscribers and the CanvasGroup reference, so Init must run
    /// again before a Fade animation. Obj and Tr are kept.
    /// </summary>
    public virtual void Clear()
    {
        IsOpen = false;

        OnClose = null;
        OnOpen = null;
        group = null;

        isFalseActive = false;
        bornPos = Vector3.zero;
    }

    public virtual void UnLoad()
    {
        if (SerilizeInfo != null)
        {
            SerilizeInfo.UnLoadSerizeInfoAsset();
        }
    }
    /// <summary>
    /// Becomes true once Init has set Obj. Because of Unity's overloaded null comparison, it stays
    /// true only while that GameObject has not been destroyed.
    /// </summary>
    public virtual bool IsVaild()
    {
        if (Obj != null)
        {
            return true;
        }
        return false;
    }
}
