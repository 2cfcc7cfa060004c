/*
 * Exercises the game's components inside an engine host that steps frames, loads registered
 * scenes, injects clicks, keys and typed text, and serves prefab resources. Each test builds its
 * own objects, sets the components' private fields by name with EngineHost.SetField, advances time
 * with Frame, RunFor or RunUntil, and then asserts on transforms, UI text and callback flags.
 * RunUntil returns whether its condition became true within the time limit, so most asserts wrap
 * it directly. Scenes are registered under an index with a builder delegate, and LoadScene or the
 * game's own scene changes reach them by that index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game's classes that the first commit called but no file held, through the code that calls them.</summary>
    public class GameClassesTests : EngineTest
    {
        /// <summary>
        /// The door must tween from where it starts, the origin, to the pose of its state_open
        /// transform and back again, firing onComplete at the end of each move.
        /// </summary>
        [Fact]
        public void TrainDoorOpensAndClosesThroughDllWraper()
        {
            // The open pose is (2,0,0) with a 90-degree yaw, so both position and rotation can be
            // checked after the door opens.
            var open = new GameObject("open").transform;
            open.position = new Vector3(2, 0, 0);
            open.eulerAngles = new Vector3(0, 90, 0);
            var door = new GameObject("door").AddComponent<TrainDoor>();
            EngineHost.SetField(door, "state_open", open);
            // A frame passes before Open so the component's start-up code has run; the final check
            // that Close returns to the origin depends on the pose the door had at that point.
            EngineHost.Frame();
            bool opened = false;
            // onComplete is replaced before each move, so the flag from opening cannot satisfy the
            // wait for closing.
            door.onComplete = () => opened = true;
            door.Open();
            Assert.True(EngineHost.RunUntil(() => opened, 2f));
            AssertNear(new Vector3(2, 0, 0), door.transform.position);
            AssertNear(new Vector3(0, 90, 0), door.transform.eulerAngles);
            bool closed = false;
            door.onComplete = () => closed = true;
            door.Close();
            Assert.True(EngineHost.RunUntil(() => closed, 2f));
            AssertNear(Vector3.zero, door.transform.position);
        }

        /// <summary>
        /// SyncStatesAnimeWithChildren must move the body through the state transforms in array
        /// order and move each child to the local pose of the same-named child under the current
        /// state.
        /// </summary>
        [Fact]
        public void StatesAreWalkedInOrderWithChildrenMatchedByName()
        {
            var go = new GameObject("body");
            var arm = new GameObject("arm").transform;
            arm.SetParent(go.transform);
            // State i sits at x = i+1 and holds an "arm" child at local y = i+1, so state 0 is
            // (1,0,0) with the arm at 1 and state 1 is (2,0,0) with the arm at 2.
            var states = new Transform[2];
            for (int i = 0; i < 2; i++)
            {
                states[i] = new GameObject("state" + i).transform;
                states[i].position = new Vector3(i + 1, 0, 0);
                var stateArm = new GameObject("arm").transform;
                stateArm.SetParent(states[i], false);
                stateArm.localPosition = new Vector3(0, i + 1, 0);
            }
            var passed = new System.Collections.Generic.List<float>();
            bool done = false;
            DllWraper.SyncStatesAnimeWithChildren(go, states, 0.4f, () => done = true);
            // The probe keeps only the first sample, because Count must be 0, taken on the first
            // frame the body reaches x ≈ 1, the position of state 0.
            EngineHost.RunUntil(() => { if (go.transform.position.x >= 0.999f && passed.Count == 0) passed.Add(arm.localPosition.y); return done; }, 2f);
            Assert.True(done);
            AssertNear(new Vector3(2, 0, 0), go.transform.position);
            AssertNear(new Vector3(0, 2, 0), arm.localPosition);
            // An arm y of about 1 at that moment shows the child followed state 0 in step with its
            // parent rather than jumping to state 1's value of 2; the upper bound allows one frame
            // of movement past state 0.
            Assert.InRange(passed[0], 0.9f, 1.2f);
        }

        /// <summary>
        /// The intro's ShowBgPic must react to clicks only after the video phase: the first click
        /// fades the hint text in, and the second loads scene 1 behind a BlackMask.
        /// </summary>
        [Fact]
        public void VideoEndThenClickFadesIntoTheNextScene()
        {
            int loaded = -1;
            EngineHost.RegisterScene(0, "Intro", () =>
            {
                NewCanvas();
                var text = NewUI<Text>("Hint", UnityEngine.Object.FindObjectOfType<Canvas>().transform);
                // The hint starts fully transparent, so the fade shows as alpha rising from 0 to
                // 1.
                text.color = new Color(1, 1, 1, 0);
                var fade = text.gameObject.AddComponent<UIFadeTween>();
                var intro = new GameObject("Intro");
                var player = intro.AddComponent<VideoPlayer>();
                var show = intro.AddComponent<ShowBgPic>();
                EngineHost.SetField(show, "videoPlayer", player);
                EngineHost.SetField(show, "tweenBase", fade);
            });
            EngineHost.RegisterScene(1, "Train", () => { NewCanvas(); loaded = 1; });
            EngineHost.LoadScene(0);
            // One second passes before the first click.
            EngineHost.RunFor(1f);
            var hint = GameObject.Find("Hint").GetComponent<Text>();
            ClickAt(new Vector2(10, 10));
            // Alpha is still 0 right after the click, so the fade runs over later frames rather
            // than at once.
            Assert.Equal(0f, hint.color.a);
            Assert.True(EngineHost.RunUntil(() => hint.color.a == 1f, 4f));
            // A frame separates the end of the fade from the second click, so the two clicks land
            // on different frames.
            EngineHost.Frame();
            ClickAt(new Vector2(10, 10));
            Assert.True(EngineHost.RunUntil(() => loaded == 1, 3f));
            // The BlackMask singleton must exist once the new scene loads and must end at zero
            // scale.
            Assert.True(EngineHost.RunUntil(() => BlackMask.Instance != null && BlackMask.Instance.transform.localScale == Vector3.zero, 3f));
        }

        /// <summary>
        /// HomeBtn in the Inn scene must open a confirmation window, and choosing Yes must load
        /// scene 0.
        /// </summary>
        [Fact]
        public void HomeButtonConfirmLoadsTheStartScene()
        {
            // The window reaches this test only through this resource registration, because the
            // Inn scene builder creates no window.
            EngineHost.RegisterResource("Prefabs/Modal Window", EngineHost.BuildAsset(() =>
            {
                var window = new GameObject("Modal Window", typeof(RectTransform));
                window.AddComponent<ModalWindow>();
                NewUI<Text>("Message", window.transform);
                // Yes and No sit 100 units either side of the centre, so a click at the centre of
                // one cannot hit the other.
                NewButton("Yes", window.transform).transform.localPosition = new Vector3(-100, -50, 0);
                NewButton("No", window.transform).transform.localPosition = new Vector3(100, -50, 0);
                return window;
            }));
            bool home = false;
            EngineHost.RegisterScene(0, "Start", () => home = true);
            EngineHost.RegisterScene(3, "Inn", () =>
            {
                var canvas = NewCanvas();
                NewButton("Home", canvas.transform).gameObject.AddComponent<HomeBtn>();
            });
            EngineHost.LoadScene(3);
            EngineHost.RunFor(0.1f);
            ClickAt(Center((RectTransform)GameObject.Find("Home").transform));
            // 0.3 s lets the window finish appearing before its message is read and Yes is
            // clicked.
            EngineHost.RunFor(0.3f);
            // The message text must match this confirmation string exactly.
            Assert.Equal("是否返回开始界面？", GameObject.Find("Message").GetComponent<Text>().text);
            ClickAt(Center((RectTransform)GameObject.Find("Yes").transform));
            Assert.True(EngineHost.RunUntil(() => home, 1f));
        }

        /// <summary>
        /// ModalWindow.Ok gives a one-button prompt, and a choice must shrink the window to zero
        /// scale.
        /// </summary>
        [Fact]
        public void OkWindowHidesTheNoButtonAndClosesOnChoice()
        {
            var canvas = NewCanvas();
            // Here the window already sits in the scene with its children, so no prefab resource
            // is registered.
            var window = NewUI<RectTransform>("Modal Window", canvas.transform, 400, 300).gameObject;
            NewUI<Text>("Message", window.transform);
            NewButton("Yes", window.transform);
            NewButton("No", window.transform);
            window.AddComponent<ModalWindow>();
            ModalWindow.Ok("这是镊子");
            EngineHost.RunFor(0.3f);
            // Passes when the No button is missing or inactive in the hierarchy.
            Assert.False(GameObject.Find("Modal Window/No") != null && GameObject.Find("No").activeInHierarchy);
            ClickAt(Center((RectTransform)GameObject.Find("Yes").transform));
            EngineHost.RunFor(0.3f);
            Assert.Equal(Vector3.zero, window.transform.localScale);
        }

        /// <summary>
        /// With SlideInLeft and no screen mask the panel must slide one screen width in from the
        /// left; two full cycles show each show and hide starts from the right place.
        /// </summary>
        [Fact]
        public void SlidingPanelSlidesInAndOutAgainAndAgain()
        {
            // Set returns the component, so both fields are set in one chained expression.
            var panel = Set(Set(NewUI<RectTransform>("Panel", NewCanvas().transform).gameObject.AddComponent<BasePanel>(), "displayMode", BasePanel.DisplayMode.SlideInLeft), "addScreenMask", false);
            EngineHost.Frame();
            // The position after the first frame is the shown pose that every ShowPanel must
            // return to.
            var shown = panel.transform.position;
            for (int i = 0; i < 2; i++)
            {
                panel.ShowPanel();
                EngineHost.RunFor(0.4f);
                AssertNear(shown, panel.transform.position);
                panel.HidePanel();
                EngineHost.RunFor(0.4f);
                // The hidden pose is one screen width to the left: with an 800-pixel screen and
                // the panel shown at (400,300,0) it is (-400,300,0).
                AssertNear(shown + Vector3.left * Screen.width, panel.transform.position);
            }
        }

        /// <summary>
        /// OpenDoor must ignore clicks until checkClick is set, and then a click must close it,
        /// fire onClose and clear IsOpen.
        /// </summary>
        [Fact]
        public void ClosingAnOpenDoorByClickReportsOnClose()
        {
            var cam = NewMainCamera();
            var open = new GameObject("open").transform;
            open.position = new Vector3(1, 0, 5);
            // The BoxCollider gives a click at the door's screen point something to hit.
            var door = new GameObject("door", typeof(BoxCollider)).AddComponent<OpenDoor>();
            door.transform.position = new Vector3(0, 0, 5);
            EngineHost.SetField(door, "state_open", open);
            // A time of 0.2 keeps each door move shorter than the 0.4 s waits.
            EngineHost.SetField(door, "time", 0.2f);
            EngineHost.Frame();
            door.Open();
            EngineHost.RunFor(0.4f);
            bool closed = false;
            door.onClose = () => closed = true;
            // The screen point is taken with the door open at (1,0,5), where the click must hit
            // it.
            var screen = cam.WorldToScreenPoint(door.transform.position);
            ClickAt(screen);
            EngineHost.RunFor(0.4f);
            // With checkClick still false, the click must leave the door open.
            Assert.False(closed);
            door.checkClick = true;
            ClickAt(cam.WorldToScreenPoint(door.transform.position));
            Assert.True(EngineHost.RunUntil(() => closed, 1f));
            Assert.False(door.IsOpen);
            // Closing returns the door to its starting position at (0,0,5).
            AssertNear(new Vector3(0, 0, 5), door.transform.position);
        }

        /// <summary>
        /// With isCheck on, ObjectInView must deactivate its own GameObject and call onHide once
        /// the object leaves the main camera's view.
        /// </summary>
        [Fact]
        public void ObjectLeavingTheViewIsHiddenAndReported()
        {
            NewMainCamera();
            var walker = new GameObject("walker");
            walker.transform.position = new Vector3(0, 0, 5);
            var inView = walker.AddComponent<ObjectInView>();
            bool hidden = false;
            inView.onHide = () => hidden = true;
            inView.isCheck = true;
            EngineHost.RunFor(0.1f);
            Assert.False(hidden);
            // Moving from z 5 to z -5 takes the object from in front of the main camera to behind
            // it, as the asserts expect.
            walker.transform.position = new Vector3(0, 0, -5);
            EngineHost.RunFor(0.1f);
            Assert.True(hidden);
            Assert.False(walker.activeSelf);
        }

        /// <summary>
        /// UpdateCenter must call a registered delegate once per frame until Unregister is called
        /// with the same owner component.
        /// </summary>
        [Fact]
        public void UpdateCenterCallsRegisteredUpdatesUntilUnregistered()
        {
            // HuffEffect serves only as an owner component to register under.
            var owner = new GameObject("owner").AddComponent<HuffEffect>();
            int calls = 0;
            UpdateCenter.Register(owner, () => calls++);
            EngineHost.Frame();
            EngineHost.Frame();
            Assert.Equal(2, calls);
            UpdateCenter.Unregister(owner);
            EngineHost.Frame();
            Assert.Equal(2, calls);
        }

        /// <summary>
        /// FirstPersonController must walk forward on W, turn while the left mouse button is
        /// dragged, and tween the player to a target with LerpToBy.
        /// </summary>
        [Fact]
        public void FirstPersonControllerWalksTurnsAndLerps()
        {
            var player = new GameObject("Player", typeof(CharacterController));
            var cam = new GameObject("Camera", typeof(Camera));
            cam.transform.SetParent(player.transform, false);
            player.AddComponent<FirstPersonController>();
            Input.PressKey(KeyCode.W);
            EngineHost.RunFor(0.5f);
            Input.ReleaseKey(KeyCode.W);
            EngineHost.Frame();
            // About 1 unit of z after 0.5 s of W means roughly 2 units per second forward.
            Assert.InRange(player.transform.position.z, 0.8f, 1.2f);
            Input.SetMousePosition(100, 100);
            // The mouse moves 100 pixels right between two frames while button 0 is held.
            Input.PressMouse(0);
            EngineHost.Frame();
            Input.SetMousePosition(200, 100);
            EngineHost.Frame();
            Input.ReleaseMouse(0);
            EngineHost.Frame();
            // The range excludes yaw values within one degree of 0 on either side, so any real
            // turn passes.
            Assert.InRange(player.transform.eulerAngles.y, 1f, 359f);
            var target = new GameObject("seat").transform;
            target.position = new Vector3(3, 0, 3);
            target.eulerAngles = new Vector3(20, 180, 0);
            bool arrived = false;
            FirstPersonController.Instance.LerpToBy(target, () => arrived = true);
            Assert.True(EngineHost.RunUntil(() => arrived, 2f));
            AssertNear(target.position, player.transform.position);
            // Only yaw is compared, to one decimal place; the target's 20-degree pitch is not
            // checked on the player.
            Assert.Equal(180f, player.transform.eulerAngles.y, 1);
        }

        [Fact]
        public void BlendShapeAnimatesItsWeight()
        {
            var corpse = new GameObject("corpse", typeof(SkinnedMeshRenderer));
            // StartAnim must bring blend shape 0 to a weight of exactly 100 within 1.7 s.
            corpse.AddComponent<BlendShape>().StartAnim();
            EngineHost.RunFor(1.7f);
            Assert.Equal(100f, corpse.GetComponent<SkinnedMeshRenderer>().GetBlendShapeWeight(0));
        }

        /// <summary>The dialog panel prefab: a portrait, name and content on each side.</summary>
        private static GameObject DialogPanel()
        {
            // Each side gets a Head raw image with its own render texture and a Name text, and the
            // dialog's left, right and text_content fields are set by name to these children.
            var panel = new GameObject("Dialog Panel", typeof(RectTransform), typeof(Image));
            var sides = new RectTransform[2];
            for (int i = 0; i < 2; i++)
            {
                sides[i] = NewUI<RectTransform>(i == 0 ? "Left" : "Right", panel.transform);
                NewUI<RawImage>("Head", sides[i]).texture = new RenderTexture(64, 64, 0);
                NewUI<Text>("Name", sides[i]);
            }
            var dialog = panel.AddComponent<CharacterDialog>();
            EngineHost.SetField(dialog, "left", sides[0]);
            EngineHost.SetField(dialog, "right", sides[1]);
            EngineHost.SetField(dialog, "text_content", NewUI<Text>("Content", panel.transform));
            return panel;
        }

        /// <summary>
        /// A dialog started from the previous dialog's completion callback must still call its own
        /// talk and end handlers.
        /// </summary>
        [Fact]
        public void DialogStartedWhenTheLastOneEndsKeepsItsTalkHandlers()
        {
            EngineHost.RegisterResource("Prefabs/Dialog Panel", EngineHost.BuildAsset(DialogPanel));
            NewMainCamera();
            CommonUI(NewCanvas());
            // The speaker's GameObject name matches the name before the colon in each dialog line,
            // and the talk handler is expected to receive that name.
            var speaker = new GameObject("伍连德") { transform = { position = new Vector3(0, 0, 5) } };
            new GameObject("Portrait", typeof(Camera)).transform.SetParent(speaker.transform);
            var talks = new System.Collections.Generic.List<string>();
            // The first dialog has no talk or end handlers; only its completion callback, which
            // opens the second dialog, is set.
            DialogParser.Dialog(new TextAsset("伍连德：一。"), new AudioClip[0], new[] { speaker }, null, null, () =>
                DialogParser.Dialog(new TextAsset("伍连德：二。"), new AudioClip[0], new[] { speaker }, talks.Add, n => talks.Add("end"), null));
            EngineHost.RunFor(0.3f);
            ClickAt(new Vector2(5, 5));
            EngineHost.RunFor(0.3f);
            // After one click and 0.3 s, the second dialog's handlers must have logged the speaker
            // once and then its end.
            Assert.Equal(new[] { "伍连德", "end" }, talks);
        }

        /// <summary>
        /// The Street scene must show the first speaker's Huff effect during that speaker's line,
        /// hide it on the next line, show firecrackers, then open the question panel, whose submit
        /// loads scene 7.
        /// </summary>
        [Fact]
        public void StreetSpeechShowsTheSpeakersHuffThenFirecrackersThenQuestionSix()
        {
            EngineHost.RegisterResource("Prefabs/Question Panel", EngineHost.BuildAsset(QuestionPanel));
            EngineHost.RegisterResource("Prefabs/Dialog Panel", EngineHost.BuildAsset(DialogPanel));
            bool next = false;
            GameObject huff = null;
            EngineHost.RegisterScene(6, "Street", () =>
            {
                NewMainCamera();
                CommonUI(NewCanvas());
                var characters = new GameObject[2];
                for (int i = 0; i < 2; i++)
                {
                    characters[i] = new GameObject(i == 0 ? "伍连德" : "百姓");
                    // i*2-1 puts the two characters at x = -1 and x = 1.
                    characters[i].transform.position = new Vector3(i * 2 - 1, 0, 5);
                    var effect = new GameObject("Huff", typeof(HuffEffect));
                    effect.transform.SetParent(characters[i].transform);
                    // The Huff children start inactive, so switching them on and off can be
                    // observed.
                    effect.SetActive(false);
                    new GameObject("Portrait", typeof(Camera)).transform.SetParent(characters[i].transform);
                }
                huff = characters[0].transform.Find("Huff").gameObject;
                var crackers = new GameObject("Firecrackers");
                for (int i = 0; i < 5; i++)
                {
                    var cracker = new GameObject("Cracker" + i);
                    cracker.transform.SetParent(crackers.transform);
                    cracker.SetActive(false);
                }
                var street = new GameObject("Street").AddComponent<StreetTalking>();
                EngineHost.SetField(street, "state_cam_talk", new GameObject("talk view").transform);
                EngineHost.SetField(street, "state_cam_firecrackers", new GameObject("firecracker view").transform);
                // Two lines, each led by a speaker name that matches one of the characters'
                // GameObject names.
                EngineHost.SetField(street, "textAsset_talk", new TextAsset("伍连德：鼠疫已经过去了。\n百姓：谢谢伍博士！\n"));
                EngineHost.SetField(street, "clips_talk", new AudioClip[0]);
                EngineHost.SetField(street, "characters_dialog", characters);
                EngineHost.SetField(street, "go_firecrackers", crackers);
                // 44100 samples at 44100 Hz in one channel make a one-second clip.
                EngineHost.SetField(street, "clip_firecrackers", AudioClip.Create("firecrackers", 44100, 1, 44100, false));
            });
            EngineHost.RegisterScene(7, "End", () => next = true);
            EngineHost.LoadScene(6);
            Assert.True(EngineHost.RunUntil(() => huff.activeSelf, 5f));
            var content = GameObject.Find("Content").GetComponent<Text>();
            Assert.True(EngineHost.RunUntil(() => content.text.EndsWith("鼠疫已经过去了。"), 5f));
            EngineHost.RunFor(0.2f);
            ClickAt(new Vector2(5, 5));
            Assert.True(EngineHost.RunUntil(() => content.text.EndsWith("谢谢伍博士！"), 5f));
            // The first speaker's Huff must be off once the second speaker's line is showing.
            Assert.False(huff.activeSelf);
            EngineHost.RunFor(0.2f);
            ClickAt(new Vector2(5, 5));
            var crackers = GameObject.Find("Firecrackers").transform;
            // most keeps the largest number of crackers active in any one frame while waiting for
            // the question panel's title; at least one must show.
            int most = 0;
            Assert.True(EngineHost.RunUntil(() =>
            {
                int shown = 0;
                foreach (Transform c in crackers) if (c.gameObject.activeSelf) shown++;
                most = Mathf.Max(most, shown);
                return GameObject.Find("Title") != null && GameObject.Find("Title").GetComponent<Text>().text == "简答题";
            }, 8f));
            Assert.True(most >= 1);
            EngineHost.RunFor(0.5f);
            ClickAt(Center((RectTransform)GameObject.Find("Answer").transform));
            // The click on Answer focuses the field before typing, and a frame passes so the field
            // takes the text before Submit is clicked.
            Input.Type("不畏艰险");
            EngineHost.Frame();
            ClickAt(Center((RectTransform)GameObject.Find("Submit").transform));
            Assert.True(EngineHost.RunUntil(() => next, 2f));
        }
    }
}
