/*
 * Drives a CharacterController from keyboard and mouse each frame, putting yaw on this body and
 * pitch on the camera. Awake subscribes to the static BasePanel view events, and OnDestroy removes
 * those handlers, since a static event would otherwise keep calling a destroyed component.
 * LerpToBy and SkipTo reach a target pose using the same yaw and pitch split.
 */
using System;
using GarreBex.Unity;
using UnityEngine;

/// <summary>
/// 第一人称控制：WASD/方向键行走，按住鼠标左键拖动转动视角（左右转身体，上下转摄像机）。
/// 打开固定视角的面板时（BasePanel.onViewFixed）不转动视角。
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class FirstPersonController : MonoBehaviour
{
    public static FirstPersonController Instance { get; private set; }

    [SerializeField] private float walkSpeed = 2f;
    [SerializeField] private float lookSpeed = 2f;
    [SerializeField] private float lerpTime = 1f;

    private CharacterController controller;
    private Transform cameraTransform;
    private bool viewFixed;

    private void Awake()
    {
        Instance = this;
        controller = GetComponent<CharacterController>();
        var cam = GetComponentInChildren<Camera>(true);
        // With no child camera, pitch is applied to this body's own transform.
        cameraTransform = cam != null ? cam.transform : transform;
        BasePanel.onViewFixed += FixView;
        BasePanel.onViewFree += FreeView;
    }

    private void OnDestroy()
    {
        BasePanel.onViewFixed -= FixView;
        BasePanel.onViewFree -= FreeView;
    }

    private void FixView()
    {
        viewFixed = true;
    }

    private void FreeView()
    {
        viewFixed = false;
    }

    private void Update()
    {
        if (!viewFixed && Input.GetMouseButton(0))
        {
            transform.Rotate(0, Input.GetAxis("Mouse X") * lookSpeed, 0, Space.World);
            // DeltaAngle maps the stored 0..360 angle to -180..180 so the clamp works; for
            // example, 350 becomes -10.
            float pitch = Mathf.DeltaAngle(0, cameraTransform.localEulerAngles.x) - Input.GetAxis("Mouse Y") * lookSpeed;
            cameraTransform.localEulerAngles = new Vector3(Mathf.Clamp(pitch, -80f, 80f), 0, 0);
        }

        var move = transform.forward * Input.GetAxis("Vertical") + transform.right * Input.GetAxis("Horizontal");
        move.y = 0;
        // Diagonal input such as W+D has a length of about 1.41 and is scaled down to 1, while
        // partial analog input below 1 is kept as it is.
        if (move.sqrMagnitude > 1f)
            move.Normalize();
        controller.Move(move * walkSpeed * Time.deltaTime);
    }

    /// <summary>
    /// 平滑移动到目标位置与朝向，完成后回调
    /// </summary>
    public void LerpToBy(Transform target, Action onComplete)
    {
        UTween2.DoRotate(gameObject, Quaternion.Euler(0, target.eulerAngles.y, 0), lerpTime);
        // The target's pitch goes to the camera's local rotation and its yaw to the body.
        UTween2.DoRotate(cameraTransform.gameObject, Quaternion.Euler(target.eulerAngles.x, 0, 0), lerpTime, UTween2.MoveType.Linear, true);
        UTween2.DoMove(gameObject, target.position, lerpTime, UTween2.MoveType.Linear, false, onComplete);
    }

    /// <summary>
    /// 立即跳到目标位置与朝向
    /// </summary>
    public void SkipTo(Transform target)
    {
        transform.position = target.position;
        transform.eulerAngles = new Vector3(0, target.eulerAngles.y, 0);
        cameraTransform.localEulerAngles = new Vector3(target.eulerAngles.x, 0, 0);
    }
}
