/*
 * Rebinds each toggle's value-changed handler so the shared action also receives which toggle
 * changed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
namespace UnityEngine
{
    public static class ToggleExtensions
    {
        public static void RemoveThenAddListener(this Toggle[] toggles, Action<Toggle, bool> action)
        {
            foreach (var toggle in toggles)
            {
                // Clearing first keeps repeated calls from stacking script-added handlers.
                toggle.onValueChanged.RemoveAllListeners();
                toggle.onValueChanged.AddListener(value => { action(toggle, value); });
            }
        }
    }

}
