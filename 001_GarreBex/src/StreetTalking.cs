/*
 * Runs the closing street scene. Start moves the camera to the speech view and plays a dialog that
 * shows the current speaker's HuffEffect. When the dialog completes, the camera turns to the
 * firecrackers, a looping sound starts and Flash keeps blinking random firecracker children. After
 * four seconds choice question 6 appears, and its callback writes the result record and skips
 * forward.
 */
using System;
using System.Collections;
using GarreBex.CSharp;
using UnityEngine;

public class StreetTalking : MonoBehaviour
{
    [SerializeField]private Transform state_cam_talk;
    [SerializeField]private TextAsset textAsset_talk;
    [SerializeField] private AudioClip[] clips_talk;
    [SerializeField]private GameObject[] characters_dialog;
    [SerializeField,Header("放鞭炮视角"), Space]private Transform state_cam_firecrackers;
    [SerializeField,Header("鞭炮")]private GameObject go_firecrackers;
    [SerializeField] private AudioClip clip_firecrackers;
    private float nextShowFirecrackerTime;
    private void Start()
    {
        DllWraper.TakePic();
        ChoiceLoader.Init();
        ToTalkView();
    }

    void ToTalkView()
    {
        CameraLocalizer.MainCameraAnime(state_cam_talk, () =>
        {
            U3DToWebGL.WriteExpRecord("伍连德街上讲话", true);
            DialogParser.Dialog(textAsset_talk,clips_talk,characters_dialog,OnDialog,OnDialogEnd,DialogComplete);
        });
    }

    private void OnDialog(string characterName)
    {
        foreach (var go in characters_dialog)
        {
            if (go.name == characterName)
            {
                go.GetComponentInChildren<HuffEffect>(true).ShowEffect();
            }
            else
            {
                go.GetComponentInChildren<HuffEffect>(true).HideEffect();
            }
        }
    }
    private void OnDialogEnd(string characterName)
    {
        Array.ForEach(characters_dialog,x=>
            x.GetComponentInChildren<HuffEffect>(true).HideEffect());

    }
    private void DialogComplete()
    {
        Array.ForEach(characters_dialog,x=>
            x.GetComponentInChildren<HuffEffect>(true).HideEffect());
        SetoffFirecrackers();
    }

    void SetoffFirecrackers()
    {
        U3DToWebGL.WriteExpRecord("百姓放鞭炮庆祝",true);
        CameraLocalizer.MainCameraAnime(state_cam_firecrackers, () =>
        {
            AudioManager.PlaySound(clip_firecrackers, true);
            StartCoroutine(Flash());
            DllWraper.Timer(4.0f, ShowQuestion);
        });
    }

    IEnumerator Flash()
    {
        // The first burst waits 0.1 seconds, and each later wait is drawn between 0.05 and 0.2
        // seconds.
        nextShowFirecrackerTime = 0.1f;
        int[] indexs = new int[go_firecrackers.transform.childCount];
        for (int i = 0; i < indexs.Length; i++)
        {
            indexs[i] = i;
        }
        // The loop has no exit, so blinking continues until the coroutine is stopped or the object
        // is disabled or destroyed.
        while (true)
        {
            // Each burst requests between 1 and childCount-1 indices, because the int Range
            // excludes its maximum; with 8 children that is 1 to 7.
            int[] _indexs = indexs.GetFrontInSelect(UnityEngine.Random.Range(1, indexs.Length), true);
            for (int i = 0; i < _indexs.Length; i++)
            {
                // The index is copied into a local because the for loop's i is shared across
                // iterations, and the delayed lambda would otherwise read its final value.
                var _childIndex = _indexs[i];
                // Each chosen child appears after 0.05 to 0.15 seconds and hides 0.3 seconds
                // later, so consecutive bursts can overlap.
                DllWraper.Timer(UnityEngine.Random.Range(0.05f, 0.15f), () =>
                {
                    var _trans= go_firecrackers.transform.GetChild(_childIndex).Show();
                        DllWraper.Timer(0.3f, () => _trans.Hide());
                    
                });
            }
            yield return new WaitForSeconds(nextShowFirecrackerTime);
            nextShowFirecrackerTime = UnityEngine.Random.Range(0.05f, 0.2f);
        }
    }
    
    void ShowQuestion()
    {
        ChoiceQuestion.Instance.ShowQuestion(6, OnEnd);
    }
        
    void OnEnd()
    {
        U3DToWebGL.WriteIlab("街上讲话庆祝防疫胜利","街上讲话庆祝防疫胜利",600,10,UnityEngine.Random.Range(7,10));
        SceneSkip.ForwardScene(false);
    }
}
