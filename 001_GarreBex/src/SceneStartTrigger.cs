/*
 * When any collider enters, switches the camera to free mode, fires the serialized event, and, if
 * hideTrigger is set, disables its own collider so it fires once.
 */
using UnityEngine;
using UnityEngine.Events;

public class SceneStartTrigger : MonoBehaviour
{
    [SerializeField]
    private UnityEvent triggerEnterEvent = new UnityEvent();
    [SerializeField]
    private bool hideTrigger;
    private void OnTriggerEnter(Collider other)
    {
        CameraModeMgr.Instance.SwitchFreeCamera();
        triggerEnterEvent.Invoke();
        if (hideTrigger)
            GetComponent<Collider>().enabled = false;
    }
}
