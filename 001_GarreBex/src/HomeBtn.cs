/*
 * Home button that gives ModalWindow.YN a callback, which runs every registered reset action and
 * then loads the home scene. Components and static classes register their resets here beforehand
 * through AddResetEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HomeBtn : BaseBtn
{
    /// <summary>
    /// Static, so registrations outlive scene loads. Each key is stored once, later registrations
    /// for the same key are ignored, and nothing here removes entries.
    /// </summary>
    static Dictionary<UnityEngine.MonoBehaviour, Action> resetActions = new Dictionary<UnityEngine.MonoBehaviour, Action>();

    static Dictionary<Type, Action> staticResetActions = new Dictionary<Type, Action>();

    protected override void OnBtnClick()
    {
        ModalWindow.YN("是否返回开始界面？", true, "是", "否", () =>
        {
            Execute();
            SceneSkip.HomeScene(false);
        }, null);
    }

    void Execute()
    {
        // Per-instance resets run before the static-class ones.
        foreach (var item in resetActions)
        {
            Debuger.Log("HomeBtn.Execute: " + item.Key + "." + item.Value.Method.Name);
            item.Value.InvokeGracefully();
        }
        foreach (var item in staticResetActions)
        {
            Debuger.Log("HomeBtn.Execute(Static): " + item.Key + "." + item.Value.Method.Name);
            item.Value.InvokeGracefully();
        }
    }

    public static void AddResetEvent(UnityEngine.MonoBehaviour monoBehaviour, Action resetAction)
    {
        if (resetActions.ContainsKey(monoBehaviour))
        {
            return;
        }

        resetActions.Add(monoBehaviour, resetAction);
    }


    public static void AddResetEvent(Type staticClass, Action resetAction)
    {
        if (staticResetActions.ContainsKey(staticClass))
        {
            return;
        }

        staticResetActions.Add(staticClass, resetAction);
    }
}
