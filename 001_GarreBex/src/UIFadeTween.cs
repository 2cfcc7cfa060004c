/*
 * TweenBase subclass whose Init sets the tween range from the two alpha fields and whose update
 * writes the current value into the Graphic's alpha, keeping its RGB.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI 透明度补间：Graphic 的 alpha 从 fromAlpha 渐变到 toAlpha
/// </summary>
[RequireComponent(typeof(Graphic))]
public class UIFadeTween : TweenBase
{
    [SerializeField] private float fromAlpha = 0f;
    [SerializeField] private float toAlpha = 1f;

    private Graphic graphic;

    protected override void Init()
    {
        graphic = GetComponent<Graphic>();
        startParam = fromAlpha;
        endParam = toAlpha;
    }

    protected override void TweenUpdateFunc(object obj)
    {
        // obj must be a boxed float, matching the float start and end params.
        graphic.color = graphic.color.AddAlpha((float)obj);
    }
}
