/*
 * One lazily loaded dialog is reused for every prompt. Each Show overwrites the message, button
 * texts, callbacks and hide flag, while the buttons, wired once in OnAwake, read the callback
 * fields at click time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 模态对话框：一段提示文字，加“是/否”或单个“确定”按钮。
/// 子物体：Text "Message"，Button "Yes"、"No"（各带一个 Text）。
/// </summary>
public class ModalWindow : BasePanel
{
    private static ModalWindow instance;

    public static ModalWindow Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindOrLoad<ModalWindow>("Prefabs/Modal Window");
            }

            return instance;
        }
    }

    private Action onYes;
    private Action onNo;
    private bool hideOnChoose;

    protected override void OnAwake()
    {
        // The lambdas read onYes and onNo when clicked, not when wired, so each Show's callbacks
        // apply.
        Find<Button>("Yes").AddListener(() => Choose(onYes));
        Find<Button>("No").AddListener(() => Choose(onNo));
    }

    /// <summary>
    /// 是/否选择。hideOnChoose 为 true 时，选择后关闭窗口。
    /// </summary>
    public static void YN(string message, bool hideOnChoose, string yesText, string noText, Action onYes, Action onNo = null)
    {
        Instance.Show(message, hideOnChoose, yesText, noText, onYes, onNo);
    }

    /// <summary>
    /// 只有一个“确定”按钮的提示，点击后关闭
    /// </summary>
    public static void Ok(string message)
    {
        // A null noText makes Show hide the No button, leaving a single button with no callback.
        Instance.Show(message, true, "确定", null, null, null);
    }

    private void Show(string message, bool hideOnChoose, string yesText, string noText, Action onYes, Action onNo)
    {
        this.hideOnChoose = hideOnChoose;
        this.onYes = onYes;
        this.onNo = onNo;
        Find<Text>("Message").text = message;
        Find<Button>("Yes").GetComponentInChildren<Text>(true).text = yesText;
        var no = Find<Button>("No");
        // The No button stays hidden until a later Show passes a non-null noText.
        no.gameObject.SetActive(noText != null);
        if (noText != null)
            no.GetComponentInChildren<Text>(true).text = noText;
        ShowPanel();
    }

    private void Choose(Action action)
    {
        // Cleared before the call, so an action that opens the window again keeps its new callbacks.
        onYes = onNo = null;
        // With hideOnChoose false the window stays open after a choice, but its callbacks are
        // already cleared, so further clicks do nothing.
        if (hideOnChoose)
            HidePanel();
        action.InvokeGracefully();
    }
}
