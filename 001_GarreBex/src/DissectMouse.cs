/*
 * Plays the dialog that follows the mouse dissection. The public DialogWithAssistant moves the
 * main camera to a fixed view and then runs a dialog. On each speaker change the ring above the
 * speaking model lights and the rest are hidden. When the dialog completes, a record is written
 * and the next scene is entered with a fade. Start only prepares the choice data and calls
 * TakePic; nothing plays until DialogWithAssistant is called.
 */
using GarreBex.Unity;
using System;
using UnityEngine;

/// <summary>
/// 解剖老鼠
/// </summary>
public class DissectMouse : MonoBehaviour
{
    [Header("伍连德和助手对话视角")]
    [SerializeField] private Transform state_cam_dialog1;

    [Space, Header("伍连德和助手对话内容")]
    [SerializeField] private TextAsset textAsset_dialog1;
    [SerializeField] private AudioClip[] clips_dialog1;

    [Header("伍连德对话内容")]
    [SerializeField] private TextAsset textAsset_dialog2;
    [SerializeField] private AudioClip[] clips_dialog2;

    [Space, Header("伍连德、助手的三维模型")]
    [SerializeField] private GameObject[] characters_dialog1;

    private void Start()
    {
        ChoiceLoader.Init();

        DllWraper.TakePic();
    }

    /// <summary>
    /// 老鼠被解剖后开始对话
    /// </summary>
    public void DialogWithAssistant()
    {
        //切到固定视角先
        CameraLocalizer.MainCameraAnime(state_cam_dialog1, () =>
        {
            Dialog();
        });
    }

    /// <summary>
    /// Matches the speaker by GameObject name, so each model's name must equal the speaker name the
    /// dialog passes; a name with no match hides every ring. The true argument lets an inactive
    /// HuffEffect child be found.
    /// </summary>
    private void OnDialogWithAssistant(string characterName)
    {
        //头顶圆圈
        foreach (var character in characters_dialog1)
        {
            if (character.name == characterName)
            {
                character.GetComponentInChildren<HuffEffect>(true).ShowEffect();
            }
            else
            {
                character.GetComponentInChildren<HuffEffect>(true).HideEffect();
            }
        }
    }

    /// <summary>
    /// The speaker name is ignored; every ring in the set is hidden.
    /// </summary>
    private void OnDialogEnd(string characterName)
    {
        //隐藏全部圆圈
        Array.ForEach(characters_dialog1, x => x.GetComponentInChildren<HuffEffect>(true).HideEffect());
    }

    #region 对话

    private void Dialog()
    {
        U3DToWebGL.WriteExpRecord("解剖老鼠时，伍连德和助手对话2", true);

        // The text and clips come from the dialog2 fields, while the models come from
        // characters_dialog1.
        DialogParser.Dialog
        (
            textAsset_dialog2,
            clips_dialog2,
            characters_dialog1,
            OnDialogWithAssistant,
            OnDialogEnd,
            DialogComplete
        );
    }

    private void DialogComplete()
    {
        // The int Random.Range call gives 7, 8 or 9.
        U3DToWebGL.WriteIlab("解剖老鼠确定病原体", "解剖老鼠确定病原体", 600, 10, UnityEngine.Random.Range(7, 10));

        //使用渐变切换到下个场景
        SceneSwitchEffect.Instance.ForwardScene();
    }

    #endregion
}
