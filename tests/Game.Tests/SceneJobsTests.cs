/*
 * Plays single scenes of the example game end to end against a lab server process that each test
 * instance starts. Progress comes only from clicks, held keys and simulated time. It is judged by
 * what text is on screen, which scene is active and which records the server printed. The
 * constructor points the game's data at the server's StreamingAssets copy, clears the client's
 * static state and registers the example's prefabs and scenes before any test loads a scene. The
 * private helpers act as a player would: they click named objects once they can be clicked, click
 * through dialogs, walk with a held key and answer a question to reach the next scene.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The story's scenes as the example builds them, played with mouse and keys against the lab-server stand-in.</summary>
    public class SceneJobsTests : EngineTest
    {
        /// <summary>
        /// The field initializer runs before the constructor body, so the server is already
        /// listening when the game is pointed at it.
        /// </summary>
        private readonly LabServerProcess lab = new LabServerProcess("wu:1910");

        public SceneJobsTests()
        {
            lab.PointGameAtServer();
            LabServerProcess.ResetClient();
            Prefabs.Register();
            Scenes.Register();
        }

        public override void Dispose()
        {
            lab.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// A text counts as shown only when it contains the text, is nearly opaque (alpha above
        /// 0.99, so text that is still fading does not count) and Program.Visible accepts its
        /// transform.
        /// </summary>
        private static bool Shown(string text) => UnityEngine.Object.FindObjectsOfType<Text>().Any(t => t.text.Contains(text) && t.color.a > 0.99f && Program.Visible(t.transform));

        private static void Click(string name)
        {
            // ScreenPoint gives no value when the named object cannot be clicked; the assertion
            // turns that into a failure that names the object.
            var point = Program.ScreenPoint(name);
            Assert.True(point.HasValue, name + " cannot be clicked");
            ClickAt(point.Value);
        }

        /// <summary>Clicks an empty corner every half second, as a player clicks through dialogs and texts, until the condition holds.</summary>
        private static bool ClickThrough(Func<bool> condition, float timeout)
        {
            // Each pass runs the engine for up to half a second and clicks the corner at (5,5)
            // only if the condition still fails. A 30 second timeout allows up to 60 passes.
            for (float waited = 0; waited < timeout; waited += 0.5f)
            {
                if (EngineHost.RunUntil(condition, 0.5f)) return true;
                ClickAt(new Vector2(5, 5));
            }
            // One last check after the loop, because the final click may have met the condition.
            return condition();
        }

        /// <summary>
        /// Gives the server up to 5 seconds of engine time to print a line containing the text.
        /// </summary>
        private bool ServerPrinted(string text) => EngineHost.RunUntil(() => lab.Received(text).Any(), 5f);

        private static bool Loaded(int scene) => EngineHost.ActiveSceneIndex == scene;

        /// <summary>Clicks an object once it can be clicked, as the player does when the game asks for it.</summary>
        private static void ClickWhenShown(string name)
        {
            // Waits up to 10 seconds for the object to become clickable, then lets 0.3 s more run
            // before clicking.
            Assert.True(EngineHost.RunUntil(() => Program.ScreenPoint(name).HasValue, 10f), name + " never showed");
            EngineHost.RunFor(0.3f);
            Click(name);
        }

        /// <summary>Clicks an object once the game has recorded the step that asks for it.</summary>
        private void ClickWhenAsked(string step, string name)
        {
            // The awaited server line has the form message=<step> judge=T, e.g. message=取出女尸肋骨
            // judge=T.
            Assert.True(ServerPrinted("message=" + step + " judge=T"), step);
            ClickWhenShown(name);
        }

        /// <summary>Clicks through to the question, answers with the first option (wrong answers then continue) and waits for the next scene.</summary>
        private void AnswerThenNextScene(int scene)
        {
            // Clicks through for up to 30 seconds until the Submit button can be clicked.
            Assert.True(ClickThrough(() => Program.ScreenPoint("Submit").HasValue, 30f));
            EngineHost.RunFor(1f);
            Click("选项A");
            Click("Submit");
            EngineHost.RunFor(0.2f);
            // Continue can appear after the 0.2 s following Submit; it is clicked only when it is
            // present, so either outcome of 选项A goes on.
            if (Program.ScreenPoint("Continue").HasValue) Click("Continue");
            // Success means the active scene index is scene + 1, e.g. 4 after
            // AnswerThenNextScene(3).
            Assert.True(ClickThrough(() => Loaded(scene + 1), 10f));
        }

        private void Walk(KeyCode key, Func<bool> until, float timeout = 5f)
        {
            // The key stays held while the engine runs toward the condition. It is released and
            // one frame is run before the assertion, so a timeout does not leave the key down.
            Input.PressKey(key);
            bool reached = EngineHost.RunUntil(until, timeout);
            Input.ReleaseKey(key);
            EngineHost.Frame();
            Assert.True(reached, "walking with " + key);
        }

        [Fact]
        public void ArrivalLeadsThroughTheWalkAndDialogToQuestionOne()
        {
            EngineHost.LoadScene(3);
            // The walking prompt may take up to 15 seconds to appear after scene 3 loads.
            Assert.True(EngineHost.RunUntil(() => Shown("按 W A S D"), 15f));
            Click("WASD");
            Assert.True(FirstPersonController.Instance.isActiveAndEnabled);
            Walk(KeyCode.W, () => Shown("第1句对白"));
            AnswerThenNextScene(3);
            // A single matching record shows the station step was reported once and not repeated.
            Assert.Single(lab.Received("message=在火车站，伍连德和接站人员对话 judge=T"));
            Assert.Single(lab.Received("到达疫区"));
        }

        [Fact]
        public void InnOpensItsDoorsWalksInClosesThemAndAsksQuestionTwo()
        {
            EngineHost.LoadScene(4);
            Assert.True(ClickThrough(() => Shown("请转身关闭屋门"), 30f));
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<HuffEffect>());
            var block = GameObject.Find("挡板").GetComponent<BoxCollider>();
            Assert.True(ClickThrough(() => FirstPersonController.Instance.isActiveAndEnabled, 5f));
            // The blocking collider on 挡板 stays enabled until both doors are clicked, and must
            // then turn off within 3 seconds.
            Assert.True(block.enabled);
            ClickWhenShown("屋门1");
            ClickWhenShown("屋门2");
            Assert.True(EngineHost.RunUntil(() => !block.enabled, 3f));
            Walk(KeyCode.W, () => Shown("第1句对白"));
            AnswerThenNextScene(4);
            Assert.Single(lab.Received("进入客栈观察尸体"));
        }

        [Fact]
        public void CorpseIsOpenedWithTheRightToolOnly()
        {
            EngineHost.LoadScene(5);
            // Walks forward until the scene switches first-person control off.
            Walk(KeyCode.W, () => !FirstPersonController.Instance.isActiveAndEnabled);
            // 镊子 is picked first: its text appears and Yes dismisses it. Only after that is 手术刀
            // picked, and its three steps follow.
            ClickWhenShown("镊子");
            Assert.True(EngineHost.RunUntil(() => Shown("这是镊子"), 3f));
            ClickWhenShown("Yes");
            Assert.True(EngineHost.RunUntil(() => !Program.ScreenPoint("Yes").HasValue, 3f));
            ClickWhenShown("手术刀");
            // Each part is clicked only after the server has recorded the step that asks for it,
            // so the cut, ribs and lung go in recorded order.
            ClickWhenAsked("使用手术刀划开女尸胸腔", "blade");
            ClickWhenAsked("取出女尸肋骨", "ribs");
            ClickWhenAsked("取出女尸肺部", "lung");
            Assert.True(ClickThrough(() => Loaded(6), 30f));
        }

        [Fact]
        public void BloodIsTakenDroppedCoveredAndObserved()
        {
            EngineHost.LoadScene(6);
            Walk(KeyCode.W, () => !FirstPersonController.Instance.isActiveAndEnabled);
            ClickWhenAsked("用注射器抽取女尸血液", "syringe");
            ClickWhenAsked("将注射器中的血液滴在载玻片上", "syringe_glass");
            ClickWhenAsked("使用盖玻片盖好载玻片", "cover");
            ClickWhenAsked("将载玻片放在显微镜下", "Slide");
            // After the slide step, the microscope text must show within 10 seconds.
            Assert.True(EngineHost.RunUntil(() => Shown("鼠疫杆菌"), 10f));
            Assert.True(ClickThrough(() => Loaded(7), 30f));
            // Exactly one record of the discovery step must exist once scene 7 is reached.
            Assert.Single(lab.Received("message=伍连德发现疫情原因 judge=T"));
        }

        [Fact]
        public void MouseDialogPlaysAtTheBench()
        {
            EngineHost.LoadScene(7);
            Walk(KeyCode.W, () => Shown("第1句对白"));
            // Scene 7 needs only the walk to its first dialog line, then up to 30 seconds of
            // click-through to scene 8.
            Assert.True(ClickThrough(() => Loaded(8), 30f));
        }

        [Fact]
        public void TelegraphIsTypedWithSpaceThenQuestionFour()
        {
            EngineHost.LoadScene(8);
            EngineHost.RunFor(0.5f);
            // Half a second in, first-person control is still off, and the first corner click
            // turns it on.
            Assert.False(FirstPersonController.Instance.enabled);
            ClickAt(new Vector2(5, 5));
            Assert.True(FirstPersonController.Instance.enabled);
            Walk(KeyCode.W, () => Shown("只有焚烧才能断绝病源"));
            ClickAt(new Vector2(5, 5));
            var content = GameObject.Find("电文").GetComponent<Text>();
            Assert.True(EngineHost.RunUntil(() => Shown("按空格键发送电报"), 10f));
            // Space is pressed at most 20 times, 0.4 s apart, and pressing stops once the telegram
            // text is complete; the assertion after the loop catches a text that never completes.
            for (int presses = 0; presses < 20 && content.text != "奏请准予焚烧疫尸以绝病源"; presses++)
            {
                PressKey(KeyCode.Space);
                EngineHost.RunFor(0.4f);
            }
            Assert.Equal("奏请准予焚烧疫尸以绝病源", content.text);
            AnswerThenNextScene(8);
            Assert.Single(lab.Received("发电报请求许可焚烧尸体"));
        }

        [Fact]
        public void BodiesAreBurnedAfterMasksKeroseneAndTorchThenQuestionFive()
        {
            EngineHost.LoadScene(9);
            // The mask must be recorded and clicked, and 戴上口罩 confirmed, before the kerosene step
            // is expected on the server.
            ClickWhenAsked("伍连德戴防护口罩", "口罩");
            ClickWhenShown("戴上口罩");
            Assert.True(ServerPrinted("message=工人往尸体堆上倒煤油 judge=T"));
            var worker = GameObject.Find("点火工人").GetComponent<Animator>();
            // The torch is clicked up to 20 times, half a second apart, until the lighting
            // worker's walk flag is on.
            for (int tries = 0; tries < 20 && !worker.GetBool("walk"); tries++)
            {
                Click("torch");
                EngineHost.RunFor(0.5f);
            }
            Assert.True(worker.GetBool("walk"));
            AnswerThenNextScene(9);
            Assert.Single(lab.Received("防疫处理：焚烧尸体"));
        }

        [Fact]
        public void ReleaseNoticeLeadsToTheStreet()
        {
            EngineHost.LoadScene(10);
            Assert.True(EngineHost.RunUntil(() => Shown("解除隔离"), 5f));
            ClickAt(new Vector2(5, 5));
            // Only one second is allowed: the click on the notice must load scene 11 almost at
            // once, and the server must record the release.
            Assert.True(EngineHost.RunUntil(() => Loaded(11), 1f));
            Assert.True(ServerPrinted("解除隔离"));
        }

        [Fact]
        public void TravellersTalkInBubblesInOrderAfterAClickThenLeave()
        {
            EngineHost.LoadScene(3);
            Assert.True(EngineHost.RunUntil(() => Shown("按 W A S D"), 15f));
            Click("WASD");
            Walk(KeyCode.D, () => Shown("点击旅客"));
            Assert.False(FirstPersonController.Instance.enabled);
            // Clicks 旅客1 up to 10 times, 0.3 s apart, until the first bubble line shows.
            for (int tries = 0; tries < 10 && !Shown("听说哈尔滨"); tries++)
            {
                Click("旅客1");
                EngineHost.RunFor(0.3f);
            }
            Assert.True(Shown("听说哈尔滨"));
            // The bubbles come one at a time: the reply is absent while the first line shows, and
            // the first line is gone once the reply has appeared.
            Assert.False(Shown("是啊"));
            Assert.True(EngineHost.RunUntil(() => Shown("是啊，死了好多人"), 3f));
            Assert.False(Shown("听说哈尔滨"));
            var travellers = new[] { GameObject.Find("旅客1").transform, GameObject.Find("旅客2").transform };
            // Both travellers then walk off past world x of 6. Afterwards first-person control is
            // back and the click hint is gone.
            Assert.True(EngineHost.RunUntil(() => travellers.All(t => t.position.x > 6), 5f));
            Assert.True(FirstPersonController.Instance.enabled);
            Assert.False(Shown("点击旅客"));
        }

        [Fact]
        public void AssistantTurnsToItsPoseWhenItArrives()
        {
            EngineHost.LoadScene(3);
            Assert.True(EngineHost.RunUntil(() => Shown("按 W A S D"), 15f));
            var assistant = UnityEngine.Object.FindObjectOfType<AssistantRotate>().GetComponent<NavFinding>();
            Click("WASD");
            Assert.True(EngineHost.RunUntil(() => assistant.IsTargeted, 10f));
            // On arrival the yaw must not already be 180, so the later turn can be seen.
            Assert.NotEqual(180f, assistant.transform.eulerAngles.y, 0);
            // Mathf.DeltaAngle wraps the difference into -180..180, so 179.95 and -179.95 both
            // count as within 0.1° of 180.
            Assert.True(EngineHost.RunUntil(() => Mathf.Abs(Mathf.DeltaAngle(assistant.transform.eulerAngles.y, 180)) < 0.1f, 1f));
        }

        [Fact]
        public void MaskBoxOpensAndClosesWithTheMaskPanel()
        {
            EngineHost.LoadScene(9);
            var lid = GameObject.Find("口罩箱").GetComponent<Animator>();
            ClickWhenAsked("伍连德戴防护口罩", "口罩");
            // Reaching the mask step sets the lid's Open flag; putting the mask on sets Close and
            // clears Open.
            Assert.True(lid.GetBool("Open"));
            ClickWhenShown("戴上口罩");
            Assert.True(lid.GetBool("Close"));
            Assert.False(lid.GetBool("Open"));
        }

        [Fact]
        public void BookAndYearPanelAreDraggedWithTheMouse()
        {
            EngineHost.LoadScene(12);
            EngineHost.RunFor(1.2f);
            var cam = Camera.main;
            var book = GameObject.Find("书").transform;
            var panel = GameObject.Find("年份").transform;
            Vector2 bookOnScreen = cam.WorldToScreenPoint(book.position), panelAt = panel.position;
            Vector2 onBook = Program.ScreenPoint("书").Value, onPanel = Program.ScreenPoint("年份").Value;
            // The book is dragged 200 px right and the panel by (-300,-100). Each must end up
            // moved by 90% of its drag: 180 px, and (-270,-90).
            DragMouse(onBook, onBook + new Vector2(200, 0));
            DragMouse(onPanel, onPanel + new Vector2(-300, -100));
            AssertNear(bookOnScreen + new Vector2(180, 0), (Vector2)cam.WorldToScreenPoint(book.position), 0.5f);
            // The book stays on the z=0 plane while it is dragged.
            Assert.Equal(0f, book.position.z, 3);
            AssertNear(panelAt + new Vector2(-270, -90), panel.position, 0.5f);
        }

        [Fact]
        public void LineEndAndItsMarkerFollowTheBook()
        {
            EngineHost.LoadScene(12);
            EngineHost.RunFor(0.1f);
            var draw = UnityEngine.Object.FindObjectOfType<DrawLine>();
            var line = (Vectrosity.VectorLine)EngineHost.GetField(draw, "line");
            var marker = UnityEngine.Object.FindObjectOfType<LineControlPoint>().transform;
            var book = GameObject.Find("书").transform;
            // The book is moved directly, not dragged. One frame later the line's last drawn point
            // and the control-point marker must both sit at the book's screen position, and the
            // first point at the year panel.
            book.position += new Vector3(1, 0.5f, 0);
            EngineHost.Frame();
            Vector2 end = Camera.main.WorldToScreenPoint(book.position);
            AssertNear(end, line.drawnPoints[line.drawnPoints.Length - 1]);
            AssertNear(end, marker.position);
            AssertNear(GameObject.Find("年份").transform.position, line.drawnPoints[0]);
        }
    }
}
