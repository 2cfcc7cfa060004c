/*
 * Plays the ending in two stages. After a delay a button appears; clicking it shows a year label,
 * flips a set number of pages while the label counts from the range's start year to its end year,
 * and hides the label after the last flip. The first stage covers updateTextRange1 with flipCount1
 * flips; after another delay a second button runs updateTextRange2 with flipCount2 flips. After
 * the second stage a score is recorded, the experiment is ended and a restart button leads to the
 * home scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using GarreBex.Unity;

public class StoryEnd : MonoBehaviour
{
    [SerializeField]
    private Button btn_to2003;
    [SerializeField]
    private Button btn_to2020;
    [Space]
    [SerializeField]
    private Text text_year2003;
    [SerializeField]
    private Text text_year2020;
    [SerializeField]
    private float time_showNextBtn = 3f;
    /// <summary>
    /// 1911年到2003年的起始时间和终止时间
    /// </summary>
    [SerializeField]
    private Vector2Int updateTextRange1 = new Vector2Int(1911, 2003);
    private Vector2Int currentUpdateTextRange;
    /// <summary>
    /// 翻页再更新文本
    /// </summary>
    private bool updateText;
    /// <summary>
    /// 文本值
    /// </summary>
    private float year;
    /// <summary>
    /// 当前文本控件
    /// </summary>
    private Text currentYear;

    [SerializeField]
    private AutoFlip autoFlip;
    [SerializeField]
    private int flipCount1 = 8;
    [SerializeField]
    private int flipCount2 = 13;
    [SerializeField]
    private float flipTime = 0.03f;
    private int currentFlipCount;
    [SerializeField]
    private AudioClip clip_flip;
    /// <summary>
    /// Expected length of the count, flips × flipTime; e.g. 8 × 0.03 = 0.24 s, which Update uses to
    /// normalise the lerp.
    /// </summary>
    private float totalFlipTime;
    private float startFlipTime;

    [Space]
    [SerializeField]
    private Button btn_restart;
    [SerializeField]
    private float time_restartShow = 3f;

    /// <summary>
    /// 2003年到2020年的起始时间和终止时间
    /// </summary>
    [SerializeField]
    private Vector2Int updateTextRange2 = new Vector2Int(2003, 2020);

    private Action onFlipEnd;

    private void Start()
    {
        BlackMask.ShowMaskImmediately();
        BlackMask.HideMask();
        DllWraper.Timer(time_showNextBtn, ShowBtn1);

        autoFlip.PageFlipTime = flipTime;
    }

    private void ShowBtn1()
    {
        currentUpdateTextRange = updateTextRange1;
        currentFlipCount = flipCount1;
        totalFlipTime = flipCount1 * flipTime;
        startFlipTime = Time.time;
        btn_to2003.transform.localScale = Vector3.one;
        btn_to2003.RemoveThenAddListener(OnBtnClick_To2003);
    }

    private void OnBtnClick_To2003()
    {
        // Disabling and hiding the button keeps a second click from starting another flip.
        btn_to2003.interactable = false;
        btn_to2003.transform.localScale = Vector3.zero;
        text_year2003.transform.localScale = Vector3.one;
        currentYear = text_year2003;

        Flip();

        // Assigned after Flip because FlipPage reads it only after its first yield; with a flip
        // count of 0 the coroutine would finish at once and find no callback.
        onFlipEnd = OnFlipEnd_2003;
    }

    private void OnFlipEnd_2003()
    {
        text_year2003.transform.localScale = Vector3.zero;
        DllWraper.Timer(time_restartShow, ShowBtn2);
    }

    private void ShowBtn2()
    {
        currentUpdateTextRange = updateTextRange2;
        currentFlipCount = flipCount2;
        totalFlipTime = flipCount2 * flipTime;
        startFlipTime = Time.time;
        btn_to2020.transform.localScale = Vector3.one;
        btn_to2020.RemoveThenAddListener(OnBtnClick_To2020);
    }

    private void OnBtnClick_To2020()
    {
        btn_to2020.interactable = false;
        btn_to2020.transform.localScale = Vector3.zero;
        text_year2020.transform.localScale = Vector3.one;
        currentYear = text_year2020;

        Flip();

        onFlipEnd = OnFlipEnd_2020;
    }

    private void OnFlipEnd_2020()
    {
        text_year2020.transform.localScale = Vector3.zero;
        U3DToWebGL.WriteIlab("尾声", "尾声", 300, 5,
            UnityEngine.Random.Range(3, 5));
        U3DToWebGL.ExpEnd();
        btn_restart.GetComponent<TweenBase>().StartTween();
        btn_restart.onClick.AddListener(OnBtnClick_Restart);
    }

    private void Flip()
    {
        year = currentUpdateTextRange.x;
        startFlipTime = Time.time;
        StartCoroutine(FlipPage());
        // The looping flip sound plays at 0.6 pitch until FlipPage stops it after the last page.
        AudioManager.PlaySound(clip_flip, true).pitch = 0.6f;
        updateText = true;
    }

    private void Update()
    {
        if (updateText)
        {
            // t is the elapsed share of totalFlipTime; e.g. 0.12 s into 0.24 s gives 0.5, so
            // 1911–2003 shows 1957, rounded by F0.
            var t = (Time.time - startFlipTime) / totalFlipTime;
            currentYear.text =
                Mathf.Lerp(currentUpdateTextRange.x, currentUpdateTextRange.y, t).ToString("F0");
            // Lerp clamps t at 1, so the last update shows the end year; the count follows time,
            // not the flips, which wait on IsPageFlipped and can finish later.
            if (t >= 1)
                updateText = false;
        }
    }

    private IEnumerator FlipPage()
    {
        while (currentFlipCount > 0)
        {
            autoFlip.FlipRightPage();
            currentFlipCount--;
            // Waits for each page to finish turning before requesting the next.
            yield return new WaitUntil(() => autoFlip.IsPageFlipped);
        }
        AudioManager.StopSound(clip_flip);
        onFlipEnd.InvokeGracefully();
        // Cleared after the call so the finished stage's callback does not carry into the next
        // stage.
        onFlipEnd = null;
    }

    private void OnBtnClick_Restart()
    {
        SceneSkip.HomeScene();
    }
}
