/*
 * One shared full-screen dark overlay behind open panels. ShowMask reuses the scene's mask or
 * creates it beside the requesting panel, then shows it at unit scale and raises it to last
 * sibling. HideMask only scales it back to zero, so the object stays in the scene for reuse.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelMask : MonoBehaviour
{
    public static float alpha = 200;

    void Start()
    {
        GetComponent<Image>().SetColorAlpha255(alpha);
    }

    public void SetColor(Color color)
    {
        GetComponent<Image>().color = color.AddAlpha(alpha);
    }

    private static PanelMask InitMask(Component component)
    {
        var go = new GameObject(typeof(PanelMask).FullName, typeof(Image), typeof(PanelMask));
        go.transform.SetParent(component.transform.parent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.zero; // 默认隐藏
        RectTransform rt = go.transform as RectTransform;
        // With anchors stretched to the parent, sizeDelta is added to the parent's size, so the
        // mask extends a screen width and height beyond it.
        rt.sizeDelta = new Vector2(Screen.width, Screen.height);
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;

        PanelMask mask = go.GetComponent<PanelMask>();
        mask.SetColor(Color.black);
        go.hideFlags = HideFlags.HideInHierarchy;
        return mask;
    }

    public static void ShowMask(Component component)
    {
        PanelMask mask = FindObjectOfType<PanelMask>();
        if (mask == null)
        {
            mask = InitMask(component);
        }

        mask.transform.localScale = Vector3.one;
        mask.transform.SetAsLastSibling();
    }

    public static void HideMask()
    {
        PanelMask mask = FindObjectOfType<PanelMask>();
        if (mask)
        {
            mask.transform.localScale = Vector3.zero;
        }
    }
}
