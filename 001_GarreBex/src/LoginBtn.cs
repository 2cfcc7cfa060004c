/*
 * Login/logout toggle for non-WebGL builds. On WebGL it calls Hide and skips event wiring. On
 * other platforms it follows U3DToWebGL login and logout events, and a click either opens the
 * login panel or clears the user name.
 */
using UnityEngine;

public class LoginBtn : BaseBtn
{
    protected override void OnAwake()
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            this.Hide();
        }
        else
        {
            U3DToWebGL.onLogin += OnLogin;
            U3DToWebGL.onLogout += OnLogout;
        }

        // Catches a login that happened before this button woke, which the event alone would miss.
        if (!string.IsNullOrEmpty(U3DToWebGL.UserName))
        {
            OnLogin(U3DToWebGL.UserName);
        }
    }

    void OnLogin(string userName)
    {

    }

    void OnLogout()
    {

    }

    void OnDestroy()
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            return;
        }

        // Mirrors the subscription in OnAwake, so the same platform check guards both.
        U3DToWebGL.onLogin -= OnLogin;
        U3DToWebGL.onLogout -= OnLogout;
    }

    protected override void OnBtnClick()
    {
        if (string.IsNullOrEmpty(U3DToWebGL.UserName))
        {
            LoginPanel.ShowLoginPanel();
        }
        else
        {
            U3DToWebGL.UserName = string.Empty;
        }
    }

    public static void SetActive(bool active)
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            return;
        }

        var cache = FindObjectOfType<LoginBtn>();
        if (cache)
        {
            cache.gameObject.SetActive(active);
        }
    }
}
