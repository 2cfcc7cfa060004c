using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
using static Example.SceneKit;

namespace Example
{
    /// <summary>The game's scenes in build order, built as their scene files would build them.</summary>
    public static class Scenes
    {
        public static void Register()
        {
            EngineHost.RegisterScene(0, "开始界面", StartScreen);
            EngineHost.RegisterScene(1, "背景介绍", Intro);
            EngineHost.RegisterScene(2, "上火车", GetOnTheTrain);
            EngineHost.RegisterScene(3, "下火车", GetOffTheTrain);
        }

        private static void StartScreen()
        {
            Common();
            Label("Title", MainCanvas.transform, "伍连德东北抗疫", new Vector2(0, 250), 800, 100);
            Button("开始实验", MainCanvas.transform, new Vector2(0, -200), 300, 80).gameObject.AddComponent<ExpStartBtn>().Set("audioClip", Clip("click", 0.2f));
        }

        private static void Intro()
        {
            Common();
            var hint = Label("Hint", MainCanvas.transform, "（点击屏幕继续）", new Vector2(0, -400));
            hint.color = new Color(1, 1, 1, 0);
            var fade = hint.gameObject.AddComponent<UIFadeTween>();
            var video = new GameObject("Video", typeof(VideoPlayer));
            new GameObject("ShowBgPic").AddComponent<ShowBgPic>().Set("videoPlayer", video.GetComponent<VideoPlayer>()).Set("tweenBase", fade);
        }

        /// <summary>A train with doors that open to the side.</summary>
        private static GameObject Train(params Type[] components)
        {
            var train = new GameObject("火车", components);
            for (int i = 0; i < 2; i++)
            {
                var door = Box("车门" + (i + 1), train.transform);
                var open = new GameObject("车门" + (i + 1) + "开").transform;
                open.position = door.transform.position + Vector3.right * 0.5f;
                door.AddComponent<TrainDoor>().Set("state_open", open);
            }
            return train;
        }

        /// <summary>The first-person player and the free camera, switched by CameraModeMgr.</summary>
        private static void CameraModes()
        {
            var player = new GameObject("Player", typeof(CharacterController));
            player.transform.position = new Vector3(0, 1, -5);
            var eye = new GameObject("FPS Camera", typeof(Camera)) { tag = "MainCamera" };
            eye.transform.SetParent(player.transform, false);
            player.AddComponent<FirstPersonController>();
            player.SetActive(false);
            new GameObject("CameraModeMgr").AddComponent<CameraModeMgr>().Set("go_freeCamera", GameObject.Find("Main Camera")).Set("go_fps", player);
        }

        /// <summary>A zone the player walks into, in front of where first person starts.</summary>
        private static SceneStartTrigger Trigger(string name, UnityAction onEnter, float z = -2)
        {
            var zone = new GameObject(name, typeof(BoxCollider));
            zone.transform.position = new Vector3(0, 1, z);
            zone.GetComponent<BoxCollider>().isTrigger = true;
            zone.GetComponent<BoxCollider>().size = new Vector3(4, 2, 1);
            var trigger = zone.AddComponent<SceneStartTrigger>();
            var onTrigger = new UnityEvent();
            onTrigger.AddPersistentListener(onEnter);
            return trigger.Set("triggerEnterEvent", onTrigger).Set("hideTrigger", true);
        }

        private static UIFadeTween Hint(string name, string text)
        {
            var hint = Label(name, MainCanvas.transform, text, new Vector2(0, -300));
            hint.color = new Color(1, 1, 1, 0);
            return hint.gameObject.AddComponent<UIFadeTween>();
        }

        private static void GetOnTheTrain()
        {
            Common();
            Fill(Train(typeof(TrainDeparture)).GetComponent<TrainDeparture>().Set("speed", 0.02f));
            Fill(new GameObject("GetonTheTrain").AddComponent<GetonTheTrain>().Set("time_toZoomin", 2f).Set("timeAfterTrainLeft", 2f));
        }

        private static void GetOffTheTrain()
        {
            Common();
            var train = Train(typeof(TrainArrival));
            train.transform.position = new Vector3(-3, 0, 0);
            var stop = Pose("火车停靠");
            stop.position = Vector3.zero;
            Fill(train.GetComponent<TrainArrival>().Set("state_trainArrival", stop).Set("speedRatio", 0.2f));
            CameraModes();
            var scene = new GameObject("GetoffTheTrain").AddComponent<GetoffTheTrain>().Set("tweenBase_wasd", Hint("WASD", "按 W A S D 移动（点击屏幕开始）"));
            Fill(scene);
            Trigger("站台", scene.DialogWithAssistant);
        }
    }
}
