/*
 * Shows one question from ChoiceLoader's group and judges the answer. The number of right indexes
 * chooses the mode: short answer, single choice or multiple choice. ShowQuestion stores onSubmit
 * and fills the panel. OnSubmitClick builds the answer texts, reports them through onJudge and
 * shows the knowledge text. On a pass it adds the score and finishes; on a failure it locks the
 * toggles and waits for Continue. InitCom is the shared finish: it writes the record, resets the
 * panel, plays the tween in reverse and hands control back through onSubmit.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class ChoiceQuestion : BasePanel
{
    private static ChoiceQuestion instance;
    /// <summary>
    /// Prefers a panel already in the scene. Otherwise it loads the prefab under the CommonUI child
    /// of the main overlay canvas, centred at unit scale.
    /// </summary>
    public static ChoiceQuestion Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ChoiceQuestion>();
            }

            if (instance == null)
            {
                GameObject _prefab = Resources.Load<GameObject>("Prefabs/Question Panel");
                GameObject _instance = Instantiate(_prefab, GetMainCanvas.transform.Find("CommonUI"));

                _instance.SyncTransform(_prefab);
                _instance.GetRectTransform().anchoredPosition = Vector2.zero;
                _instance.transform.localScale = Vector3.one;

                instance = _instance.GetComponent<ChoiceQuestion>();
            }

            return instance;
        }
    }

    public static Canvas GetMainCanvas
    {
        get
        {
            // Only a root canvas in ScreenSpaceOverlay mode matches; the first match is returned.
            return Array.Find(FindObjectsOfType<Canvas>(), x => x.renderMode == RenderMode.ScreenSpaceOverlay && x.rootCanvas == x);
        }
    }

    private QuestionData currentData;

    private ToggleGroup toggleGroup;
    private Toggle[] toggles;
    private InputField input;

    /// <summary>
    /// 参数1：选择题标题
    /// 参数2：正确答案
    /// 参数3：用户答案
    /// 参数4：是否通过
    /// </summary>
    public Action<string, string[], string[], bool> onJudge;
    private Action onSubmit;

    private string[] rightAnswers;
    private string[] userAnswers;

    public bool continually = false;
    public static int index = 0;

    protected override void OnAwake()
    {
        Find<Button>("Submit").AddListener(OnSubmitClick);
        Find<Button>("Continue").AddListener(OnContinueClick);

        toggleGroup = GetComponentInChildren<ToggleGroup>(true);
        toggles = toggleGroup.GetComponentsInChildren<Toggle>(true);
        input = GetComponentInChildren<InputField>(true);
    }

    public void ShowQuestion(int jsonID, Action onSubmit)
    {
        ShowQuestion(jsonID, jsonID, onSubmit);
    }

    public void ShowQuestion(int jsonID, int showID, Action onSubmit)
    {
        this.onSubmit = onSubmit;
        // QuestionGroup must already be loaded and hold this jsonID. showID only changes the
        // number shown: jsonID 7 with showID 2 displays "2." before the title.
        currentData = ChoiceLoader.QuestionGroup.questionDatas.Find(x => x.id == jsonID);

        Find<Text>("Topic").text = showID + "." + currentData.title;
        Transform group = FindGo("Choose").transform;

        // Slots past the option count are hidden. For example, 3 options in 4 slots shows slots 0
        // to 2 and hides slot 3.
        for (int i = 0; i < group.childCount; i++)
        {
            Transform child = group.GetChild(i);

            if (i < currentData.options.Length)
            {
                child.ShowGracefully();
                child.GetComponentInChildren<Text>().text = currentData.options[i];
            }
            else
            {
                child.HideGracefully();
            }
        }

        // Zero right indexes gives the input field. One groups the toggles so only one can be on.
        // More detaches them so several can be on.
        switch (currentData.rightIndexs.Length)
        {
            case 0:
                Find<Text>("Title").text = "简答题";
                input.gameObject.SetActive(true);
                break;

            case 1:
                Find<Text>("Title").text = "单选题";
                input.gameObject.SetActive(false);

                toggleGroup.enabled = true;
                foreach (Toggle toggle in toggles)
                {
                    toggle.group = toggleGroup;
                }

                break;

            default:
                Find<Text>("Title").text = "多选题";
                input.gameObject.SetActive(false);

                toggleGroup.enabled = false;
                foreach (Toggle toggle in toggles)
                {
                    toggle.group = null;
                }
                break;
        }

        GetComponent<TweenBase>().StartTween(null);
    }

    private void OnSubmitClick()
    {
        // A short answer records the typed text against a fixed answer, with no judging, no
        // onJudge and no score.
        if (input.gameObject.activeSelf == true)
        {
            rightAnswers = new string[1]
            {
                "无"
            };

            userAnswers = new string[1]
            {
                input.text
            };

            InitCom();
            return;
        }

        // Only active toggles are collected, so each index matches a shown option. With none on,
        // the click does nothing.
        Toggle[] toggles = GetComponentsInChildren<Toggle>();

        if (Array.TrueForAll(toggles, x => x.isOn == false))
        {
            return;
        }

        List<int> choosedIndexs = new List<int>();

        for (int i = 0; i < toggles.Length; i++)
        {
            if (toggles[i].isOn == true)
            {
                choosedIndexs.Add(i);
            }
        }

        // Indexes are gathered in toggle order: toggles 0 and 2 on gives [0,2], which is compared
        // with rightIndexs.
        bool pass = currentData.rightIndexs.OrderEqual(choosedIndexs);

        rightAnswers = new string[currentData.rightIndexs.Length];
        for (int i = 0; i < rightAnswers.Length; i++)
        {
            rightAnswers[i] = currentData.options[currentData.rightIndexs[i]];
        }

        userAnswers = new string[choosedIndexs.Count];
        for (int i = 0; i < userAnswers.Length; i++)
        {
            userAnswers[i] = currentData.options[choosedIndexs[i]];
        }

        // onJudge and the knowledge text come before InitCom, which clears the answers and the text.
        onJudge.InvokeGracefully(currentData.title, rightAnswers, userAnswers, pass);

        // Single choice shows the knowledge text for the chosen option. Multiple choice shows
        // entry 0 on a pass and entry 1 on a failure.
        if (currentData.rightIndexs.Length == 1)
        {
            Find<Text>("RightAnswers").text = currentData.knowledge[choosedIndexs[0]];
        }
        else if (currentData.rightIndexs.Length > 1)
        {
            Find<Text>("RightAnswers").text = currentData.knowledge[pass == true ? 0 : 1];
        }

        // After a failure nothing is recorded until OnContinueClick calls InitCom, and no score is
        // added.
        if (pass == false)
        {
            Array.ForEach(toggles, x => x.enabled = false);
            Array.Find(GetComponentsInChildren<Button>(true), x => x.name == "Continue").Show();
        }
        else
        {
            U3DToWebGL.AddScore(currentData.score);

            InitCom();
        }
    }

    private void OnContinueClick()
    {
        InitCom();
    }

    /// <summary>
    /// Finishes the question: reports it, clears the answers and controls, hides the panel and
    /// returns control to the caller.
    /// </summary>
    private void InitCom()
    {
        string questionType = string.Empty;

        switch (currentData.rightIndexs.Length)
        {
            case 0:
                questionType = "简答题";
                break;

            default:
                questionType = "选择题";
                break;
        }

        // This runs before the answers are cleared below, so the record holds this question's
        // answers.
        U3DToWebGL.WriteExpData(questionType, currentData.title, rightAnswers, userAnswers);

        rightAnswers = new string[0];
        userAnswers = new string[0];

        Toggle[] toggles = GetComponentsInChildren<Toggle>();

        Array.ForEach(toggles, x => x.enabled = true);
        // In multiple-choice mode the toggles are detached from the group, so each one is also
        // switched off directly.
        GetComponentInChildren<ToggleGroup>(true).SetAllTogglesOff();
        Array.ForEach(toggles, x => x.isOn = false);

        Array.Find(GetComponentsInChildren<Button>(true), x => x.name == "Continue").Hide();
        Find<Text>("RightAnswers").text = String.Empty;

        GetComponent<TweenBase>().StartTweenReserve(null);

        // onSubmit is cleared before the call. A handler that opens the next question can then set
        // a new callback without it being wiped, and the old callback cannot run twice.
        var temp = onSubmit;
        onSubmit = null;

        temp.InvokeGracefully();
    }
}
