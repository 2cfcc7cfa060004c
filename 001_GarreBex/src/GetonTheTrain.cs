/*
 * Drives the boarding scene. One second after Start, the camera moves to the dialog view and the
 * two walkers in navFindings hold their conversation. On completion, the camera zooms in and the
 * walkers and the NavFindings under peopleGetOff start moving toward their targets. When every
 * walker in navFindings reports arrival, the train starts. After timeAfterTrainLeft seconds a
 * full-screen text appears, and hiding it writes the result record and moves to the next scene.
 */
using System;
using UnityEngine;

public class GetonTheTrain : MonoBehaviour
{
    [SerializeField,Header("伍连德和助手对话视角")]private Transform state_cam_dialog;
    [SerializeField,Header("伍连德和助手对话内容")]private TextAsset textAsset_dialog;
    [SerializeField]private AudioClip[] clips_dialog;
    [SerializeField,Header("下车群众"), Space]private GameObject peopleGetOff;
    [SerializeField]private Transform state_cam_zoomin;
    [SerializeField, Header("伍连德和助手"), Space] private NavFinding[] navFindings;
    [SerializeField]private float time_toZoomin = 5f;
    [SerializeField, Space]private float timeAfterTrainLeft;
    [SerializeField, Space] private AudioClip clip_fullScreen;  
    private void Start()
    {
        ChoiceLoader.Init();
        DllWraper.TakePic();
        U3DToWebGL.WriteExpRecord("伍连德和助手上火车",true);
        Invoke(nameof(DialogWithAssistant),1f);
    }

    private void DialogWithAssistant()
    {
        CameraLocalizer.MainCameraAnime(state_cam_dialog, () =>
        {
            U3DToWebGL.WriteExpRecord("在火车站，伍连德和助手对话", true);
            // The dialog speakers are the same objects that walk later, so ConvertAll passes the
            // GameObjects of navFindings.
            DialogParser.Dialog(textAsset_dialog, clips_dialog, Array.ConvertAll(navFindings, x => x.gameObject),
                OnTalkStart, OnTalkEnd, OnDialogComplete);
        });
    }

    private void OnTalkStart(string characterName)
    {
    }
    private void OnTalkEnd(string characterName)
    {
    }

    

    private void OnDialogComplete()
    {
        CameraLocalizer.MainCameraAnime(state_cam_zoomin, time_toZoomin);
        Array.ForEach(navFindings, x => x.StartNav());
        // Every walker reports on arrival; OnBoard waits until all have arrived, so the train
        // leaves only once.
        Array.ForEach(navFindings, x => x.onTarget += OnBoard);
        var peopleNav = peopleGetOff.GetComponentsInChildren<NavFinding>();
        Array.ForEach(peopleNav, x => x.StartNav());
    }

    private void OnBoard()
    {
        if (Array.TrueForAll(navFindings, x => x.IsTargeted))
        {
            // FindObjectOfType takes the first active TrainDeparture in the scene, and its
            // StartMove closes the doors before any motion.
            FindObjectOfType<TrainDeparture>().StartMove();
            DllWraper.Timer(timeAfterTrainLeft, OnEnd);
        }
    }
    
    private void OnEnd()
    {
        AudioManager.PlaySound(clip_fullScreen);
        ScreenText.Instance.ShowText("伍连德只身带一名助手前往东北防疫\n\n（点击屏幕继续）");
        // The callback is set right after ShowText, so it is already in place when the text starts
        // to hide.
        ScreenText.Instance.onHideStart = () =>
        {
            U3DToWebGL.WriteIlab("上火车前往疫区", "上火车前往疫区", 600, 10, UnityEngine.Random.Range(7, 10));
            SceneSwitchEffect.Instance.ForwardScene();
        };
        
    }
}
