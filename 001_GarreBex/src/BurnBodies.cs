/*
 * Runs the body-burning scene as a chain of callbacks. Half a second after Start the mask step
 * begins. When masks are on, the camera moves to the global view and the kerosene pour starts.
 * When the pour ends, the camera moves to the torch worker and the throw starts. The throw's
 * completion shows choice question 5. Answering it plays a sound and shows a closing text; when
 * that text starts hiding, a record is written and the next scene is entered.
 */
using GarreBex.Unity;
using System;
using UnityEngine;

/// <summary>
/// 全场景后续演示：焚烧尸体
/// </summary>
public class BurnBodies : MonoBehaviour
{
    [SerializeField] private Transform state_cam_fireWorker;
    [SerializeField] private Transform state_cam_global;

    [SerializeField] private AudioClip clip;
    [SerializeField] private AudioClip clip_screenText;
    [SerializeField] private AudioSource audioSource;

    private void Start()
    {
        DllWraper.TakePic();

        ChoiceLoader.Init();

        // Invoke finds WearMask by its string name, so renaming the method stops the chain without
        // a compile error.
        Invoke("WearMask", 0.5f);
    }

    private void WearMask()
    {
        AudioManager.PlaySound(clip);

        var wear = FindObjectOfType<WearMasks>();
        // The callback is set before StartWear so that the mask component can hand control to
        // PourOil when wearing finishes.
        wear.onComplete = PourOil;
        wear.StartWear();
    }

    /// <summary>
    /// 往尸体堆上倒煤油的动画
    /// </summary>
    private void PourOil()
    {
        CameraLocalizer.MainCameraAnime(state_cam_global, () =>
        {
            var pour = GetComponentInChildren<PourKerosene>();
            pour.onComplete = Answer1;
            pour.Pour();
        });
    }

    private void Answer1()
    {
        audioSource.Stop();
        CameraLocalizer.MainCameraAnime(state_cam_fireWorker, ThrowTorch);
    }

    /// <summary>
    /// 扔火把
    /// </summary>
    private void ThrowTorch()
    {
        var torch = GetComponentInChildren<ThrowTorch>();
        torch.onComplete = Question2;
        torch.Throw();
    }

    /// <summary>
    /// 最后做个选择题，解除隔离
    /// </summary>
    private void Question2()
    {
        ChoiceQuestion.Instance.ShowQuestion(5, Answer2);
    }

    private void Answer2()
    {
        //解除隔离
        AudioManager.PlaySound(clip_screenText);
        ScreenText.Instance.ShowText("1911年3月1日午夜，鼠疫死亡人数为零的报告传来，防疫总部一片沸腾，几天之后，连续死亡人数为零，解除隔离。");
        ScreenText.Instance.onHideStart = () =>
        {
            // Random.Range with int arguments excludes the upper bound, so the value passed is 7,
            // 8 or 9.
            U3DToWebGL.WriteIlab("防疫处理：焚烧尸体", "防疫处理：焚烧尸体", 600, 10, UnityEngine.Random.Range(7, 10));

            //加载鼠疫实验场景
            SceneSwitchEffect.Instance.ForwardScene();
        };
    }
}
