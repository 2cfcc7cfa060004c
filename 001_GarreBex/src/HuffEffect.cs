/*
 * Shows or hides the effect by switching its own GameObject active or inactive.
 */
using UnityEngine;

/// <summary>
/// 角色说话时的哈气效果，说话时显示，停止时隐藏
/// </summary>
public class HuffEffect : MonoBehaviour
{
    public void ShowEffect()
    {
        gameObject.SetActive(true);
    }

    public void HideEffect()
    {
        gameObject.SetActive(false);
    }
}
