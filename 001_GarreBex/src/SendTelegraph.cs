/*
 * Runs the telegraph scene. Start records the model's pose, builds two send-motion sequences and
 * blocks first-person control until a click fades the black image away. StartMentalActivity,
 * called from outside, moves the camera and tweens in a thought panel; the next click tweens it
 * out and moves to the telegraph view, where SendTelegraphUI is hooked up. Each send burst plays
 * one of the two sequences at random, and when the telegram is done question 4 is shown, after
 * which a score is recorded and the next scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class SendTelegraph : MonoBehaviour
{
    [SerializeField]
    private Image image;
    [Space]
    [SerializeField]
    [Header("心理活动视角")]
    private Transform state_cam_mentalActivity;
    [SerializeField]
    [Header("心理活动框UI")]
    private RectTransform rectTrans_mentalActivity;
    private bool clickCheck;
    [Space]
    [SerializeField]
    private Transform state_cam_telegraph;//发电报视角
    [SerializeField]
    private GameObject go_wuliande;//需要搬运动画的伍连德模型
    [SerializeField]
    private Transform[] state_sends;//伍连德发电报的动作

    #region 发电报不同物品
    private Transform[] states_send_2 = new Transform[4];
    private Transform[] states_send_3 = new Transform[6];
    #endregion

    private void Start()
    {
        //拍照
        DllWraper.TakePic();
        ChoiceLoader.Init();

        //位置状态
        go_wuliande.CopyState();
        // Even indices get state_sends[0] and odd ones state_sends[1], e.g. the 4-step array is
        // [0,1,0,1]; state_sends needs at least two entries.
        for (int i = 0; i < states_send_2.Length; i++)
            states_send_2[i] = i % 2 == 0 ? state_sends[0] : state_sends[1];
        for (int i = 0; i < states_send_3.Length; i++)
            states_send_3[i] = i % 2 == 0 ? state_sends[0] : state_sends[1];
        FirstPersonController.Instance.enabled = false;

        // UpdateBlackClick runs every frame through UpdateCenter until the first click unregisters
        // it.
        UpdateCenter.Register(this, UpdateBlackClick);
    }

    private void UpdateBlackClick()
    {
        if (Input.GetMouseButtonDown(0))
        {
            foreach (var img in image.GetComponentsInChildren<Graphic>())
            {
                // GetComponentsInChildren includes the image itself, so it and every Graphic under
                // it fade to transparent over 0.25 s.
                img.DoFade(0, 0.25f);
            }
            FirstPersonController.Instance.enabled = true;
            UpdateCenter.Unregister(this);
        }
    }

    /// <summary>
    /// 开启伍连德心理活动
    /// </summary>
    public void StartMentalActivity()
    {
        U3DToWebGL.WriteExpRecord("伍连德心理活动", true);
        CameraLocalizer.MainCameraAnime(state_cam_mentalActivity, () =>
        {
            rectTrans_mentalActivity.GetComponent<TweenBase>().StartTween(() =>
            {
                // Set only when the panel tween ends, so Update ignores clicks during the camera
                // move and the tween.
                clickCheck = true;
            });
        });
    }

    private void Update()
    {
        if (clickCheck && Input.GetMouseButtonDown(0))
        {
            clickCheck = false;
            rectTrans_mentalActivity.GetComponent<TweenBase>().StartTweenReserve();
            SendTele();
        }
    }

    /// <summary>
    /// 发电报
    /// </summary>
    private void SendTele()
    {
        U3DToWebGL.WriteExpRecord("伍连德发电报", true);
        CameraLocalizer.MainCameraAnime(state_cam_telegraph, () =>
        {
            // onSend is set before StartSend so the first burst already triggers a motion.
            var sendUI = FindObjectOfType<SendTelegraphUI>();
            sendUI.onSend = OnSend;
            sendUI.StartSend().onComplete = ShowQuestion;
        });
    }

    private void OnSend()
    {
        // Integer Range excludes 2, so ran is 0 or 1 with equal odds.
        int ran = Random.Range(0, 2);
        if (ran == 0)
            SendAction2();
        else
            SendAction3();
    }

    /// <summary>
    /// 发电报2
    /// </summary>
    private void SendAction2()
    {
        DllWraper.SyncStatesAnimeWithChildren(go_wuliande, states_send_2, 0.3f, () => { });
    }

    /// <summary>
    /// 发电报3
    /// </summary>
    private void SendAction3()
    {
        DllWraper.SyncStatesAnimeWithChildren(go_wuliande, states_send_3, 0.45f, () => { });
    }

    private void ShowQuestion()
    {
        ChoiceQuestion.Instance.ShowQuestion(4, OnEnd);
    }

    private void OnEnd()
    {
        // Random.Range(7, 10) yields 7, 8 or 9.
        U3DToWebGL.WriteIlab("发电报请求许可焚烧尸体", "发电报请求许可焚烧尸体", 600, 10,
            Random.Range(7, 10));
        SceneSwitchEffect.Instance.ForwardScene();
    }
}
