/*
 * Keeps one update callback per owner and calls each every frame while its owner is active and
 * enabled. Registering the same owner again replaces its callback.
 */
using System;
using System.Collections.Generic;
using GarreBex.Unity;
using UnityEngine;

/// <summary>
/// 统一的Update入口：注册的方法每帧调用一次，直到注销或注册者被销毁
/// </summary>
public class UpdateCenter : MonoBehaviour
{
    private readonly Dictionary<MonoBehaviour, Action> updates = new Dictionary<MonoBehaviour, Action>();

    public static void Register(MonoBehaviour owner, Action update)
    {
        Unity3DUtility.GetOrAddComponent<UpdateCenter>().updates[owner] = update;
    }

    public static void Unregister(MonoBehaviour owner)
    {
        var center = FindObjectOfType<UpdateCenter>();
        if (center != null)
            center.updates.Remove(owner);
    }

    private void Update()
    {
        // Iterates a copy so that removals here, or Register and Unregister calls made by a
        // callback, do not break the enumeration.
        foreach (var pair in new List<KeyValuePair<MonoBehaviour, Action>>(updates))
        {
            if (pair.Key == null)
                updates.Remove(pair.Key);
            else if (pair.Key.isActiveAndEnabled)
                pair.Value();
        }
    }
}
