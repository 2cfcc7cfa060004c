using UnityEngine.SceneManagement;

/// <summary>
/// 场景跳转
/// </summary>
public static class SceneSkip
{
    public static void LoadScene(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex);
    }

    /// <summary>
    /// 回到开始界面（第0个场景），useEffect 为 true 时经过黑色遮罩渐变
    /// </summary>
    public static void HomeScene(bool useEffect = true)
    {
        if (useEffect)
            SceneSwitchEffect.Instance.LoadScene(0);
        else
            LoadScene(0);
    }

    /// <summary>
    /// 进入下一个场景，useEffect 为 true 时经过黑色遮罩渐变
    /// </summary>
    public static void ForwardScene(bool useEffect = true)
    {
        if (useEffect)
            SceneSwitchEffect.Instance.ForwardScene();
        else
            LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
