/*
 * Full-screen text panel reached through a lazily resolved singleton: ShowText opens it with a
 * message, and any left click closes it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ScreenText : BasePanel
{
    static ScreenText instance;

    public static ScreenText Instance
    {
        get
        {
            // Resolution order is the cached field, then a scene search, then a new instance of
            // Resources/Prefabs/ScreenText under the main canvas.
            if (instance == null)
            {
                instance = FindObjectOfType<ScreenText>();
            }

            if (instance == null)
            {
                GameObject prefab = Resources.Load<GameObject>("Prefabs/ScreenText");
                GameObject panel = Instantiate(prefab, GetMainCanvas.transform);
                panel.SyncTransform(prefab);
                RectTransform rect = panel.GetRectTransform();
                rect.anchoredPosition = Vector2.zero;
                // Anchors stretch over the whole canvas, and the size is set to the screen's pixel
                // dimensions.
                rect.anchorMin = Vector2.zero;
                rect.anchorMax = Vector2.one;
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width);
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Screen.height);
                panel.transform.localScale = Vector3.one;
                instance = panel.GetComponent<ScreenText>();
            }
            return instance;
        }
    }

    public static Canvas GetMainCanvas
    {
        get
        {
            // Returns the first overlay canvas that is its own root, or null when none exists.
            return Array.Find(FindObjectsOfType<Canvas>(), x => x.renderMode == RenderMode.ScreenSpaceOverlay && x.rootCanvas == x);
        }
    }

    private void Update()
    {
        // Hides on any left mouse press anywhere.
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
