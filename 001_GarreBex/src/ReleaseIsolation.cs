/*
 * Shows the release-from-isolation text. Start hides the black mask at once, fades the text and
 * moves it to the top of its siblings. After that, a left click writes a record and loads the next
 * scene in build order.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 解除隔离文本框。
/// </summary>
public class ReleaseIsolation : MonoBehaviour
{
    [SerializeField] private Text text;

    private void Start()
    {
        ChoiceLoader.Init();

        //不需要渐变效果直接隐藏黑色遮罩，防止对之后的UI渐变产生影响
        BlackMask.ShowMaskImmediately();

        //文字淡出
        text.GetComponent<UIFadeTween>().StartTween(null);
        //把文本框脚本放到最上层
        text.transform.SetAsLastSibling();
    }

    private void Update()
    {
        // Checked every frame, so a left click at any time after Start loads the next scene; it
        // does not wait for the fade.
        if (Input.GetMouseButtonDown(0))
        {
            U3DToWebGL.WriteIlab("解除隔离", "解除隔离", 600, 10, UnityEngine.Random.Range(7, 10));

            // Loads the build index after the current one; for example, index 4 loads index 5.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }
}
