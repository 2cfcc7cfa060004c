/*
 * A door that tweens between a serialized open pose and the closed pose captured at Start. The
 * click listener stays registered for every click, and OnClick closes the door only when
 * checkClick is set and the door is open.
 */
using System;
using UnityEngine;

/// <summary>
/// 可开关的门：Open 转到开门状态；checkClick 为 true 时，点击打开的门会关上并调用 onClose。
/// 开门、关门时播放各自的音效。
/// </summary>
public class OpenDoor : MonoBehaviour
{
    [SerializeField]
    private Transform state_open;//开门状态

    private Transform state_close;//关门状态

    [SerializeField]
    private float time = 1f;

    [SerializeField]
    private AudioClip clip_open;

    [SerializeField]
    private AudioClip clip_close;

    public Action onClose;

    public bool checkClick;

    public bool IsOpen { get; private set; }

    private void Start()
    {
        state_close = transform.CopyState();
        DllWraper.AddListener(gameObject, OnClick, EventTriggerFrequency.OnePoint);
    }

    public void Open()
    {
        // IsOpen turns true as soon as opening starts but turns false only when the closing tween
        // completes, so a click during closing calls Close again.
        IsOpen = true;
        AudioManager.PlaySound(clip_open);
        DllWraper.SyncStateAnime(gameObject, state_open, time);
    }

    public void Close()
    {
        AudioManager.PlaySound(clip_close);
        DllWraper.SyncStateAnime(gameObject, state_close, time, () =>
        {
            IsOpen = false;
            onClose.InvokeGracefully();
        });
    }

    private void OnClick()
    {
        if (checkClick && IsOpen)
            Close();
    }
}
