/*
 * Drives the train-arrival scene. On Start the train moves in and one NavFinding begins walking.
 * When the doors finish opening, a WASD hint tweens in, and the first mouse click switches to
 * first-person, starts the other walkers and releases boarding walkers in distance-ordered
 * batches. DialogWithAssistant, called from outside, moves the camera and has DialogParser play
 * the second dialog's text and clips, highlighting the current speaker's HuffEffect. A choice
 * question follows, and answering it records a score and moves to the next scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetoffTheTrain : MonoBehaviour
{
    #region 防疫组织人员
    [Header("上车群众")]
    [SerializeField]
    private NavFinding[] navFindings_getonTrain;
    [SerializeField]
    private NavFinding[] navFindings_wuliande;
    [SerializeField]
    private NavFinding navFinding_epidemicPrevention;
    #endregion

    [SerializeField]
    private TweenBase tweenBase_wasd;
    /// <summary>
    /// Set only after the hint tween finishes, so Update ignores clicks made before the train
    /// arrives or during the tween.
    /// </summary>
    private bool isShowWasd;

    [Space]
    [SerializeField]
    private Transform state_cam_lookEpidemicPrevention;

    #region 对话视角
    [Space]
    [SerializeField]
    [Header("伍连德和助手对话视角")]
    private Transform state_cam_dialog1;
    [SerializeField]
    [Header("伍连德和防疫组织人员对话视角")]
    private Transform state_cam_dialog2;
    #endregion
    #region 对话文本和音频
    [Space]
    [SerializeField]
    [Header("伍连德和助手对话内容")]
    private TextAsset textAsset_dialog1;
    [SerializeField]
    private AudioClip[] clips_dialog1;
    [SerializeField]
    [Header("伍连德和防疫组织人员对话内容")]
    private TextAsset textAsset_dialog2;
    [SerializeField]
    private AudioClip[] clips_dialog2;
    #endregion

    [Space]
    [SerializeField]
    [Header("对话的人物模型")]
    private GameObject[] characters_dialog;

    private AudioClip clip_noise;
    private AudioSource source_noise;

    private float srcDis_wuliande;

    private void Start()
    {
        ChoiceLoader.Init();
        //拍照
        DllWraper.TakePic();
        U3DToWebGL.WriteExpRecord("火车到站", true);
        // StartMove returns the instance so onArrival can be assigned on the same line;
        // TrainArrival calls it once, after the first door finishes opening.
        TrainArrival.Instance.StartMove().onArrival = FreeCam;
        navFinding_epidemicPrevention.StartNav();
    }

    private void FreeCam()
    {
        tweenBase_wasd.StartTween(() =>
        {
            isShowWasd = true;
        });
    }

    private void Update()
    {
        if (isShowWasd && Input.GetMouseButtonDown(0))
        {
            // Cleared first so this block runs once per shown hint.
            isShowWasd = false;
            tweenBase_wasd.StartTweenReserve();
            CameraModeMgr.Instance.SwitchFps();
            StartCoroutine(StartNav());
            Array.ForEach(navFindings_wuliande, x => x.StartNav());
            // navFindings_wuliande needs at least one entry or this indexing throws.
            srcDis_wuliande = Vector3.Distance(FirstPersonController.Instance.transform.position, navFindings_wuliande[0].transform.position);
        }
    }

    /// <summary>
    /// Releases boarding walkers by distance: a threshold _dis grows each step, and every walker
    /// whose remaining distance is below it is started, so nearer walkers go first. The wait scales
    /// with the batch, e.g. 3 walkers wait 0.6 s, with 0.2 s when none match.
    /// </summary>
    private IEnumerator StartNav()
    {
        float _dis = 0;
        float _speed = 26;

        // The largest remaining distance sets when the loop stops; with an empty array it stays
        // float.MinValue, adding 26 leaves it there, and the loop body never runs.
        var _maxDis = float.MinValue;
        foreach (var o in navFindings_getonTrain)
        {
            if (_maxDis < o.RemainingDis)
            {
                _maxDis = o.RemainingDis;
            }
        }

        while (_dis < _maxDis + _speed)
        {
            var _navs = Array.FindAll(navFindings_getonTrain, x => x != null && x.RemainingDis < _dis);
            Array.ForEach(_navs, x => x.StartNav());
            yield return new WaitForSeconds(_navs.Length * 0.2f > 0 ? _navs.Length * 0.2f : 0.2f);
            // Time.deltaTime is the last frame's time, not the wait above, so at 60 fps the
            // threshold grows by about 26 × 0.0167 ≈ 0.43 per step.
            _dis += _speed * Time.deltaTime;
        }
    }

    #region 伍连德和助手对话
    /// <summary>
    /// 播放和助手对话剧情
    /// </summary>
    public void DialogWithAssistant()
    {
        // Forwards to the epidemic-prevention dialog, which hides the assistant and plays
        // textAsset_dialog2.
        DialogWithEpidemicPrevention();
    }

    /// <summary>
    /// 两人对话结束
    /// </summary>
    /// <param name="characterName"></param>
    private void OnDialogEnd(string characterName)
    {
        // Passed to DialogParser as the per-line end callback; it ignores characterName and clears
        // every character's HuffEffect.
        Array.ForEach(characters_dialog, x => x.GetComponentInChildren<HuffEffect>(true).HideEffect());
    }
    #endregion

    #region 伍连德和防疫组织人员对话
    /// <summary>
    /// 播放和防疫组织人员对话剧情
    /// </summary>
    private void DialogWithEpidemicPrevention()
    {
        //隐藏助手
        DllWraper.Timer(1f, () => Array.Find(characters_dialog, x => x.name.Contains("助手")).HideGracefully());
        // The camera move runs alongside the one-second timer that hides the first character whose
        // name contains 助手.
        CameraLocalizer.MainCameraAnime(state_cam_dialog2, () =>
        {
            U3DToWebGL.WriteExpRecord("在火车站，伍连德和接站人员对话", true);
            // Callbacks in order: per-speaker start highlights that character, per-line end clears
            // all highlights, and completion leads to the question.
            DialogParser.Dialog(textAsset_dialog2, clips_dialog2, characters_dialog,
                OnDialogWithEpidemicPrevention, OnDialogEnd, DialogWithEpidemicPreventionComplete);
        });
    }

    private void OnDialogWithEpidemicPrevention(string characterName)
    {
        // Matches by exact GameObject name, so characterName must equal a character's name or
        // every effect is hidden.
        foreach (var o in characters_dialog)
        {
            if (o.name == characterName)
                o.GetComponentInChildren<HuffEffect>(true).ShowEffect();
            else
                o.GetComponentInChildren<HuffEffect>(true).HideEffect();
        }
    }

    /// <summary>
    /// 两人对话结束
    /// </summary>
    private void DialogWithEpidemicPreventionComplete()
    {
        Array.ForEach(characters_dialog, x => x.GetComponentInChildren<HuffEffect>(true).HideEffect());
        // Question 1; its callback records a random score of 7, 8 or 9 (integer Range excludes 10)
        // and then advances the scene.
        ChoiceQuestion.Instance.ShowQuestion(1, () =>
        {
            U3DToWebGL.WriteIlab("到达疫区", "到达疫区", 600, 10, UnityEngine.Random.Range(7, 10));
            SceneSwitchEffect.Instance.ForwardScene();
        });
    }
    #endregion
}
