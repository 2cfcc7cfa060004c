/*
 * Plays the torch sequence once the torch is clicked. The worker walks to the pile, and the
 * right-hand IK target reaches out and back while the first fire grows. The worker then walks on
 * and reaches out again. Finally the second fire and the big fire appear while the worker walks
 * off and hides. Each step starts in the previous tween's callback. onComplete is reported when
 * the big fire's tween ends.
 */
using GarreBex.Unity;
using System;
using UnityEngine;

/// <summary>
/// 扔火把
/// </summary>
public class ThrowTorch : MonoBehaviour
{
    /// <summary>
    /// 动画结束回调
    /// </summary>
    public Action onComplete;

    [SerializeField] private GameObject go_torch;

    [Space]
    [SerializeField] private GameObject go_worker;
    [SerializeField] private Transform state_worker_0;
    [SerializeField] private float time_worker_0;
    [SerializeField] private Transform state_worker_1;
    [SerializeField] private float time_worker_1;
    [SerializeField] private Transform[] states_worker_getoff;
    [SerializeField] private float time_worker_getoff;

    [Space]
    [SerializeField] private GameObject go_rightHandIk;
    [SerializeField] private Transform state_rightHandIk;
    [SerializeField] private float time_rightHandIk;
    /// <summary>
    /// Saved before the hand's first move and reused for both returns, so the hand goes back to its
    /// pose at that moment.
    /// </summary>
    private Transform srcState_rightHandIk;

    [Space]
    [SerializeField] private ParticleSystem[] particles_smallFire;
    [SerializeField] private Transform[] states_smallFire;
    [SerializeField] private Vector2 desSize_smallFire;
    /// <summary>
    /// Read from the first particle system only and used as the start size for every system in the
    /// array.
    /// </summary>
    private Vector2 srcSize_smallFire;
    [SerializeField] private float time_smallFire;

    [SerializeField] private GameObject go_bigFire;
    [SerializeField] private Transform state_bigFire;
    [SerializeField] private float time_bigFire = 3;

    /// <summary>
    /// 执行扔火把动作
    /// </summary>
    public ThrowTorch Throw()
    {
        // Nothing happens until the torch is clicked. The listener fires once (DllWraper's default),
        // so a click while the sequence runs does not start it again.
        DllWraper.AddListener(go_torch, OnClick);
        // Returning this lets a caller chain further calls on the same instance.
        return this;
    }

    private void OnClick()
    {
        //工人走向尸体
        go_worker.GetComponent<Animator>().SetBool("walk", true);
        // The walk flag is set before each move and cleared in its callback, so the walking
        // animation covers exactly the tween.
        DllWraper.SyncStateAnime(go_worker, state_worker_0, time_worker_0, () =>
        {
            //摸口袋 计时5s 播放动画
            go_worker.GetComponent<Animator>().SetBool("walk", false);
            // Must be captured before the first IK tween below, or the return tweens would not
            // restore the starting pose.
            srcState_rightHandIk = go_rightHandIk.CopyState();
            DllWraper.SyncStateAnime(go_rightHandIk, state_rightHandIk, time_rightHandIk, () =>
            {
                //回到原状态，不再控制右手姿态
                DllWraper.SyncStateAnime(go_rightHandIk, srcState_rightHandIk, time_rightHandIk, null);

                //火渐变
                srcSize_smallFire = new Vector2(particles_smallFire[0].main.startSize.constantMin, particles_smallFire[0].main.startSize.constantMax);
                // The first fire is shown and tweened to its target state, while UpdateSmallFire
                // grows its size.
                particles_smallFire[0].gameObject.Show();
                DllWraper.SyncStateAnime(particles_smallFire[0].gameObject, states_smallFire[0], time_smallFire, null);
                //计时更新火的状态
                iTween.ValueTo(gameObject, 0, 1, time_smallFire, iTween.EaseType.linear, "UpdateSmallFire", string.Empty);

                //工人走向下一个位置，再举起右手
                go_worker.GetComponent<Animator>().SetBool("walk", true);
                // Starts right after the fire tweens are launched, so the walk runs alongside the
                // growing fire.
                DllWraper.SyncStateAnime(go_worker, state_worker_1, time_worker_1, () =>
                {
                    go_worker.GetComponent<Animator>().SetBool("walk", false);
                    DllWraper.SyncStateAnime(go_rightHandIk, state_rightHandIk, time_rightHandIk, () =>
                    {
                        //大火渐变，计时3s
                        particles_smallFire[1].gameObject.Show();
                        // The second ValueTo runs the ratio from 0 again, and UpdateSmallFire sets
                        // every particle system. The first fire's size is therefore also reset to
                        // the start size and grows again.
                        DllWraper.SyncStateAnime(particles_smallFire[1].gameObject, states_smallFire[1], time_smallFire, null);
                        //计时更新火的状态
                        iTween.ValueTo(gameObject, 0, 1, time_smallFire, iTween.EaseType.linear, "UpdateSmallFire", string.Empty);

                        //回到原状态，不再控制右手姿态
                        go_bigFire.Show();
                        // OnEnd is bound to the big fire's tween, so the caller is told when it
                        // ends, whatever the state of the worker's walk-off.
                        DllWraper.SyncStateAnime(go_bigFire, state_bigFire, time_bigFire, OnEnd);
                        DllWraper.SyncStateAnime(go_rightHandIk, srcState_rightHandIk, time_rightHandIk, null);

                        //工人走开，计时
                        go_worker.GetComponent<Animator>().SetBool("walk", true);
                        // The worker leaves along the getoff states and is hidden at the end; this
                        // has no effect on onComplete.
                        DllWraper.SyncStatesAnime(go_worker, states_worker_getoff, time_worker_getoff, () =>
                        {
                            go_worker.GetComponent<Animator>().SetBool("walk", false);

                            go_worker.Hide();
                        });
                    });
                });
            });
        });
    }

    /// <summary>
    /// 在指定时间修改火的状态
    /// </summary>
    /// <param name="obj"></param>
    private void UpdateSmallFire(object obj)
    {
        // The ratio from iTween runs from 0 to 1 and mixes the start and target sizes linearly.
        // With start (0.2, 0.5), target (1, 2) and ratio 0.5, the size becomes (0.6, 1.25).
        float ratio = (float)obj;
        // Applies to every particle system in the array, whichever fire is currently growing.
        for (int i = 0; i < particles_smallFire.Length; i++)
        {
            var particle = particles_smallFire[i];
            var main = particle.main;
            main.startSize = new ParticleSystem.MinMaxCurve
                (
                Mathf.Lerp(srcSize_smallFire.x, desSize_smallFire.x, ratio),
                Mathf.Lerp(srcSize_smallFire.y, desSize_smallFire.y, ratio)
                );
        }
    }

    private void OnEnd()
    {
        // onComplete is cleared before the saved copy is invoked, so the same callback is not run
        // twice. A callback that sets a new onComplete keeps it.
        var temp = onComplete;
        onComplete = null;
        temp.InvokeGracefully();
    }
}
