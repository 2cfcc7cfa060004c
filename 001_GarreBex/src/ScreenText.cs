using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton full-screen text overlay that hides itself on any left click.
/// </summary>
public class ScreenText : BasePanel
{
    static ScreenText instance;

    public static ScreenText Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ScreenText>();
            }

            // When the scene has no ScreenText, the prefab is loaded from Resources and stretched
            // to fill the main overlay canvas.
            if (instance == null)
            {
                GameObject emptyPref = Resources.Load<GameObject>("Prefabs/ScreenText");
                GameObject empty = Instantiate(emptyPref, GetMainCanavs.transform);
                empty.SyncTransform(emptyPref);
                RectTransform emptyRect = empty.GetRectTransform();
                emptyRect.anchoredPosition = Vector2.zero;
                emptyRect.anchorMin = Vector2.zero;
                emptyRect.anchorMax = Vector2.one;
                emptyRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width);
                emptyRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Screen.height);
                empty.transform.localScale = Vector3.one;
                instance = empty.GetComponent<ScreenText>();
            }
            return instance;
        }
    }

    public static Canvas GetMainCanavs
    {
        get
        {
            // Returns the first root canvas in Screen Space Overlay mode, or null if there is
            // none.
            return Array.Find(FindObjectsOfType<Canvas>(), x => x.renderMode == RenderMode.ScreenSpaceOverlay && x.rootCanvas == x);
        }
    }

    private void Update()
    {
        // A left press anywhere on screen dismisses the panel.
        if (Input.GetMouseButtonDown(0))
        {
            HidePanel();
        }
    }

    public void ShowText(string text)
    {
        Instance.ShowPanel();
        GetComponentInChildren<Text>().text = text;
    }
}
