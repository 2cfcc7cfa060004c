/*
 * Thin static wrappers over library timers, ray-click listeners, tweens and screenshots. The
 * multi-state methods run their states one after another through the private recursive
 * SyncStatesAnime: each step's completion callback starts the next, and the last calls onComplete.
 * The WithChildren variants pair descendants with same-named descendants of the target through
 * MatchChildren, tween or set those pairs, then sync the root itself.
 */
using System;
using System.Collections.Generic;
using GarreBex.Unity;
using UnityEngine;

/// <summary>
/// 对库中常用功能的封装：计时、点击监听、状态同步（动画/立即）、截图上传
/// </summary>
public static class DllWraper
{
    /// <summary>
    /// time 秒后执行 onComplete
    /// </summary>
    public static void Timer(float time, Action onComplete)
    {
        SmartTimer.Subscribe(time).OnComplete(onComplete).Start();
    }

    /// <summary>
    /// 主摄像机点击物体的监听
    /// </summary>
    public static void AddListener(GameObject go, Action onClick, EventTriggerFrequency frequency = EventTriggerFrequency.Once)
    {
        // Camera.main is read at the moment the listener is created.
        SingleClickBasedRay.CreateEvent(Camera.main, go).AddCallback(onClick).AddTriggerFrequency(frequency).AddListener();
    }

    /// <summary>
    /// 以动画同步到目标状态（世界位置、旋转，以及缩放）
    /// </summary>
    public static void SyncStateAnime(GameObject go, Transform state, float time, Action onComplete = null)
    {
        UTween2.DoRotate(go, state.rotation, time);
        UTween2.DoScale(go, state.localScale, time, UTween2.MoveType.Linear);
        // Only the move tween carries onComplete; all three tweens share the same duration.
        UTween2.DoMove(go, state.position, time, UTween2.MoveType.Linear, false, onComplete);
    }

    /// <summary>
    /// 依次同步到每个状态，总时长 time 平均分配
    /// </summary>
    public static void SyncStatesAnime(GameObject go, Transform[] states, float time, Action onComplete = null)
    {
        // Mathf.Max keeps an empty array from dividing by zero, and the helper then calls
        // onComplete at once. Example: time 6 with three states gives 2 seconds per state.
        SyncStatesAnime(states, 0, time / Mathf.Max(1, states.Length), (state, t, next) => SyncStateAnime(go, state, t, next), onComplete);
    }

    /// <summary>
    /// 同步自身与各子物体：子物体按层级路径对应目标状态的子物体，以本地坐标同步
    /// </summary>
    public static void SyncStateAnimeWithChildren(GameObject go, Transform state, float time, Action onComplete = null)
    {
        foreach (var pair in MatchChildren(go.transform, state))
        {
            UTween2.DoMove(pair.Key, pair.Value.localPosition, time, UTween2.MoveType.Linear, true);
            UTween2.DoRotate(pair.Key, pair.Value.localRotation, time, UTween2.MoveType.Linear, true);
            UTween2.DoScale(pair.Key, pair.Value.localScale, time, UTween2.MoveType.Linear);
        }
        // The root is synced last, and only it carries onComplete.
        SyncStateAnime(go, state, time, onComplete);
    }

    public static void SyncStatesAnimeWithChildren(GameObject go, Transform[] states, float time, Action onComplete = null)
    {
        SyncStatesAnime(states, 0, time / Mathf.Max(1, states.Length), (state, t, next) => SyncStateAnimeWithChildren(go, state, t, next), onComplete);
    }

    public static void SyncStateImmediately(GameObject go, Transform state)
    {
        go.SyncTransform(state);
    }

    public static void SyncStateImmediatelyWithChildren(GameObject go, Transform state)
    {
        foreach (var pair in MatchChildren(go.transform, state))
        {
            pair.Key.localPosition = pair.Value.localPosition;
            pair.Key.localRotation = pair.Value.localRotation;
            pair.Key.localScale = pair.Value.localScale;
        }
        go.SyncTransform(state);
    }

    /// <summary>
    /// 截取整个屏幕并上传
    /// </summary>
    public static void TakePic()
    {
        ScreenShotHelper.Shot(0, 0, Screen.width, Screen.height, (Texture2D tex) => U3DToWebGL.UploadImg(tex));
    }

    private static void SyncStatesAnime(Transform[] states, int index, float stepTime, Action<Transform, float, Action> sync, Action onComplete)
    {
        // Past the last state the chain ends by calling onComplete, which may be null.
        if (index >= states.Length)
        {
            onComplete.InvokeGracefully();
            return;
        }
        // The next step is started only from the current step's callback, so states never overlap.
        sync(states[index], stepTime, () => SyncStatesAnime(states, index + 1, stepTime, sync, onComplete));
    }

    /// <summary>
    /// go 的每个子孙物体与 state 下同一相对路径的物体配对
    /// </summary>
    private static List<KeyValuePair<Transform, Transform>> MatchChildren(Transform go, Transform state)
    {
        var pairs = new List<KeyValuePair<Transform, Transform>>();
        foreach (Transform child in go)
        {
            // Matches by name among the direct children of state only. A child with no match is
            // skipped along with its whole subtree, and pairs come out parent before descendants.
            var match = state.Find(child.name);
            if (match == null) continue;
            pairs.Add(new KeyValuePair<Transform, Transform>(child, match));
            pairs.AddRange(MatchChildren(child, match));
        }
        return pairs;
    }
}
