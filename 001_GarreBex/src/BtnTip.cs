/*
 * Tooltip that slides under a given RectTransform, shows that object's name and resizes to fit the
 * text; it starts hidden.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BtnTip : MonoBehaviour
{
    private void Awake()
    {
        HideTip();
    }

    public void ShowTip(RectTransform follow)
    {
        // Only x follows the target, and the tip keeps its own y.
        this.GetRectTransform().anchoredPosition = new Vector2(follow.anchoredPosition.x, this.GetRectTransform().anchoredPosition.y);
        GetComponentInChildren<Text>().text = follow.name;

        StartCoroutine(UpdateWidth());
    }

    IEnumerator UpdateWidth()
    {
        // Waits one frame so the Text's width matches the new string before it is read, and 50
        // adds padding.
        yield return null;
        this.GetRectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, GetComponentInChildren<Text>().GetRectTransform().rect.width + 50);
    }

    public void HideTip()
    {
        // Parks the tip at x = -10000, off screen, instead of deactivating it.
        this.GetRectTransform().anchoredPosition = new Vector2(-10000, this.GetRectTransform().anchoredPosition.y);
    }
}
