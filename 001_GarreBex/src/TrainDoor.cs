/*
 * Moves a door between the pose it had at Start, kept as the closed state, and a serialized open
 * pose, each move taking 0.75 s. onComplete fires after the move ends and is then cleared.
 */
using System;
using UnityEngine;

public class TrainDoor : MonoBehaviour
{
    [SerializeField]
    private Transform state_open;//开门状态

    private Transform state_close;//关门状态

    [SerializeField]
    private bool defaultOpen;

    public Action onComplete;

    private void Start()
    {
        // Captured before any defaultOpen jump so Close returns to the pose the door had in the
        // scene.
        state_close = transform.CopyState();
        if (defaultOpen)
            DllWraper.SyncStateImmediately(gameObject, state_open);
    }

    public TrainDoor Open()
    {
        DllWraper.SyncStateAnime(gameObject, state_open, 0.75f, OnEnd);
        return this;
    }

    public TrainDoor Close()
    {
        DllWraper.SyncStateAnime(gameObject, state_close, 0.75f, OnEnd);
        return this;
    }

    private void OnEnd()
    {
        var t = onComplete;
        onComplete = null;
        t.InvokeGracefully();
    }
}
