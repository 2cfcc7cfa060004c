/*
 * Plays the background video from StreamingAssets. When the video reaches its end, a tween runs
 * and sets isEnd. Only after that does a left click write the records and advance the scene.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Video;

public class ShowBgPic : MonoBehaviour
{
    [SerializeField]private VideoPlayer videoPlayer;
    [SerializeField] private TweenBase tweenBase;
    private bool isEnd;
    private void Start()
    {
        videoPlayer.url = Path.Combine(Application.streamingAssetsPath, "背景描述.mp4");
        videoPlayer.loopPointReached += OnEnd;
        videoPlayer.Play();
    }
    void OnEnd(VideoPlayer videoPlayer)
    {
        tweenBase.StartTween(()=>isEnd = true);
        
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0)&&isEnd)
        {
            U3DToWebGL.WriteIlab("背景概述","背景概述",300,5, UnityEngine.Random.Range(3,5));
            U3DToWebGL.WriteExpRecord("背景概述", true);
            SceneSwitchEffect.Instance.ForwardScene();
            // Disabling the component stops Update, so later clicks cannot advance the scene a
            // second time.
            enabled = false;
        }
    }
}
