/*
 * Base for value tweens driven by iTween: a subclass fills startParam and endParam in Init, reacts
 * to each value in TweenUpdateFunc and finishes in TweenEndFunc. StartTween plays from start to
 * end and StartTweenReserve from end to start; either is ignored while one is running. During
 * playback every child Selectable is registered with its SelectableTweenMark, which keeps it
 * disabled until all tweens holding it end.
 */
using System;
using UIFrame;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// iTween 补间基类
/// </summary>
public class TweenBase : MonoBehaviour
{
    public float Time
    {
        get { return time; }
    }

    protected object startParam;
    protected object endParam;

    [SerializeField] protected float time = 0.2f; // 持续时间
    [SerializeField] protected iTween.EaseType easeType; // 缓动类型

    [SerializeField] private bool playOnAwake; // 是否开始时自动播放
    [SerializeField] private bool selectableInTween = true; // 补间过程中关闭所有在子物体的 Selectable （常用于播放过程中屏蔽点击）

    private bool[] selectableStates;
    private bool isPlaying;
    private Action onComplete;

    private void Awake()
    {
        Init_();
        // Registers on every child Selectable at Awake, so they stay disabled until a tween of
        // this component ends.
        MarkSelectable(true);
        if (playOnAwake)
        {
            StartTween(null);
            Debuger.Log(GetType().Name + "<" + name + "> is autoPlayed!");
        }
    }

    public void SetTime(float time)
    {
        this.time = time;
    }

    public void SetEaseType(iTween.EaseType easeType)
    {
        this.easeType = easeType;
    }

    private void Init_()
    {
        // Init runs only while startParam is null, so Init should set startParam or it runs again
        // on every start.
        if (startParam == null)
        {
            Init();
        }
    }

    protected virtual void Init()
    {
    }

    public void StartTween(Action onComplete = null)
    {
        if (isPlaying)
            return; // 如果正在播放，便取消本次播放
        isPlaying = true;
        // Overwrites any earlier callback; a start refused while playing does not store its
        // callback.
        this.onComplete = onComplete;
        Init_();

        TweenStartFunc();

        TweenStartFunc_(startParam, endParam);
    }

    private void TweenStartFunc_(object startParam, object endParam)
    {
        MarkSelectable(true);

        this.Show();

        // The update and end handlers are passed by name, so renaming either method must be
        // matched here.
        iTween.ValueTo(gameObject, startParam, endParam, time, easeType, "TweenUpdateFunc", "TweenEndFunc_");
    }

    protected virtual void TweenStartFunc()
    {
    }

    protected virtual void TweenUpdateFunc(object obj)
    {
    }

    private void TweenEndFunc_()
    {
        MarkSelectable(false);

        // Cleared before the callbacks so onComplete can start the next tween.
        isPlaying = false;

        TweenEndFunc();
        if (onComplete != null)
            onComplete();
    }

    protected virtual void TweenEndFunc()
    {
    }

    public void StartTweenReserve(Action onComplete = null)
    {
        if (isPlaying)
            return; // 如果正在播放，便取消本次播放
        isPlaying = true;
        this.onComplete = onComplete;
        Init_();
        TweenStartFunc_(endParam, startParam);
    }

    private void MarkSelectable(bool addOrRemove)
    {
        if (!selectableInTween)
            return;
        var selectables = GetComponentsInChildren<Selectable>(true);
        foreach (var selectable in selectables)
        {
            var mark = selectable.GetOrAddComponent<SelectableTweenMark>();
            if (addOrRemove)
            {
                mark.AddTween(this);
            }
            else
            {
                mark.RemoveTween(this);
            }
        }
    }

    protected void Unselectable()
    {
    }

    protected void Selectable()
    {
    }
}
