/*
 * Drives the inn scene in two parts. First, Walkin moves the animated outdoor figure indoors,
 * turns it and runs the assistant dialog. It then walks the figure further in and asks the player
 * to close the door. When that prompt starts hiding, first-person mode is forced, every OpenDoor
 * reports its closing back here, and the outdoor figure is replaced by the indoor one once it
 * leaves view. Second, DialogWithEpidemicPrevention moves the camera, runs the staff dialog and
 * asks choice question 2; the answer leads to a record and a fade to the next scene.
 */
using GarreBex.Unity;
using System;
using UnityEngine;

/// <summary>
/// 进入客栈
/// </summary>
public class EntertheInn : MonoBehaviour
{
    [SerializeField] private GameObject go_wuliande_outdoor_noAnim;

    /// <summary>
    /// The animated copy that the Animator walk flag and the move and rotate tweens act on.
    /// </summary>
    [SerializeField] private GameObject go_wuliande_outdoor_anim;
    [SerializeField] private Transform state_wuliande_indoor;
    [SerializeField] private Transform state_wuliande_turnAround;
    /// <summary>
    /// Used both for the walk into the inn and for the later walk further inside.
    /// </summary>
    [SerializeField] private float time_walkin;

    /// <summary>
    /// Shared by the turn-around and by the rotation toward the inner position.
    /// </summary>
    [SerializeField] private float time_turnAround;

    [SerializeField] private Transform view_indoor;

    [Space, Header("伍连德和助手对话内容")]
    [SerializeField] private TextAsset textAsset_dialog0;
    [SerializeField, Header("伍连德和助手对话音频")] private AudioClip[] clips_dialog0;

    [Space, Header("伍连德继续往里走")]
    [SerializeField] private Transform state_wuliande_goInside;

    [Space, Header("伍连德、防疫组织人员的三维模型")]
    [SerializeField] private GameObject[] characters_dialog0;

    [Space, Header("和防疫人员对话的伍连德")]
    [SerializeField] private GameObject go_wuliande;

    [Space, SerializeField] private AudioClip clip_closeDoor;

    [Space, Header("关门前阻挡视角到往里走")]
    [SerializeField] private BoxCollider block;

    [Space, Header("伍连德和防疫组织人员对话视角")]
    [SerializeField] private Transform state_cam_dialog1;

    [Header("伍连德和防疫组织人员对话内容")]
    [SerializeField] private TextAsset textAsset_dialog1;
    [SerializeField] private AudioClip[] clips_dialog1;

    [Header("伍连德、防疫组织人员的三维模型")]
    [SerializeField] private GameObject[] characters_dialog1;

    private void Start()
    {
        // Instance is null until this Start has run, so callers such as ExpIntro can only reach
        // Walkin after that.
        Instance = this;
    }

    public static EntertheInn Instance
    {
        get; private set;
    }

    #region 伍连德和助手对话

    /// <summary>
    /// 一开始伍连德走进客栈
    /// </summary>
    public void Walkin()
    {
        go_wuliande_outdoor_anim.Show();

        Animator animator = go_wuliande_outdoor_anim.GetComponent<Animator>();
        // The walk flag is set before the move so the walking animation plays during the position
        // tween; TurnAround clears it when the move ends.
        animator.SetBool("walk", true);

        go_wuliande_outdoor_anim.DoMove(state_wuliande_indoor.position, time_walkin, UTween2.MoveType.Linear, false, TurnAround);
        // The camera move lasts two seconds longer than the walk; for example, a 3 s walk gives a
        // 5 s camera move, so the camera is still moving when the turn begins.
        CameraLocalizer.MainCameraAnime(view_indoor, time_walkin + 2);
    }

    private void TurnAround()
    {
        Animator animator = go_wuliande_outdoor_anim.GetComponent<Animator>();
        animator.SetBool("walk", false);

        // When the rotation ends, the assistant dialog begins.
        go_wuliande_outdoor_anim.DoRotate(state_wuliande_turnAround.eulerAngles, time_turnAround, UTween2.MoveType.Linear, false, false, DialogWithAssistant);
    }

    private void DialogWithAssistant()
    {
        U3DToWebGL.WriteExpRecord("伍连德和助手对话，赶紧关门", true);
        DialogParser.Dialog
        (
            textAsset_dialog0,
            clips_dialog0,
            characters_dialog0,
            OnDialogWithAssistant,
            OnDialogEnd,
            DialogWithAssistantComplete
        );
    }

    /// <summary>
    /// Lights the ring over the character whose GameObject name equals the speaker name and hides
    /// all the others; if no name matches, every ring is hidden.
    /// </summary>
    private void OnDialogWithAssistant(string characterName)
    {
        //头顶圆圈
        foreach (var character in characters_dialog0)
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

    private void OnDialogEnd(string characterName)
    {
        //隐藏全部圆圈
        Array.ForEach(characters_dialog0, x => x.GetComponentInChildren<HuffEffect>(true).HideEffect());
    }

    private void DialogWithAssistantComplete()
    {
        //头顶圆圈
        Array.ForEach(characters_dialog0, x => x.GetComponentInChildren<HuffEffect>(true).HideEffect());

        //伍连德关门前往里走几步
        Animator animator = go_wuliande_outdoor_anim.GetComponent<Animator>();
        animator.SetBool("walk", true);

        // The figure first rotates toward the inner point and only then moves there over
        // time_walkin; the walk flag set above stays on, since nothing here clears it.
        go_wuliande_outdoor_anim.DoRotate(state_wuliande_goInside.eulerAngles, time_turnAround, UTween2.MoveType.Linear, true, false, () =>
        {
            go_wuliande_outdoor_anim.DoMove(state_wuliande_goInside.position, time_walkin, UTween2.MoveType.Linear);
        });

        //播关门音效
        AudioManager.PlaySound(clip_closeDoor);

        //提示玩家转身关闭屋门
        ScreenText.Instance.ShowText("请转身关闭屋门");
        // CloseDoor runs when the prompt starts hiding, not when it appears.
        ScreenText.Instance.onHideStart = CloseDoor;
    }

    /// <summary>
    /// 开门关门代码中已经有音效了，无需在这里播放
    /// </summary>
    private void CloseDoor()
    {
        //强制第一人称视角
        CameraModeMgr.Instance.SwitchFps();

        //打开 可开关的 门
        OpenDoor[] doors = FindObjectsOfType<OpenDoor>();
        // Every OpenDoor in the scene gets this callback, so each closing triggers a fresh check
        // of all doors.
        foreach (var door in doors)
        {
            //设置关闭回调方法
            door.onClose = CheckAllDoorsClosed;
            //设置关门时监测是否点击了门
            door.checkClick = true;
        }

        //屏幕外隐藏门外走进店里的伍连德
        var outdoor = go_wuliande_outdoor_anim.GetComponent<ObjectInView>();
        // onHide is set before isCheck is turned on, so the callback is in place before checking
        // starts.
        outdoor.onHide = () =>
        {
            //店里站着伍连德
            go_wuliande.Show();
        };
        outdoor.isCheck = true;
    }

    /// <summary>
    /// 检查全部门是否关闭，当所有门关闭时，关闭自动寻路碰撞盒
    /// </summary>
    private void CheckAllDoorsClosed()
    {
        // Doors are looked up on each call rather than cached, so the check covers whatever
        // OpenDoor objects exist at that moment.
        var doors = FindObjectsOfType<OpenDoor>();
        if (Array.TrueForAll(doors, x => !x.IsOpen))
        {
            block.enabled = false;
        }
    }

    #endregion

    #region 伍连德和防疫组织人员对话

    /// <summary>
    /// 伍连德和伍连德和防疫组织人员对话。
    /// 在进行对话前切换到固定摄像头。
    /// </summary>
    public void DialogWithEpidemicPrevention()
    {
        U3DToWebGL.WriteExpRecord("在客栈，伍连德和防疫组织人员对话", true);

        // The dialog starts only after the camera has reached the fixed dialog view.
        CameraLocalizer.MainCameraAnime(state_cam_dialog1, () =>
        {
            DialogParser.Dialog
            (
                textAsset_dialog1,
                clips_dialog1,
                characters_dialog1,
                OnTalkStart,
                OnTalkEnd,
                DialogWithEpidemicPreventionComplete
            );
        });
    }

    /// <summary>
    /// Same ring rule as OnDialogWithAssistant, applied to characters_dialog1.
    /// </summary>
    private void OnTalkStart(string characterName)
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

    private void OnTalkEnd(string characterName)
    {
        //隐藏全部圆圈
        Array.ForEach(characters_dialog1, x => x.GetComponentInChildren<HuffEffect>(true).HideEffect());
    }

    private void DialogWithEpidemicPreventionComplete()
    {
        //头顶圆圈
        Array.ForEach(characters_dialog1, x => x.GetComponentInChildren<HuffEffect>(true).HideEffect());

        // OnEnd is handed to question 2 as its callback, so the scene ends only through the
        // question.
        ChoiceQuestion.Instance.ShowQuestion(2, OnEnd);
    }
    #endregion

    private void OnEnd()
    {
        // The int Random.Range call gives 7, 8 or 9.
        U3DToWebGL.WriteIlab("进入客栈观察尸体", "进入客栈观察尸体", 600, 10, UnityEngine.Random.Range(7, 10));

        //使用渐变切换到下个场景
        SceneSwitchEffect.Instance.ForwardScene();
    }
}
