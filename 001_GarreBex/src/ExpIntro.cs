/*
 * Opens the experiment. It takes a picture, prepares the choice data, plays a sound and shows a
 * prompt. When the prompt starts hiding, it opens every OpenDoor and starts the inn walk.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 实验文本框。
/// </summary>
public class ExpIntro : MonoBehaviour
{
    [SerializeField] private AudioClip clip_screenText;

    private void Start()
    {
        DllWraper.TakePic();

        ChoiceLoader.Init();

        AudioManager.PlaySound(clip_screenText);
        ScreenText.Instance.ShowText("请以伍连德博士助手身份完成后续实验");
        // OpenDoors uses EntertheInn.Instance, which is only set once that component's Start has
        // run.
        ScreenText.Instance.onHideStart = OpenDoors;
    }

    private void OpenDoors()
    {
        var doors = FindObjectsOfType<OpenDoor>();
        Array.ForEach(doors, x => x.Open());

        //伍连德走进客栈
        EntertheInn.Instance.Walkin();
    }
}
