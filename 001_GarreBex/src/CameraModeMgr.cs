/*
 * A scene-wide Instance, set in Awake, switches between a free-camera object and a first-person
 * object, handing each the other's camera or transform so the view carries over.
 */
using UnityEngine;

public class CameraModeMgr : MonoBehaviour
{
    public static CameraModeMgr Instance { get; private set; }

    [SerializeField]
    private GameObject go_freeCamera;

    [SerializeField]
    private GameObject go_fps;

    private void Awake()
    {
        // Each Awake overwrites Instance, so the last component to wake wins.
        Instance = this;
    }

    public void SwitchFreeCamera()
    {
        go_freeCamera.Show();
        go_fps.Hide();

        go_freeCamera.SyncTransform(go_fps.GetComponentInChildren<Camera>(true));
    }

    public void SwitchFps()
    {
        go_freeCamera.Hide();
        go_fps.Show();

        go_fps.GetComponent<FirstPersonController>().SkipTo(go_freeCamera.transform);
    }
}
