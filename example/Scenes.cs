/*
 * Registers the thirteen story scenes by build index and builds each one in code with SceneKit.
 * Every builder calls Common first, which resets the box grid and makes the free camera and canvas
 * that later steps find by name or through MainCanvas. A builder then places the objects its game
 * components refer to and gives tuned values with Set before calling Fill, so placeholders only
 * cover what was left empty. Helpers build repeated pieces: trains with doors, the free and
 * first-person camera pair, floor triggers that fire a scene method, fading hints, blocking walls
 * and opening doors.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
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
            // Each index is paired with a scene name and the method that builds that scene.
            EngineHost.RegisterScene(0, "开始界面", StartScreen);
            EngineHost.RegisterScene(1, "背景介绍", Intro);
            EngineHost.RegisterScene(2, "上火车", GetOnTheTrain);
            EngineHost.RegisterScene(3, "下火车", GetOffTheTrain);
            EngineHost.RegisterScene(4, "进入客栈", EnterTheInn);
            EngineHost.RegisterScene(5, "解剖尸体", DissectCorpse);
            EngineHost.RegisterScene(6, "观察血液", ObserveBlood);
            EngineHost.RegisterScene(7, "解剖老鼠", DissectMouse);
            EngineHost.RegisterScene(8, "发电报", SendTelegraph);
            EngineHost.RegisterScene(9, "焚烧尸体", BurnBodies);
            EngineHost.RegisterScene(10, "解除隔离", ReleaseIsolation);
            EngineHost.RegisterScene(11, "街头庆祝", Street);
            EngineHost.RegisterScene(12, "尾声", StoryEnd);
        }

        private static void StartScreen()
        {
            Common();
            // The start button gets a 0.2 s click clip.
            Button("开始实验", MainCanvas.transform, new Vector2(0, -200), 300, 80).gameObject.AddComponent<ExpStartBtn>().Set("audioClip", Clip("click", 0.2f));
        }

        private static void Intro()
        {
            Common();
            var hint = Label("Hint", MainCanvas.transform, "（点击屏幕继续）", new Vector2(0, -400));
            // Alpha 0 keeps the hint invisible until something raises its colour.
            hint.color = new Color(1, 1, 1, 0);
            var fade = hint.gameObject.AddComponent<UIFadeTween>();
            var video = new GameObject("Video", typeof(VideoPlayer));
            // ShowBgPic gets both the video player and the hint's fade tween.
            new GameObject("ShowBgPic").AddComponent<ShowBgPic>().Set("videoPlayer", video.GetComponent<VideoPlayer>()).Set("tweenBase", fade);
            new GameObject("Starter").AddComponent<Starter>();
        }

        /// <summary>A train with doors that open to the side.</summary>
        private static GameObject Train(params Type[] components)
        {
            // The component types passed in are added to the train root, so the caller can fetch
            // them with GetComponent.
            var train = new GameObject("火车", components);
            for (int i = 0; i < 2; i++)
            {
                var door = Box("车门" + (i + 1), train.transform);
                var open = new GameObject("车门" + (i + 1) + "开").transform;
                // Each door is a grid box parented to the train. Its open pose is a separate root
                // object half a unit to the right of the door.
                open.position = door.transform.position + Vector3.right * 0.5f;
                door.AddComponent<TrainDoor>().Set("state_open", open);
            }
            return train;
        }

        /// <summary>The first-person player and the free camera, switched by CameraModeMgr.</summary>
        private static void CameraModes(bool firstPerson = false)
        {
            // The player starts at the free camera's spot, (0, 1, -5). Its child camera also
            // carries the MainCamera tag, but it is named differently, so the lookup by name below
            // finds the free camera.
            var player = new GameObject("Player", typeof(CharacterController));
            player.transform.position = new Vector3(0, 1, -5);
            var eye = new GameObject("FPS Camera", typeof(Camera)) { tag = "MainCamera" };
            eye.transform.SetParent(player.transform, false);
            player.AddComponent<FirstPersonController>();
            player.SetActive(firstPerson);
            // GameObject.Find only returns active objects, so this must run while the free camera
            // is still active, at most once per scene and before anything else disables it.
            var free = GameObject.Find("Main Camera");
            free.SetActive(!firstPerson);
            new GameObject("CameraModeMgr").AddComponent<CameraModeMgr>().Set("go_freeCamera", free).Set("go_fps", player);
        }

        /// <summary>A zone on the floor that the player walks onto, in front of where first person starts; it does not catch clicks aimed past it.</summary>
        private static SceneStartTrigger Trigger(string name, UnityAction onEnter, float z = -2)
        {
            var zone = new GameObject(name, typeof(BoxCollider));
            // With the default z of -2, the zone lies three units ahead of the start at z -5. It
            // is 4 wide, 0.5 high and 1 deep, and isTrigger lets the player walk into it.
            zone.transform.position = new Vector3(0, 0.25f, z);
            zone.GetComponent<BoxCollider>().isTrigger = true;
            zone.GetComponent<BoxCollider>().size = new Vector3(4, 0.5f, 1);
            var trigger = zone.AddComponent<SceneStartTrigger>();
            var onTrigger = new UnityEvent();
            // The scene method is stored as a persistent listener of the event that is handed to
            // the trigger.
            onTrigger.AddPersistentListener(onEnter);
            return trigger.Set("triggerEnterEvent", onTrigger).Set("hideTrigger", true);
        }

        private static UIFadeTween Hint(string name, string text)
        {
            // Hints sit at (0, -300) and start transparent, like the Intro hint.
            var hint = Label(name, MainCanvas.transform, text, new Vector2(0, -300));
            hint.color = new Color(1, 1, 1, 0);
            return hint.gameObject.AddComponent<UIFadeTween>();
        }

        private static void GetOnTheTrain()
        {
            Common();
            var train = Train(typeof(TrainDeparture));
            // Speed is set before Fill so the 0.02 value is kept, because Fill only replaces empty
            // fields.
            Fill(train.GetComponent<TrainDeparture>().Set("speed", 0.02f));
            // The passenger is parented to the train so that it travels with it. The two friends
            // stay at the root.
            var passenger = Box("乘客", train.transform);
            passenger.AddComponent<Animator>();
            passenger.AddComponent<SitOnTrain>().Set("type", SitOnTrain.SitType.SittingIdle);
            for (int i = 0; i < 2; i++)
            {
                var friend = Box("送行的人" + (i + 1));
                friend.AddComponent<Animator>();
                friend.AddComponent<GetonTrainAnim>().Set("type", i == 0 ? GetonTrainAnim.AnimType.Talking : GetonTrainAnim.AnimType.LengthyHeadNod);
            }
            Fill(new GameObject("GetonTheTrain").AddComponent<GetonTheTrain>().Set("time_toZoomin", 2f).Set("timeAfterTrainLeft", 2f));
        }

        private static void GetOffTheTrain()
        {
            Common();
            var train = Train(typeof(TrainArrival));
            // The train starts three units left of its stop pose at the origin.
            train.transform.position = new Vector3(-3, 0, 0);
            var stop = Pose("火车停靠");
            stop.position = Vector3.zero;
            Fill(train.GetComponent<TrainArrival>().Set("state_trainArrival", stop).Set("speedRatio", 0.2f));
            // The default call leaves the free camera active, so the lookup of "Main Camera"
            // further down still finds it.
            CameraModes();
            var scene = new GameObject("GetoffTheTrain").AddComponent<GetoffTheTrain>().Set("tweenBase_wasd", Hint("WASD", "按 W A S D 移动（点击屏幕开始）"));
            Fill(scene);
            Trigger("站台", scene.DialogWithAssistant);
            var turn = Pose("助手转身");
            turn.eulerAngles = new Vector3(0, 180, 0);
            // Both lookups depend on Fill having built these fields. Index 1 is the character made
            // for the second default speaker.
            scene.Get<NavFinding[]>("navFindings_wuliande")[1].gameObject.AddComponent<AssistantRotate>().Set("state", turn);
            var guard = scene.Get<NavFinding>("navFinding_epidemicPrevention").gameObject;
            guard.AddComponent<Animator>();
            guard.AddComponent<ObstructAnim>().Set("type", ObstructAnim.AnimType.ReachingOut);
            var snow = GameObject.Find("Main Camera").AddComponent<SnowImageEffectScript_Simple>();
            snow.shader = Shader.Register("Custom/SnowCover");
            snow.snowTex = new Texture2D(4, 4) { name = "snowTex" };
            snow.bumpTex = new Texture2D(4, 4) { name = "bumpTex" };
            TravellersTalk();
        }

        /// <summary>Two travellers beside the platform: walking up to them fixes the view, a click on the first plays their bubbles, then they leave.</summary>
        private static void TravellersTalk()
        {
            string[] lines = { "听说哈尔滨那边闹瘟疫了。", "是啊，死了好多人，我们快些走吧。" };
            var dialogs = new BubbleDialog[2];
            for (int i = 0; i < 2; i++)
            {
                var traveller = Box("旅客" + (i + 1));
                // Overrides the grid slot so both travellers stand at x 2.5 and 3.5, level with
                // the platform trigger at z -2.
                traveller.transform.position = new Vector3(2.5f + i, 0.3f, -2);
                // A world-space canvas one unit above each traveller carries the bubble text.
                var bubble = new GameObject("气泡", typeof(RectTransform), typeof(Canvas));
                bubble.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
                bubble.transform.SetParent(traveller.transform, false);
                bubble.transform.localPosition = Vector3.up;
                UI<Text>("Text", bubble.transform, 300, 60);
                var exit = new GameObject("出口" + (i + 1));
                // Exits lie at x 8. The NavMeshAgent is added before NavFinding, which is given
                // its exit as the target.
                exit.transform.position = new Vector3(8, 0.3f, -2 + i);
                traveller.AddComponent<NavMeshAgent>();
                traveller.AddComponent<NavFinding>().Set("target", exit);
                dialogs[i] = traveller.AddComponent<BubbleDialog>().Set("content", lines[i]).Set("audioClip", Clip("旅客" + (i + 1) + "说话", 1.5f));
            }
            var hint = Label("听旅客说话", MainCanvas.transform, "点击旅客，听听他们在说什么", new Vector2(0, -300));
            hint.gameObject.SetActive(false);
            var zone = new GameObject("旅客身旁", typeof(BoxCollider));
            // The zone covers x 2 to 4 and z -6 to -4, beside the travellers. The view pose at (3,
            // 1, -5) is the fixed camera pose used there.
            zone.transform.position = new Vector3(3, 0.25f, -5);
            zone.GetComponent<BoxCollider>().isTrigger = true;
            zone.GetComponent<BoxCollider>().size = new Vector3(2, 0.5f, 2);
            var view = Pose("看旅客");
            view.position = new Vector3(3, 1, -5);
            zone.AddComponent<TriggerDialog>().Set("go", dialogs[0].gameObject).Set("dialogs", dialogs).Set("text", hint).Set("state_fps_dialog", view);
        }
   
        /// <summary>A low barrier that blocks the walk, but not the view, until the game turns its collider off.</summary>
        private static BoxCollider Block(string name, float z)
        {
            // The collider is not a trigger, so it is solid: 6 wide, 0.5 high and 0.3 deep. In the
            // inn, at z -3.5, it sits between the start at z -5 and the counter trigger at -2.
            var wall = new GameObject(name, typeof(BoxCollider));
            wall.transform.position = new Vector3(0, 0.25f, z);
            var box = wall.GetComponent<BoxCollider>();
            box.size = new Vector3(6, 0.5f, 0.3f);
            return box;
        }

        private static OpenDoor Door(string name)
        {
            var door = Box(name);
            var open = new GameObject(name + "开").transform;
            // The open pose sits half a unit back along -z and is turned 90° about y.
            open.position = door.transform.position + Vector3.back * 0.5f;
            open.eulerAngles = new Vector3(0, 90, 0);
            return door.AddComponent<OpenDoor>().Set("state_open", open).Set("time", 0.5f).Set("clip_open", Clip("开门")).Set("clip_close", Clip("关门"));
        }

        private static void EnterTheInn()
        {
            Common();
            CameraModes();
            Door("屋门1");
            Door("屋门2");
            var outdoor = Box("门外的伍连德");
            outdoor.AddComponent<Animator>();
            outdoor.AddComponent<ObjectInView>();
            // The outdoor character starts inactive and is handed to EntertheInn below.
            outdoor.SetActive(false);
            var inn = new GameObject("EntertheInn").AddComponent<EntertheInn>()
                .Set("go_wuliande_outdoor_anim", outdoor).Set("time_walkin", 2f).Set("time_turnAround", 1f).Set("block", Block("挡板", -3.5f));
            // Filled after all the Set calls, so the block and the timings are kept.
            Fill(inn);
            Fill(new GameObject("ExpIntro").AddComponent<ExpIntro>());
            Trigger("柜台", inn.DialogWithEpidemicPrevention);
        }

        private static void DissectCorpse()
        {
            Common();
            // This scene starts in first person; the free camera is disabled.
            CameraModes(true);
            var corpse = Box("女尸");
            // The body child carries the SkinnedMeshRenderer and the BlendShape component.
            var skin = new GameObject("身体", typeof(SkinnedMeshRenderer), typeof(BlendShape));
            skin.transform.SetParent(corpse.transform, false);
            var ribs = Fill(new GameObject("TakeoutRibs").AddComponent<TakeoutRibs>().Set("go_femaleCorpse", corpse).Set("time_ribs_up", 1f).Set("time_lung_up", 1f));
            var select = Fill(new GameObject("SelectAnatomicalTools").AddComponent<SelectAnatomicalTools>()
                .Set("tools", new[] { Box("手术刀"), Box("镊子"), Box("剪刀") }).Set("rightTool", "手术刀").Set("takeoutRibs", ribs));
            Trigger("解剖台", select.StartSelectTool);
        }

        private static void ObserveBlood()
        {
            Common();
            CameraModes(true);
            var lab = new GameObject("Blood").transform;
            var ui = UI<RectTransform>("显微镜下", MainCanvas.transform, 800, 400);
            var view = Label("镜下所见", ui, "显微镜下可见大量鼠疫杆菌（点击屏幕继续）", Vector2.zero);
            view.color = new Color(1, 1, 1, 0);
            view.gameObject.AddComponent<UIFadeTween>();
            var slide = new GameObject("Slide", typeof(BoxCollider)).AddComponent<Slide>().Set("time_puton", 1f);
            // All four parts go under one "Blood" root. Each is given a value with Set where
            // needed and filled after it is parented.
            slide.transform.SetParent(lab);
            Fill(slide);
            var take = new GameObject("TakeBlood").AddComponent<TakeBlood>();
            take.transform.SetParent(lab);
            Fill(take);
            // The slide is passed in explicitly, so Fill does not make a second one.
            var observe = new GameObject("ObserveBlood").AddComponent<ObserveBlood>().Set("slide", slide).Set("rectTrans_ui", ui);
            observe.transform.SetParent(lab);
            Fill(observe);
            var after = new GameObject("DialogAfterObserve").AddComponent<DialogAfterObserve>();
            after.transform.SetParent(lab);
            Fill(after);
            Trigger("显微镜", take.TakeBlood_);
        }

        private static void DissectMouse()
        {
            Common();
            CameraModes(true);
            var mouse = Fill(new GameObject("DissectMouse").AddComponent<DissectMouse>());
            Trigger("实验台", mouse.DialogWithAssistant);
        }

        private static void SendTelegraph()
        {
            Common();
            CameraModes(true);
            var black = UI<Image>("黑屏", MainCanvas.transform, 1920, 1080);
            black.color = Color.black;
            // As the first sibling, the black screen draws behind every other child of the canvas.
            black.transform.SetAsFirstSibling();
            Label("黑屏文字", black.transform, "伍连德决定向朝廷发电报（点击屏幕继续）", Vector2.zero);
            var thinking = Label("心理活动", MainCanvas.transform, "疫尸冻土难埋，只有焚烧才能断绝病源……（点击屏幕继续）", Vector2.zero, 900, 200);
            thinking.color = new Color(1, 1, 1, 0);
            thinking.gameObject.AddComponent<UIFadeTween>();
            // The thought label's RectTransform is what SendTelegraph receives.
            var thought = (RectTransform)thinking.transform;
            var panel = UI<Image>("电报", MainCanvas.transform, 900, 500);
            var tip = Label("提示", panel.transform, "按空格键发送电报", new Vector2(0, -180));
            var content = Label("电文", panel.transform, "奏请准予焚烧疫尸以绝病源", Vector2.zero, 800, 200);
            panel.gameObject.AddComponent<SendTelegraphUI>().Set("text_tip", tip).Set("text_content", content).Set("clip", Clip("发报"));
            // Zero scale hides the telegraph panel until it is scaled up.
            panel.transform.localScale = Vector3.zero;
            var telegraph = Fill(new GameObject("SendTelegraph").AddComponent<SendTelegraph>().Set("image", black).Set("rectTrans_mentalActivity", thought));
            Trigger("电报机", telegraph.StartMentalActivity);
        }

        private static void BurnBodies()
        {
            Common();
            var open = Button("口罩", MainCanvas.transform, new Vector2(-700, -400), 150, 60);
            var panel = UI<Image>("防护口罩", MainCanvas.transform, 600, 400);
            var wear = Button("戴上口罩", panel.transform, new Vector2(0, -120), 200, 60);
            // The mask panel also starts at zero scale; its open button is handed to WearMasks.
            panel.transform.localScale = Vector3.zero;
            Fill(panel.gameObject.AddComponent<WearMasks>().Set("btn_maskOpenPanel", open));
            var maskBox = Box("口罩箱");
            maskBox.AddComponent<Animator>();
            var lid = maskBox.AddComponent<BotAnimationControl>();
            // Opening the panel opens the mask box lid, and wearing the mask closes it. Both are
            // stored as persistent listeners.
            open.onClick.AddPersistentListener(new UnityAction(lid.Open));
            wear.onClick.AddPersistentListener(new UnityAction(lid.Close));
            var burn = new GameObject("BurnBodies").AddComponent<BurnBodies>().Set("audioSource", new GameObject("人声", typeof(AudioSource)).GetComponent<AudioSource>());
            var pour = new GameObject("PourKerosene").AddComponent<PourKerosene>().Set("time_left", 1.5f).Set("time_right", 1f);
            // Both actions are parented to BurnBodies and filled before it is.
            pour.transform.SetParent(burn.transform);
            Fill(pour);
            var worker = Box("点火工人");
            worker.AddComponent<Animator>();
            var torch = new GameObject("ThrowTorch").AddComponent<ThrowTorch>().Set("go_worker", worker)
                .Set("time_worker_0", 1f).Set("time_worker_1", 1f).Set("time_worker_getoff", 1f).Set("time_rightHandIk", 0.5f).Set("time_smallFire", 1f).Set("time_bigFire", 1f)
                .Set("desSize_smallFire", new Vector2(2, 3));
            torch.transform.SetParent(burn.transform);
            Fill(torch);
            Fill(burn);
        }

        private static void ReleaseIsolation()
        {
            Common();
            var notice = Label("告示", MainCanvas.transform, "解除隔离（点击屏幕继续）", Vector2.zero, 1200, 200);
            notice.color = new Color(1, 1, 1, 0);
            // The notice starts transparent and its fade tween is given a time of 1.
            notice.gameObject.AddComponent<UIFadeTween>().Set("time", 1f);
            new GameObject("ReleaseIsolation").AddComponent<ReleaseIsolation>().Set("text", notice);
        }

        private static void Street()
        {
            Common();
            var crackers = Box("鞭炮");
            for (int i = 0; i < 6; i++)
            {
                var cracker = new GameObject("鞭炮" + (i + 1));
                cracker.transform.SetParent(crackers.transform, false);
                // Six inactive children sit under the firecracker box, which StreetTalking
                // receives.
                cracker.SetActive(false);
            }
            Fill(new GameObject("StreetTalking").AddComponent<StreetTalking>().Set("go_firecrackers", crackers));
        }

        private static void StoryEnd()
        {
            Common();
            var restart = Button("重新开始", MainCanvas.transform, new Vector2(0, -400), 200, 60);
            // The restart button's image starts transparent, and the year buttons start at zero
            // scale.
            restart.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            restart.gameObject.AddComponent<UIFadeTween>();
            var to2003 = Button("到2003年", MainCanvas.transform, new Vector2(-300, -300), 200, 60);
            var to2020 = Button("到2020年", MainCanvas.transform, new Vector2(300, -300), 200, 60);
            to2003.transform.localScale = to2020.transform.localScale = Vector3.zero;
            var years = UI<Image>("年份", MainCanvas.transform, 400, 120);
            ((RectTransform)years.transform).anchoredPosition = new Vector2(0, 300);
            // The year plate is put on the UI layer and can be dragged. Its two labels start empty
            // at zero scale.
            years.gameObject.layer = LayerMask.NameToLayer("UI");
            years.gameObject.AddComponent<UIDragSelf>();
            var year2003 = Label("年份1", years.transform, "", Vector2.zero, 300, 100);
            var year2020 = Label("年份2", years.transform, "", Vector2.zero, 300, 100);
            year2003.transform.localScale = year2020.transform.localScale = Vector3.zero;
            // The book can be dragged about: the camera's physics raycaster hands it the pointer's drag.
            GameObject.Find("Main Camera").AddComponent<PhysicsRaycaster>();
            var bookModel = Box("书");
            // Lifted to (0, 0.5, 0), away from its grid slot.
            bookModel.transform.position = new Vector3(0, 0.5f, 0);
            bookModel.AddComponent<ModelDragSelf>();
            var book = bookModel.AddComponent<AutoFlip>();
            var line = new GameObject("连线").AddComponent<DrawLine>();
            // The anchor prefab is built through EngineHost from a parentless 20 × 20 image on the
            // UI layer, with raycasts off so it does not catch drags.
            line.anchorPoint = EngineHost.BuildAsset(() =>
            {
                var marker = UI<Image>("锚点", null, 20, 20);
                marker.raycastTarget = false;
                marker.gameObject.layer = LayerMask.NameToLayer("UI");
                return marker.gameObject.AddComponent<LineControlPoint>().gameObject;
            });
            // The line runs from the year plate to the book, within the main canvas, and a new
            // line is made when DrawLine wakes.
            line.canvas = MainCanvas.transform;
            line.startP = years.transform;
            line.endP = bookModel.transform;
            line.newLineOnAwake = true;
            // StoryEnd receives every button, label and the flipper through Set before Fill, so
            // only its other empty fields get placeholders.
            Fill(new GameObject("StoryEnd").AddComponent<StoryEnd>().Set("btn_to2003", to2003).Set("btn_to2020", to2020).Set("btn_restart", restart)
                .Set("text_year2003", year2003).Set("text_year2020", year2020).Set("autoFlip", book).Set("time_restartShow", 1f));
        }
    }
}
