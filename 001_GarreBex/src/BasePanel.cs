/*
 * Shows and hides a UI panel with the animation picked by displayMode, guarded by two flags:
 * isShow is the target state, and isPlaying blocks new requests until the running animation's
 * completion callback clears it. ShowPanel and HidePanel set the flags and handle the shared
 * screen mask and sibling order. PanelShowing or PanelHiding then start the animation, which ends
 * in OnPanelShown_ or OnPanelHidden_. The four public actions are one-shot: each is cleared after
 * it fires during a transition. Panels with fixedViewOnPanelOpened share a static list that
 * decides when the static onViewFixed and onViewFree events fire.
 */
using System;
using System.Collections.Generic;
using GarreBex.Unity;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// 所有界面的基类
/// </summary>
public class BasePanel : MonoBehaviour
{
    public enum DisplayMode
    {
        ScreenCenter, // 屏幕中心加载
        FromBtn, // 从按钮的位置加载
        DirectShowChild, //  直接远点显示子物体
        DirectScaleShow, // 直接原点放大显示
        TweenBase, // 使用 TweenBase 组件控制
        SlideInLeft, // 从左边滑入
        SlideInRight, // 从右边滑入
        SlideOutLeft, // 从左边滑出
        SlideOutRight, // 从右边滑出
        Custom // 自定义
    }

    [SerializeField] protected Button btn_close;
    [SerializeField] private BaseBtn baseBtn;
    [SerializeField] private DisplayMode displayMode;

    [SerializeField]
    [Header("当打开面板后是否固定视角")]
    private bool fixedViewOnPanelOpened = false;
    /// <summary>
    /// Static, so it holds every live panel that fixes the view, across all panel types; Awake adds
    /// to it and OnDestroy removes from it.
    /// </summary>
    private static List<BasePanel> panels_viewFixed = new List<BasePanel>();
    public static event Action onViewFixed;
    public static event Action onViewFree;

    [SerializeField]
    [Header("添加全屏半透明遮罩")]
    private bool addScreenMask = true;

    [SerializeField] private bool alwaysOnTop = true;

    /// <summary>
    /// True from a show or hide request until that animation's completion callback runs; while it
    /// is set, both requests are ignored.
    /// </summary>
    protected bool isPlaying;
    protected bool isShow;
    /// <summary>
    /// Lets OnPanelFirstShown run once per instance, on the first completed show, before
    /// OnPanelShown.
    /// </summary>
    private bool isFirstShow = true;
    /// <summary>
    /// Captured in Start; show animations end here and slides measure from it, so a show before
    /// Start uses the zero vector.
    /// </summary>
    private Vector3 showPos;

    public Action onShowStart;
    public Action onShowEnd;
    public Action onHideStart;
    public Action onHideEnd;

    private void Awake()
    {
        // 是否修正固定视角
        if (fixedViewOnPanelOpened)
        {
            // Registration happens in Awake, so the panel counts in the view-free check even
            // before it is first shown; until then its isShow is false.
            panels_viewFixed.Add(this);
        }

        OnAwake();
    }

    protected virtual void OnAwake()
    {
    }

    protected T Find<T>(string name) where T : Component
    {
        return ComponentExtensions.Find<T>(this, name);
    }

    protected GameObject FindGo(string name)
    {
        return ComponentExtensions.FindGo(this, name);
    }

    /// <summary>
    /// Reuses a panel of type T already in the scene, otherwise builds one from the Resources prefab
    /// under the main overlay canvas, centred at unit scale, the way ScreenText does.
    /// </summary>
    protected static T FindOrLoad<T>(string prefabPath) where T : BasePanel
    {
        T panel = FindObjectOfType<T>();
        if (panel != null)
        {
            return panel;
        }

        GameObject prefab = Resources.Load<GameObject>(prefabPath);
        GameObject go = Instantiate(prefab, ScreenText.GetMainCanvas.transform);
        go.SyncTransform(prefab);
        go.GetRectTransform().anchoredPosition = Vector2.zero;
        go.transform.localScale = Vector3.one;
        return go.GetComponent<T>();
    }

    private void Start()
    {
        if (btn_close)
        {
            // Closing through the button goes through HidePanel, so OnPanelHideVerify can still
            // veto it.
            btn_close.AddListener(HidePanel);
        }

        showPos = transform.position;
        OnStart();
    }

    protected virtual void OnStart()
    {
    }

    private void OnDestroy()
    {
        if (fixedViewOnPanelOpened)
        {
            panels_viewFixed.Remove(this);
        }
    }

    public void ShowPanel()
    {
        // A request during any running animation is dropped without firing onShowEnd.
        if (isPlaying)
        {
            return;
        }

        // 如果已经处于打开状态，直接返回
        if (isShow)
        {
            // onShowEnd fires here but is not cleared, unlike after an animated show.
            onShowEnd.InvokeGracefully();
            return;
        }

        // 固定视角
        if (fixedViewOnPanelOpened)
        {
            // Fires on every show of such a panel, even when another fixed-view panel is already
            // open.
            onViewFixed.InvokeGracefully();
        }

        isPlaying = true;
        isShow = true;

        if (addScreenMask)
        {
            PanelMask.ShowMask(this);
        }

        // The mask was just raised to last sibling, so raising the panel after it draws the panel
        // above the mask.
        if (alwaysOnTop)
        {
            transform.SetAsLastSibling();
        }

        PanelShowing();
    }

    private void PanelShowing()
    {
        onShowStart.InvokeGracefully();
        // Clearing makes the action one-shot; a caller must set it again before each show.
        onShowStart = null;

        OnPanelShowing();
        switch (displayMode)
        {
            case DisplayMode.ScreenCenter:
            {
                this.GetRectTransform().localScale = Vector3.zero;

                UGUITween.DoScale(this.GetRectTransform(), Vector3.one, 0.2f, OnPanelShown_);
            }
                break;
            case DisplayMode.FromBtn:
            {
                // FromBtn needs baseBtn set and its Pos recorded: the panel jumps to the button,
                // then moves to showPos and grows to full scale, with only the scale tween
                // reporting completion.
                this.transform.position = baseBtn.Pos;
                UTween2.DoMove(this.gameObject, showPos, 0.2f);
                UGUITween.DoScale(this.GetRectTransform(), Vector3.one, 0.2f, OnPanelShown_);
            }
                break;
            case DisplayMode.DirectScaleShow:
            {
                transform.localScale = Vector3.one;
                OnPanelShown_();
            }
                break;
            case DisplayMode.DirectShowChild:
            {
                foreach (Transform trans in transform)
                {
                    trans.Show();
                }

                OnPanelShown_();
            }
                break;
            case DisplayMode.TweenBase:
            {
                // Every TweenBase on the panel plays forward, but only the one with the longest
                // Time gets the completion callback; ties go to the first, so durations 0.2, 0.5,
                // 0.5 pick index 1, and all zero picks index 0.
                var tweenBases = GetComponents<TweenBase>();
                int tweenIndexMax = 0;
                float time = 0;
                for (int i = 0; i < tweenBases.Length; i++)
                {
                    var tween = tweenBases[i];
                    if (tween.Time > time)
                    {
                        time = tween.Time;
                        tweenIndexMax = i;
                    }
                }

                for (int i = 0; i < tweenBases.Length; i++)
                {
                    var tween = tweenBases[i];
                    if (i == tweenIndexMax)
                    {
                        tween.StartTween(OnPanelShown_);
                    }
                    else
                    {
                        tween.StartTween(null);
                    }
                }
            }
                break;
            case DisplayMode.SlideInLeft:
            case DisplayMode.SlideInRight:
            case DisplayMode.SlideOutLeft:
            case DisplayMode.SlideOutRight:
            {
                // Slides from off the side the mode names to where the panel was placed.
                this.transform.position = SlidePos();
                UTween2.DoMove(this.gameObject, showPos, 0.2f, UTween2.MoveType.Linear, false, OnPanelShown_);
            }
                break;
            case DisplayMode.Custom:
            {
                CustomShowTween();
            }
                break;
        }
    }

    /// <summary>
    /// A slide's end off the screen: one screen width left or right of where the panel shows.
    /// </summary>
    private Vector3 SlidePos()
    {
        // Screen.width is added in world units, which equal pixels on a screen-space overlay
        // canvas; with showPos (960, 540, 0) on a 1920-wide screen, the left modes give (-960,
        // 540, 0) and the right modes (2880, 540, 0).
        bool left = displayMode == DisplayMode.SlideInLeft || displayMode == DisplayMode.SlideOutLeft;
        return showPos + (left ? Vector3.left : Vector3.right) * Screen.width;
    }

    private void OnPanelShown_()
    {
        // Cleared before the hooks and onShowEnd run, so they may call ShowPanel or HidePanel
        // again.
        isPlaying = false;
        if (isFirstShow)
        {
            isFirstShow = false;
            OnPanelFirstShown();
        }

        OnPanelShown();

        onShowEnd.InvokeGracefully();
        onShowEnd = null;
    }

    protected virtual void OnPanelShowing()
    {
    }

    protected virtual void OnPanelFirstShown()
    {
    }

    protected virtual void OnPanelShown()
    {
    }

    protected virtual void CustomShowTween()
    {
    }

    protected virtual void OnPanelHiding()
    {
    }

    protected virtual void OnPanelHidden()
    {
    }

    protected virtual void CustomHideTween()
    {
    }

    /// <summary>
    /// Return false to keep the panel open; HidePanel asks this before anything else, even
    /// mid-animation.
    /// </summary>
    protected virtual bool OnPanelHideVerify()
    {
        return true;
    }

    public void HidePanel()
    {
        if (!OnPanelHideVerify())
        {
            return;
        }

        if (isPlaying)
        {
            return;
        }

        // 如果已经处于关闭状态，直接返回
        if (!isShow)
        {
            // Hiding an already hidden panel fires onHideEnd without clearing it.
            onHideEnd.InvokeGracefully();
            return;
        }

        isPlaying = true;
        isShow = false;

        PanelHiding();

        if (addScreenMask)
        {
            // The mask is one shared object, so this hides it even while another masked panel
            // stays open.
            PanelMask.HideMask();
        }
    }

    private void PanelHiding()
    {
        // Unlike showing, the subclass hook runs before the one-shot onHideStart action.
        OnPanelHiding();

        onHideStart.InvokeGracefully();
        onHideStart = null;
        switch (displayMode)
        {
            case DisplayMode.ScreenCenter:
            {
                UGUITween.DoScale(this.GetRectTransform(), Vector3.zero, 0.2f, OnPanelHidden_);
            }
                break;
            case DisplayMode.FromBtn:
            {
                // FromBtn reverses the show: the panel moves back to the button's Pos and shrinks
                // to zero, with completion coming from the scale tween.
                UTween2.DoMove(this.gameObject, baseBtn.Pos, 0.2f);
                UGUITween.DoScale(this.GetRectTransform(), Vector3.zero, 0.2f, OnPanelHidden_);
            }
                break;
            case DisplayMode.DirectScaleShow:
            {
                this.transform.localScale = Vector3.zero;
                OnPanelHidden_();
            }
                break;

            case DisplayMode.DirectShowChild:
            {
                foreach (Transform trans in transform)
                {
                    trans.Hide();
                }

                OnPanelHidden_();
            }
                break;
            case DisplayMode.TweenBase:
            {
                // Uses the same longest-duration pick as showing, but each tween plays end to
                // start through StartTweenReserve.
                var tweenBases = GetComponents<TweenBase>();
                int tweenIndexMax = 0;
                float time = 0;
                for (int i = 0; i < tweenBases.Length; i++)
                {
                    var tween = tweenBases[i];
                    if (tween.Time > time)
                    {
                        time = tween.Time;
                        tweenIndexMax = i;
                    }
                }

                for (int i = 0; i < tweenBases.Length; i++)
                {
                    var tween = tweenBases[i];
                    if (i == tweenIndexMax)
                    {
                        tween.StartTweenReserve(OnPanelHidden_);
                    }
                    else
                    {
                        tween.StartTweenReserve(null);
                    }
                }
            }
                break;
            case DisplayMode.SlideInLeft:
            case DisplayMode.SlideInRight:
            case DisplayMode.SlideOutLeft:
            case DisplayMode.SlideOutRight:
            {
                // Every slide mode leaves toward the same side it arrived from, because SlidePos
                // depends only on the mode.
                UTween2.DoMove(this.gameObject, SlidePos(), 0.2f, UTween2.MoveType.Linear, false, OnPanelHidden_);
            }
                break;
            case DisplayMode.Custom:
            {
                CustomHideTween();
            }
                break;
        }

        // 固定视角
        if (fixedViewOnPanelOpened)
        {
            // This panel's isShow is already false, so the view is freed when the last one closes.
            bool noPanelShown = panels_viewFixed.TrueForAll(x => x.isShow == false);
            if (noPanelShown)
            {
                onViewFree.InvokeGracefully();
            }
        }
    }

    private void OnPanelHidden_()
    {
        // Cleared first so the hooks and onHideEnd may issue a new show.
        isPlaying = false;
        OnPanelHidden();
        onHideEnd.InvokeGracefully();
        onHideEnd = null;
    }
}
