/*
 * Telegraph typing panel. Start stores the Text's content and clears it; after StartSend shows the
 * panel, each Space press reveals the next two characters while a looping sound plays, pausing
 * between bursts and stopping at the end. Once the whole text is shown, a mouse click hides the
 * panel and fires onComplete once.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SendTelegraphUI : BasePanel
{
    [SerializeField]
    private Text text_tip;
    [SerializeField]
    private Text text_content;
    [SerializeField]
    private AudioClip clip;
    private string content;
    private bool canClick;

    public Action onComplete;
    public Action onSend;

    private bool isSendEnd = true;
    /// <summary>
    /// Starts at 1 so the first reveal shows one character; each burst ends showing the text up to
    /// index, the whole text after the last.
    /// </summary>
    private int index = 1;
    /// <summary>
    /// Characters added per Space press.
    /// </summary>
    private int sendLength = 2;

    private bool isFirstPlayAudio = true;

    private void Start()
    {
        content = text_content.text;
        text_content.text = null;
    }

    private void Update()
    {
        // isSendEnd blocks Space while a burst is still typing, so bursts never overlap.
        if (canClick && isSendEnd &&
            index < content.Length &&
            Input.GetKeyDown(KeyCode.Space))
        {
            text_tip.text = null;
            Sending();
        }

        // onComplete is copied and cleared before the call, so further clicks while the text stays
        // complete invoke nothing.
        if (index >= content.Length &&
            Input.GetMouseButtonDown(0))
        {
            HidePanel();
            var t = onComplete;
            onComplete = null;
            t.InvokeGracefully();
        }
    }

    /// <summary>
    /// 开始发电报
    /// </summary>
    public SendTelegraphUI StartSend()
    {
        ShowPanel();
        canClick = true;
        return this;
    }

    /// <summary>
    /// 逐个字显示要发送的电报
    /// </summary>
    private void Sending()
    {
        // onSend runs at the start of each burst, before any new character appears.
        onSend.InvokeGracefully();
        StartCoroutine(ContentTypewriter(content));
    }

    private IEnumerator ContentTypewriter(string text)
    {
        isSendEnd = false;

        if (isFirstPlayAudio)
        {
            AudioManager.PlaySound(clip, true);
            isFirstPlayAudio = false;
        }
        else
            AudioManager.UnPauseSound(clip);

        // Capped at the text length; e.g. with index 1 and a 10-character text the burst ends
        // showing 3 characters, and from index 9 it ends at 10.
        var endIndex = (index + sendLength) > text.Length ? text.Length : index + sendLength;
        while (index < endIndex)
        {
            text_content.text = text.Substring(0, index);
            // Six frames per character set the typing speed.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            index++;
        }
        text_content.text = text.Substring(0, index);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // Paused rather than stopped between bursts so the next burst can resume the same clip
        // with UnPauseSound.
        if (index < content.Length)
            AudioManager.PauseSound(clip);
        else
            AudioManager.StopSound(clip);

        isSendEnd = true;
    }
}
