/*
 * Moves the train toward a target transform each physics step and, once close, opens all child
 * TrainDoors and raises onArrival when the first door finishes. StartMove starts the motion and
 * plays the stop sound; Instance points to the last TrainArrival to wake.
 */
using System;
using UnityEngine;

public class TrainArrival : MonoBehaviour
{
    [SerializeField]
    private AudioClip clip_stop;
    [Space]
    [SerializeField]
    private Transform state_trainArrival;
    [SerializeField]
    private float speedRatio = 0.1f;
    [SerializeField]
    private float stopDistance = 0.01f;
    private bool isMoving;
    public Action onArrival;

    public static TrainArrival Instance { get; private set; }
    private void Awake()
    {
        Instance = this;
    }

    private void FixedUpdate()
    {
        if (isMoving)
        {
            // Lerping by a fixed share slows the train as it nears; with speedRatio 0.1 a 10-unit
            // gap becomes 9, then 8.1, so stopDistance is what ends the approach.
            transform.position = Vector3.Lerp(transform.position, state_trainArrival.position, speedRatio);
            if (Vector3.Distance(transform.position, state_trainArrival.position) < stopDistance)
            {
                isMoving = false;
                var doors = GetComponentsInChildren<TrainDoor>(true);
                // Only the first door's completion is awaited; at least one TrainDoor child is
                // needed or this indexing throws.
                doors[0].Open().onComplete = OnEnd;
                for (int i = 1; i < doors.Length; i++)
                    doors[i].Open();
            }
        }
    }

    private void OnEnd()
    {
        // Cleared before the call so onArrival fires once.
        var t = onArrival;
        onArrival = null;
        t.InvokeGracefully();
    }

    public TrainArrival StartMove()
    {
        isMoving = true;
        AudioManager.PlaySound(clip_stop, false);
        return this;
    }
}
