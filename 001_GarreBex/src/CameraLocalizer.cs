/*
 * Moves Camera.main to a target pose, either at once or by tweening position and rotation
 * together. Every animated overload ends in the Vector3, Quaternion and float version: Euler
 * angles go through Quaternion.Euler, and the default duration is 2.3 seconds. The running tween
 * pair is kept in one static array shared by all calls. A new animation removes the old pair
 * before starting, and StopMove removes it too.
 */
using System;
using GarreBex.Unity;
using UnityEngine;

public class CameraLocalizer : MonoBehaviour
{
    public static void MainCameraAnime(Transform desTrans, Action onComplete = null)
    {
        MainCameraAnime(desTrans.position, desTrans.rotation, onComplete);
    }

    public static void MainCameraAnime(Transform desTrans, float animeTime, Action onComplete = null)
    {
        MainCameraAnime(desTrans.position, desTrans.rotation, animeTime, onComplete);
    }

    public static void MainCameraAnime(Vector3 desPosition, Vector3 desAngle, Action onComplete)
    {
        MainCameraAnime(desPosition, Quaternion.Euler(desAngle), onComplete);
    }

    public static void MainCameraAnime(Vector3 desPosition, Quaternion desRotation, Action onComplete)
    {
        MainCameraAnime(desPosition, desRotation, 2.3f, onComplete);
    }

    public static void MainCameraAnime(Vector3 desPosition, Vector3 desAngle, float animeTime, Action onComplete)
    {
        MainCameraAnime(desPosition, Quaternion.Euler(desAngle), animeTime, onComplete);
    }

    public static void MainCameraAnime(Vector3 desPosition, Quaternion desRotation, float animeTime, Action onComplete)
    {
        Transform mainTrans = Camera.main.transform;

        // Close enough counts as arrived: for example, 0.03 units and 2 degrees away starts no
        // tween and runs the callback right away.
        if (Vector3.Distance(mainTrans.position, desPosition) < 0.05f && Quaternion.Angle(mainTrans.rotation, desRotation) < 3)
        {
            onComplete.InvokeGracefully();
            return;
        }

        for (int i = 0; i < uTween2Paths.Length; i++)
        {
            UTween2.RemovePath(uTween2Paths[i]);
        }

        uTween2Paths[0] = UTween2.DoMove(mainTrans, desPosition, animeTime, UTween2.MoveType.QuadInOut, false, null);
        // Only the rotation tween carries onComplete. Both tweens use the same duration and
        // easing, so its end marks the end of the whole motion.
        uTween2Paths[1] = UTween2.DoRotate(mainTrans, desRotation, animeTime, UTween2.MoveType.QuadInOut, false, onComplete);
    }

    /// <summary>
    /// Slot 0 holds the move tween and slot 1 the rotation tween. Replacing them here lets the next
    /// call or StopMove cancel them.
    /// </summary>
    private static UTween2.UTween2Path[] uTween2Paths = new UTween2.UTween2Path[2];

    public static void StopMove()
    {
        for (int i = 0; i < uTween2Paths.Length; i++)
        {
            UTween2.RemovePath(uTween2Paths[i]);
        }
    }

    public static void MainCameraImmediately(Transform desTrans)
    {
        MainCameraImmediately(desTrans.position, desTrans.rotation);
    }

    public static void MainCameraImmediately(Vector3 desPosition, Vector3 desAngle)
    {
        MainCameraImmediately(desPosition, Quaternion.Euler(desAngle));
    }

    public static void MainCameraImmediately(Vector3 desPosition, Quaternion desRotation)
    {
        Camera.main.transform.position = desPosition;
        Camera.main.transform.rotation = desRotation;
    }
}
