using UnityEngine;

public class BotAnimationControl : MonoBehaviour
{
    public Animator anim;

    // Use this for initialization
    void Start()
    {
        // Falls back to the Animator on this object when none was assigned.
        if (!anim)
        {
            anim = GetComponent<Animator>();
        }
    }
    /// <summary>
    /// 关闭动画
    /// </summary>
    public void Close()
    {
        // Clearing both triggers first stops a pending Open from firing after Close.
        anim.ResetTrigger("Open");
        anim.ResetTrigger("Close");
        anim.SetTrigger("Close");
    }
    /// <summary>
    /// 打开动画
    /// </summary>
    public void Open()
    {
        anim.ResetTrigger("Close");
        anim.ResetTrigger("Open");
        anim.SetTrigger("Open");

    }
    // Update is called once per frame
    void Update()
    {

    }
}
