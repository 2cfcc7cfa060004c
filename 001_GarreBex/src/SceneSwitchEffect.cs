using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 场景切换效果：黑色遮罩渐显后加载场景，新场景中遮罩再渐隐
/// </summary>
public class SceneSwitchEffect : MonoBehaviour
{
    private static SceneSwitchEffect instance;

    private bool isSwitching;

    /// <summary>
    /// Kept across scene loads so the fade can finish in the new scene.
    /// </summary>
    public static SceneSwitchEffect Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject(typeof(SceneSwitchEffect).Name).AddComponent<SceneSwitchEffect>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public void ForwardScene()
    {
        LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    /// <summary>
    /// A call made while switching is dropped.
    /// </summary>
    public void LoadScene(int buildIndex)
    {
        if (isSwitching)
            return;
        isSwitching = true;
        BlackMask.ShowMask(() => StartCoroutine(Switch(buildIndex)));
    }

    private IEnumerator Switch(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex);
        // The new scene is built at the end of this frame.
        yield return null;
        isSwitching = false;
        BlackMask.ShowMaskImmediately();
        BlackMask.HideMask();
    }
}
