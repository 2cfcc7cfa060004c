/*
 * Runs the dissection as a chain of click steps, each armed only when the previous one finishes.
 * Takeout shows the figure and moves the camera to the blade. Clicking the blade starts the
 * corpse's blend-shape animation and the cutting pose, and then clicks on the ribs and the lung
 * lift each through its states. When the lung finishes, a dialog shows the current speaker's
 * effect; on completion every effect is hidden, a result record is written and the scene advances.
 */
using System;
using GarreBex.Unity;
using UnityEngine;

public class TakeoutRibs : MonoBehaviour
{
    [SerializeField,Header("刀片视角")]private Transform state_cam_blade;
    [SerializeField,Header("刀片")]private GameObject go_blade;
    [SerializeField, Space] private GameObject go_wuliande;
    [SerializeField,Header("伍连德划开胸腔动作")]private Transform state_wuliande_cutAnocelia;
    [SerializeField,Header("女尸体")]private GameObject go_femaleCorpse;
    [SerializeField, Space] private GameObject go_ribs;
    [SerializeField]private Transform[] states_ribs_up;
    [SerializeField]private float time_ribs_up;
    [SerializeField, Space] private GameObject go_lung;
    [SerializeField]private Transform[] states_lung_up;
    [SerializeField]private float time_lung_up;
    [SerializeField, Space] private Transform state_cam_dialog1;
    [SerializeField]private TextAsset textAsset_dialog1;
    [SerializeField] private AudioClip[] clips_dialog1;
    [SerializeField]private GameObject[] characters_dialog1;
    [SerializeField, Space] private AudioClip clip_blackScreen;
    private void Start()
    {
        DllWraper.TakePic();
    }

    public void Takeout()
    {
        go_wuliande.Show();
        // ClickBlade is passed as the arrival callback, so the blade listener is added only once
        // the camera has arrived.
        CameraLocalizer.MainCameraAnime(state_cam_blade,ClickBlade);
    }

    void ClickBlade()
    {
        U3DToWebGL.WriteExpRecord("使用手术刀划开女尸胸腔",true);
        DllWraper.AddListener(go_blade, () =>
        {
            go_femaleCorpse.GetComponentInChildren<BlendShape>().StartAnim();
            DllWraper.SyncStateAnimeWithChildren(go_wuliande,state_wuliande_cutAnocelia,1.5f,ClickRibs);
        },EventTriggerFrequency.OnePoint);
    }

    void ClickRibs()
    {
        U3DToWebGL.WriteExpRecord("取出女尸肋骨",true);
        DllWraper.AddListener(go_ribs, () =>
        {
            // The ribs move through states_ribs_up using time_ribs_up, and the lung click is armed
            // only after that.
            DllWraper.SyncStatesAnime(go_ribs,states_ribs_up,time_ribs_up,ClickLung);
        },EventTriggerFrequency.OnePoint);
    }

    void ClickLung()
    {
        U3DToWebGL.WriteExpRecord("取出女尸肺部",true);
        DllWraper.AddListener(go_lung, () =>
        {
            DllWraper.SyncStatesAnime(go_lung,states_lung_up,time_lung_up,DialogWithAssistant);
        },EventTriggerFrequency.OnePoint);
    }

    public void DialogWithAssistant()
    {
        U3DToWebGL.WriteExpRecord("伍连德和助手对话，说明女店主死亡原因",true);
        CameraLocalizer.MainCameraAnime(state_cam_dialog1, () =>
        {
            DialogParser.Dialog(textAsset_dialog1, clips_dialog1,characters_dialog1,OnDialogWithAssistant, 
                OnDialogEnd,DialogWithAssistantComplete);
        });
    }
    /// <summary>
    /// A speaker is matched by GameObject name, and every other character's effect is hidden,
    /// including inactive ones found through the true argument.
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
        // The effects are hidden again on completion, whether or not the last end callback already
        // hid them.
        Array.ForEach(characters_dialog1,x=>
            x.GetComponentInChildren<HuffEffect>(true).HideEffect());
        OnEnd();
    }
    private void OnEnd()
    {
        // The int Random.Range excludes 5, so the last argument is 3 or 4.
        U3DToWebGL.WriteIlab("解剖尸体，取出肋骨", "解剖尸体，取出肋骨",300, 5, UnityEngine.Random.Range(3,5));
        SceneSwitchEffect.Instance.ForwardScene();
    }
}
