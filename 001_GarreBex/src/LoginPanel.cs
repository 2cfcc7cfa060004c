/*
 * Lazily finds or loads one panel instance. ShowLoginPanel clears any earlier error before showing
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 登录面板：用户名、密码交给 U3DToWebGL.VerifyUser 验证。
/// 子物体：InputField "UserName"、"Password"，Button "Login"，Text "Tip"。
/// </summary>
public class LoginPanel : BasePanel
{
    private static LoginPanel instance;

    public static LoginPanel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindOrLoad<LoginPanel>("Prefabs/Login Panel");
            }

            return instance;
        }
    }

    public static void ShowLoginPanel()
    {
        // Clears an error left from a failed attempt before the panel appears again.
        Instance.Find<Text>("Tip").text = string.Empty;
        Instance.ShowPanel();
    }

    protected override void OnAwake()
    {
        Find<Button>("Login").AddListener(OnLoginClick);
    }

    private void OnLoginClick()
    {
        string userName = Find<InputField>("UserName").text;
        string password = Find<InputField>("Password").text;
        // The callback hides the panel on success and otherwise writes the error tip, leaving the
        // panel open for another try.
        U3DToWebGL.VerifyUser(userName, password, false, pass =>
        {
            if (pass)
                HidePanel();
            else
                Find<Text>("Tip").text = "用户名或密码错误";
        });
    }
}
