/*
 * Runs the conversation that follows the blood observation. It writes a step record and moves the
 * camera to the dialog view. Once the camera arrives, it plays a scripted dialog over
 * characters_dialog1 and shows the HuffEffect of whoever is speaking. When the dialog completes,
 * every effect is hidden, a result record is written and the scene moves forward.
 * DialogWithAssistant is the entry point and is called from ObserveBlood.
 */
using System;
using UnityEngine;

public class DialogAfterObserve:MonoBehaviour
{
    [SerializeField]private Transform state_cam_dialog1;
    [SerializeField]private TextAsset textAsset_dialog1;
    [SerializeField] private AudioClip[] clips_dialog1;
    [SerializeField]private GameObject[] characters_dialog1;
    [SerializeField, Space] private AudioClip clip_blackScreen;
    public void DialogWithAssistant()
    {
        U3DToWebGL.WriteExpRecord("伍连德发现疫情原因",true);
        CameraLocalizer.MainCameraAnime(state_cam_dialog1, () =>
        {
            DialogParser.Dialog(textAsset_dialog1, clips_dialog1,characters_dialog1,OnDialogWithAssistant, 
                OnDialogEnd,DialogWithAssistantComplete);
        });
    }
    
    /// <summary>
    /// Speakers are matched by GameObject name. The true argument lets GetComponentInChildren find
    /// inactive effects. A name that matches no character leaves every effect hidden.
    /// </summary>
    private void OnDialogWithAssistant(string characterName)
    {
        foreach (var go in characters_dialog1)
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

    void OnDialogEnd(string characterName)
    {
        Array.ForEach(characters_dialog1,x=>
            x.GetComponentInChildren<HuffEffect>(true).HideEffect());
        
    }
    private void DialogWithAssistantComplete()
    {
        Array.ForEach(characters_dialog1,x=>
            x.GetComponentInChildren<HuffEffect>(true).HideEffect());
        OnEnd();
    }
    private void OnEnd()
    {
        // Random.Range with ints excludes its upper bound, so the last argument is 3 or 4.
        U3DToWebGL.WriteIlab("解剖尸体，抽取并观察血液", "解剖尸体，抽取并观察血液",300, 5, UnityEngine.Random.Range(3,5));
        SceneSwitchEffect.Instance.ForwardScene();
    }
}
