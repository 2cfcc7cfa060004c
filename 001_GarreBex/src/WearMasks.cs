/*
 * Runs the mask-wearing step. StartWear shows a pulsing button, which opens the panel; the panel's
 * own button hides the panel and plays the wearing animation on the model. Afterwards the unworn
 * mask is swapped for the worn one, the model eases back to its origin, and onComplete is called.
 * Update pulses the button's color while it is visible and holds the unworn mask's right axis
 * fixed during the animation.
 */
using GarreBex.Unity;
using System;
using UnityEngine;

/// <summary>
/// 戴口罩
/// </summary>
public class WearMasks : BasePanel
{
    /// <summary>
    /// 戴好口罩后的回调
    /// </summary>
    public System.Action onComplete;

    [SerializeField] private Transform state_cam_wearMask;

    [SerializeField] private UnityEngine.UI.Button btn_maskOpenPanel;
    [SerializeField] private Color highlightColor_btnMask = Color.green;
    /// <summary>
    /// startColor and endColor swap each time fadeRatio reaches 1, so the button color swings back
    /// and forth between its own color and highlightColor_btnMask.
    /// </summary>
    private Color startColor;
    private Color endColor;
    private float fadeRatio;
    [SerializeField] private float fadeSpeed = 1;

    [Space]
    [SerializeField] private GameObject go_wuliande;
    [SerializeField] private Transform[] states_wuliande;
    [SerializeField] private float time_wearing = 2;

    [SerializeField] private GameObject go_maskUnwear;
    [SerializeField] private GameObject go_maskWear;
    /// <summary>
    /// Captured in Start and written back every frame while wearing, so the unworn mask keeps its
    /// initial right axis while the model moves.
    /// </summary>
    private Vector3 rightDir_maskUnwear;
    private bool isWearing;

    [Space]
    [SerializeField] private Transform state_wuliande_origin;
    [SerializeField] private float time_toOrigin = 2;

    /// <summary>
    /// 初始隐藏按钮，等待启动
    /// </summary>
    private void Start()
    {
        // Clicking shows the panel and hides the button, which also stops the color pulse in
        // Update.
        btn_maskOpenPanel.onClick.AddListener(() =>
        {
            ShowPanel();

            //隐藏按钮
            btn_maskOpenPanel.Hide();
        });
        // Hidden at Start so nothing shows until StartWear is called.
        btn_maskOpenPanel.Hide();
        // Takes the first Button under this object, including inactive ones, as the panel's
        // confirm button.
        base.GetComponentInChildren<UnityEngine.UI.Button>(true).onClick.AddListener(OnBtnClick);

        rightDir_maskUnwear = go_maskUnwear.transform.right;
    }

    private void Update()
    {
        //颜色渐变
        if (btn_maskOpenPanel.gameObject.activeSelf)
        {
            // With fadeSpeed 1 at 60 frames per second, fadeRatio gains about 0.0167 a frame, so
            // each leg of the pulse lasts about one second; any overshoot past 1 is dropped when
            // the ratio resets to 0.
            fadeRatio += fadeSpeed * Time.deltaTime;
            btn_maskOpenPanel.image.color = Color.Lerp(startColor, endColor, fadeRatio);
            if (fadeRatio >= 1)
            {
                Color temp = startColor;
                startColor = endColor;
                endColor = temp;
                fadeRatio = 0;
            }
        }

        //口罩旋转始终朝向相机
        if (isWearing)
        {
            go_maskUnwear.transform.right = rightDir_maskUnwear;
        }
    }

    private void OnBtnClick()
    {
        HidePanel();
        Wearing();
    }

    /// <summary>
    /// 外界启动戴口罩
    /// </summary>
    public void StartWear()
    {
        U3DToWebGL.WriteExpRecord("伍连德戴防护口罩", true);
        //显示按钮
        btn_maskOpenPanel.Show();

        //开始颜色渐变
        startColor = btn_maskOpenPanel.image.color;
        // The pulse starts from the button's color at the moment StartWear is called.
        endColor = highlightColor_btnMask;
    }

    private void Wearing()
    {
        //上一套防护服动画已经完成，腿的姿势还保留在那里
        //需要先立即同步模型姿态
        DllWraper.SyncStateImmediatelyWithChildren(go_wuliande, states_wuliande[0]);

        //戴口罩动画
        go_maskUnwear.Show();
        isWearing = true;
        // States of states_wuliande from index 1 are animated with children over time_wearing; the
        // flag set above keeps Update fixing the mask's axis until this callback clears it.
        DllWraper.SyncStatesAnimeWithChildren(go_wuliande, states_wuliande.GetRange(1, -1), time_wearing, () =>
        {
            go_maskUnwear.Hide();
            go_maskWear.Show();
            isWearing = false;

            //回到原状态
            DllWraper.SyncStateAnimeWithChildren(go_wuliande, state_wuliande_origin, time_toOrigin, null);
            // The return animation is started with a null callback, so onComplete runs right after
            // it starts rather than when the model reaches its origin; a null onComplete is
            // skipped.
            if (onComplete != null)
            {
                onComplete();
            }
        });
    }
}
