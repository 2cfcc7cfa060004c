using GarreBex.Unity;
using System;
using UnityEngine;

/// <summary>
/// 往尸体堆上倒煤油的动画
/// </summary>
public class PourKerosene : MonoBehaviour
{
    /// <summary>
    /// 动画结束回调
    /// </summary>
    public Action onComplete;

    [SerializeField] private GameObject go_worker_left;
    [SerializeField] private Transform[] states_worker_left;
    [SerializeField] private float time_left;

    [Space]
    [SerializeField] private GameObject go_worker_right;
    [SerializeField] private Transform[] states_worker_right;
    [SerializeField] private float time_right;

    /// <summary>
    /// 尸体堆上浇煤油
    /// </summary>
    /// <returns></returns>
    public PourKerosene Pour()
    {
        U3DToWebGL.WriteExpRecord("工人往尸体堆上倒煤油", true);

        // Both workers animate at the same time, and each hides itself when it finishes; whichever
        // finishes last calls the callback.
        DllWraper.SyncStatesAnime(go_worker_left, states_worker_left, time_left, () =>
        {
            go_worker_left.Hide();
            OnEnd();
        });
        DllWraper.SyncStatesAnime(go_worker_right, states_worker_right, time_right, () =>
        {
            go_worker_right.Hide();

            //所有工人动画播放完才可以调用回调
            OnEnd();
        });
        return this;
    }

    /// <summary>
    /// 结束动画调用回调
    /// </summary>
    private void OnEnd()
    {
        //确保所有动画都已播放完毕
        if (go_worker_left.activeSelf || go_worker_right.activeSelf)
        {
            return;
        }

        // The callback is cleared before it is invoked, so a repeat call cannot fire it twice.
        var temp = onComplete;
        onComplete = null;
        temp.InvokeGracefully();
    }
}
