/*
 * Moves the train once StartMove has closed its doors. Update then pushes the train along its
 * forward axis, raises its speed and fades the moving sound.
 */
using System;
using GarreBex.Unity;
using UnityEngine;

public class TrainDeparture : MonoBehaviour
{
    [SerializeField] private float speed;
    [SerializeField, Space] private float acceleration=0.05f;
    [SerializeField] private AudioClip clip_start;
    [SerializeField] private AudioClip clip_move;
    [SerializeField] private float audioVolumeAttenuation=0.15f;
    private bool isMoving;
    private AudioSource source_moving;
    private void Update()
    {
        if (isMoving)
        {
            // Movement is speed units per frame, while speed grows by acceleration per second;
            // with 0.05, each second adds 0.05 units per frame.
            transform.Translate(transform.forward*speed, Space.World);
            speed += acceleration * Time.deltaTime;
            // source_moving stays null until the delayed looping clip starts, which is why it is
            // checked here.
            if(source_moving)
                source_moving.volume -= audioVolumeAttenuation * Time.deltaTime;
        }
    }

    public void StartMove()
    {
        TrainDoor[] trainDoors = GetComponentsInChildren<TrainDoor>();
        Array.ForEach(trainDoors.GetRange(1,-1),x=>x.Close());
        trainDoors[0].Close().onComplete = () =>
        {
            isMoving = true;
            AudioManager.PlaySound(clip_start);
            // The moving loop starts 4 seconds before the start clip ends; with a 10-second clip
            // it starts at 6 seconds.
            DllWraper.Timer(clip_start.length - 4f, () =>
            {
                source_moving= AudioManager.PlaySound(clip_move,true);
                
            });
        };
    }
}
