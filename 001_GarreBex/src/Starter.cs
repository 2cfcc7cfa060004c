/*
 * Fades from black on Start, then runs the overridable OnStart hook.
 */
using UnityEngine;

public class Starter : MonoBehaviour
{
    protected void Start()
    {
        BlackMask.ShowMaskImmediately();
        BlackMask.HideMask(OnStart);
    }

    protected virtual void OnStart() { }
}
