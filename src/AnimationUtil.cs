/*
 * DOTween helpers: each sets the start value, builds a tween, applies delay and easing, and hands
 * the Tweener back so callers can chain or kill it.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 动画工具（DOTween）
/// </summary>
public static class AnimationUtil
{
    /// <summary>
    /// 从 from 移到 to，isLocal 为真时用本地坐标
    /// </summary>
    public static Tweener SimpleMove(Transform tr, Vector3 from, Vector3 to, float duration, float delay, bool isLocal, Ease ease)
    {
        Tweener tw;
        if (isLocal)
        {
            // Placing tr at from before tweening makes the move start there, and tr waits there
            // during the delay.
            tr.localPosition = from;
            tw = tr.DOLocalMove(to, duration);
        }
        else
        {
            tr.position = from;
            tw = tr.DOMove(to, duration);
        }
        tw.SetDelay(delay).SetEase(ease);
        return tw;
    }

    /// <summary>
    /// 透明度从 from 渐变到 to（延迟 delay 后开始时才设为 from），结束时回调
    /// </summary>
    public static Tweener Fade(this CanvasGroup group, float from, float to, float duration, Action onComplete = null, float delay = 0)
    {
        // The getter always returns from, so the fade starts at from whatever the alpha was;
        // SetTarget lets the tween be killed through group.
        Tweener tw = DOTween.To(() => from, a => group.alpha = a, to, duration).SetTarget(group);
        tw.SetDelay(delay).SetEase(Ease.Linear);
        if (onComplete != null)
        {
            tw.OnComplete(() => onComplete());
        }
        return tw;
    }

    /// <summary>
    /// 本地坐标从 from 移到 to，结束时回调
    /// </summary>
    public static Tweener Move(this Transform tr, Vector3 from, Vector3 to, float duration, Action onComplete = null)
    {
        // No delay and linear easing.
        Tweener tw = SimpleMove(tr, from, to, duration, 0, true, Ease.Linear);
        if (onComplete != null)
        {
            tw.OnComplete(() => onComplete());
        }
        return tw;
    }
}
