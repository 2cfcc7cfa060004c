/*
 * Checks how the game exchanges data with the lab platform. This covers fetching and verifying
 * users, posting experiment start, records, scores and screenshots, opening platform pages, and
 * loading StreamingAssets text, sprites, audio and choice questions. Each test instance owns a
 * LabServerProcess; the constructor points the game at it and resets the client, and Dispose
 * closes it before the base teardown. Assertions read what the server received through Received,
 * mostly after RunUntil has waited for it. Scenes and prefabs are registered as EngineHost
 * builders, and their children carry the names the tests later find and click.
 */
using System;
using System.IO;
using System.Linq;
using GarreBex.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game's reports to the lab platform and its StreamingAssets data, against the lab-server stand-in.</summary>
    public class LabPlatformTests : EngineTest
    {
        private readonly LabServerProcess lab = new LabServerProcess("wu:1910");

        public LabPlatformTests()
        {
            // Before each test the game targets this server and the client state is reset, so user
            // data left in U3DToWebGL by an earlier test does not carry over.
            lab.PointGameAtServer();
            LabServerProcess.ResetClient();
        }

        public override void Dispose()
        {
            lab.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Waits up to timeout seconds of engine time for any received entry that matches text.
        /// </summary>
        private bool ServerPrinted(string text, float timeout = 5f) => EngineHost.RunUntil(() => lab.Received(text).Any(), timeout);

        /// <summary>The start screen: an overlay canvas with the start button and a button tip.</summary>
        private static Button StartScreen()
        {
            var canvas = NewCanvas();
            NewUI<Image>("Tip", canvas.transform).gameObject.AddComponent<BtnTip>();
            NewUI<Text>("Text", GameObject.Find("Tip").transform);
            var start = NewButton("Start", canvas.transform);
            start.gameObject.AddComponent<ExpStartBtn>();
            return start;
        }

        [Fact]
        public void StartScreenFetchesTheUserAndPostsExpStart()
        {
            bool next = false;
            EngineHost.RegisterScene(0, "Start", () => StartScreen());
            EngineHost.RegisterScene(1, "Intro", () => next = true);
            EngineHost.LoadScene(0);
            // On load the start screen fetches the user; with nobody signed in this returns guest,
            // flagged as a temporary user.
            Assert.True(EngineHost.RunUntil(() => U3DToWebGL.UserName == "guest", 5f));
            Assert.True(U3DToWebGL.IsTempUser);
            ClickAt(Center((RectTransform)GameObject.Find("Start").transform));
            Assert.True(EngineHost.RunUntil(() => next, 5f));
            // The click posts ExpStart exactly once for that user before build index 1 loads.
            Assert.Single(lab.Received("POST /ExpStart.ashx username=guest"));
            // StartDate begins with today's date in yyyyMMdd form.
            Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), U3DToWebGL.StartDate.Substring(0, 8));
        }

        [Fact]
        public void StartWithoutNetworkStillMovesOn()
        {
            // With the server disposed every request fails. The user name stays null, yet the
            // start button still moves on and StartDate is never set.
            lab.Dispose();
            bool next = false;
            EngineHost.RegisterScene(0, "Start", () => StartScreen());
            EngineHost.RegisterScene(1, "Intro", () => next = true);
            EngineHost.LoadScene(0);
            EngineHost.RunFor(1f);
            Assert.Null(U3DToWebGL.UserName);
            ClickAt(Center((RectTransform)GameObject.Find("Start").transform));
            Assert.True(EngineHost.RunUntil(() => next, 2f));
            Assert.Null(U3DToWebGL.StartDate);
        }

        private static GameObject InputNamed(string name, Transform parent, Vector3 position)
        {
            var field = NewUI<Image>(name, parent, 200, 40).gameObject.AddComponent<InputField>();
            field.transform.localPosition = position;
            field.textComponent = NewUI<Text>("Text", field.transform);
            return field.gameObject;
        }

        [Fact]
        public void LoginPanelVerifiesTheTypedUser()
        {
            lab.ConnectClient();
            EngineHost.RegisterResource("Prefabs/Login Panel", EngineHost.BuildAsset(() =>
            {
                var panel = new GameObject("Login Panel", typeof(RectTransform), typeof(Image));
                ((RectTransform)panel.transform).sizeDelta = new Vector2(600, 400);
                InputNamed("UserName", panel.transform, new Vector3(0, 100, 0));
                InputNamed("Password", panel.transform, new Vector3(0, 0, 0));
                NewButton("Login", panel.transform).transform.localPosition = new Vector3(0, -100, 0);
                NewUI<Text>("Tip", panel.transform).transform.localPosition = new Vector3(0, -170, 0);
                panel.AddComponent<LoginPanel>();
                return panel;
            }));
            var canvas = NewCanvas();
            NewUI<Image>("BtnTip", canvas.transform).gameObject.AddComponent<BtnTip>();
            NewUI<Text>("Text", GameObject.Find("BtnTip").transform);
            var login = NewButton("Login Button", canvas.transform);
            login.transform.localPosition = new Vector3(-800, 450, 0);
            login.gameObject.AddComponent<LoginBtn>();
            EngineHost.RunFor(0.1f);
            // Signed in as the platform's temporary user, the button first signs out.
            ClickAt(Center((RectTransform)login.transform));
            Assert.Equal("", U3DToWebGL.UserName);
            // The second click opens the login panel built from the registered prefab.
            ClickAt(Center((RectTransform)login.transform));
            EngineHost.RunFor(0.3f);

            // Clicks the named field to focus it, then types into it, with a frame after each
            // step.
            Action<string, string> type = (field, text) =>
            {
                ClickAt(Center((RectTransform)GameObject.Find(field).transform));
                EngineHost.Frame();
                Input.Type(text);
                EngineHost.Frame();
            };
            type("UserName", "wu");
            type("Password", "1911");
            ClickAt(Center((RectTransform)GameObject.Find("Login").transform));
            // The first attempt with 1911 is rejected: the tip text gets a message and no user is
            // set.
            Assert.True(EngineHost.RunUntil(() => GameObject.Find("Tip").GetComponent<Text>().text != "", 5f));
            Assert.Equal("", U3DToWebGL.UserName);

            ClickAt(Center((RectTransform)GameObject.Find("Password").transform));
            EngineHost.Frame();
            // Backspace turns 1911 into 191, and typing 0 makes it 1910, the password the server
            // check records below.
            PressKey(KeyCode.Backspace);
            type("Password", "0");
            ClickAt(Center((RectTransform)GameObject.Find("Login").transform));
            Assert.True(EngineHost.RunUntil(() => U3DToWebGL.UserName == "wu", 5f));
            Assert.Single(lab.Received("CheckUser.ashx username=wu password=1910"));
            string got = null;
            U3DToWebGL.GetUserName(name => got = name);
            Assert.True(EngineHost.RunUntil(() => got == "wu", 5f));
            // After a verified login the user is no longer temporary.
            Assert.False(U3DToWebGL.IsTempUser);
        }

        [Fact]
        public void RecordsAndScoresReachThePlatform()
        {
            // A Mac player reads the server address from PostUrl.json as a Windows one does.
            Application.Configure(RuntimePlatform.OSXPlayer, Path.GetDirectoryName(lab.StreamingAssets), lab.StreamingAssets);
            lab.ConnectClient();
            // A fixed start time makes the expected server lines exact.
            U3DToWebGL.StartDate = "20261213190000";
            U3DToWebGL.WriteExpRecord("划开女尸's胸腔", true);
            // The first record gets record_id 0, and the true judge flag is sent as T. The user is
            // guest because no one signed in.
            Assert.True(ServerPrinted("msg_type=step table=OprLogs user=guest start_time=20261213190000 record_id=0 message=划开女尸's胸腔 judge=T"));
            U3DToWebGL.InitIlabTime();
            U3DToWebGL.WriteIlab("解除隔离", "解除隔离", 600, 10, 8);
            // Record ids count up across record kinds, so the Ilab step that follows is 1.
            Assert.True(ServerPrinted("table=StepLogs user=guest start_time=20261213190000 record_id=1 message=解除隔离"));
            // No received entry contains m_sql.
            Assert.Empty(lab.Received("m_sql"));
            U3DToWebGL.AddScore(30);
            bool ended = false;
            U3DToWebGL.ExpEnd(() => ended = true);
            Assert.True(EngineHost.RunUntil(() => ended, 5f));
            // ExpEnd sends the added score of 30, with the user name and start time joined by $ as
            // userName.
            Assert.Single(lab.Received("RankInfo.ashx opr=End userName=guest$20261213190000 score=30 -> 30"));
            // ExpBreak appends its reason to the score after a $.
            U3DToWebGL.ExpBreak("断电");
            Assert.True(ServerPrinted("score=30$断电"));
        }

        [Fact]
        public void TakePicUploadsAPngScreenshot()
        {
            lab.ConnectClient();
            U3DToWebGL.UserName = "wu";
            U3DToWebGL.StartDate = "20261213190000";
            NewMainCamera();
            DllWraper.TakePic();
            // The upload is named from the user and the start time with a trailing 1.
            Assert.True(ServerPrinted("HandlerPic.ashx file=<wu_20261213190000_1.png"));
            var bytes = File.ReadAllBytes(Path.Combine(lab.Pictures, "wu_20261213190000_1.png"));
            var tex = new Texture2D(2, 2);
            Assert.True(tex.LoadImage(bytes));
            // The uploaded file decodes as an image as wide as the screen.
            Assert.Equal(Screen.width, tex.width);
        }

        [Fact]
        public void PlatformPagesOpenAtTheServersAddress()
        {
            lab.ConnectClient();
            U3DToWebGL.UserName = "wu";
            U3DToWebGL.StartDate = "1";
            U3DToWebGL.OpenReport();
            U3DToWebGL.OpenQuiz();
            U3DToWebGL.OpenExpData_Self();
            U3DToWebGL.OpenExpRecord_Self();
            Assert.Equal(new[]
            {
                lab.Url + "/report/report.aspx?user=wu&time=1",
                lab.Url + "/quiz/quiz_2.aspx?user=wu",
                lab.Url + "/SubPage_Student/ExpData_Self.aspx?stu=wu&stime=1",
                lab.Url + "/Subpage_Student/ExpRecord_Self.aspx?stu=wu&stime=1"
            }, Application.OpenedUrls);
        }

        [Fact]
        public void StreamingAssetsLoadAsStringSpriteAndAudio()
        {
            var png = new Texture2D(3, 2);
            png.SetPixel(0, 0, Color.red);
            // A 3 by 2 PNG with a red corner pixel is written so the sprite load can be checked by
            // size and colour.
            File.WriteAllBytes(Path.Combine(lab.StreamingAssets, "red.png"), png.EncodeToPNG());
            Sprite sprite = null;
            AudioClip clip = null;
            bool missingDone = false;
            U3DToWebGL.LoadSpriteFromStreamingAssets("red.png", s => sprite = s);
            U3DToWebGL.LoadAudioFromStreamingAssets("Audios/背景音乐.ogg", c => clip = c);
            // A missing file reaches the callback as an empty string.
            U3DToWebGL.LoadStringFromStreamingAssets("Jsons/Missing.json", s => missingDone = s == "");
            Assert.True(EngineHost.RunUntil(() => sprite != null && clip != null && missingDone, 5f));
            Assert.Equal(3, sprite.texture.width);
            Assert.Equal(Color.red, sprite.texture.GetPixel(0, 0));
            Assert.Equal(2f, clip.length, 1);
        }

        [Fact]
        public void BackgroundMusicLoadsPlaysAndFollowsItsSettings()
        {
            var effect = new GameObject("Effect", typeof(AudioSource)).GetComponent<AudioSource>();
            // AudioManager creates a Bg Music object and starts the loaded music without further
            // calls.
            new GameObject("Audio").AddComponent<AudioManager>();
            Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectsOfType<AudioSource>().Any(a => a.isPlaying), 5f));
            var music = GameObject.Find("Bg Music").GetComponent<AudioSource>();
            Assert.Equal("背景音乐", music.clip.name);
            AudioManager.SetBgMusicVolume(0.5f);
            Assert.Equal(0.5f, music.volume);
            AudioManager.SetBgMusicState(false);
            Assert.False(music.isPlaying);
            // With sound off, setting the volume leaves effects at 0; turning sound on again
            // applies the stored 0.6.
            AudioManager.SetSoundState(false);
            AudioManager.SetSoundVolume(0.6f);
            Assert.Equal(0f, effect.volume);
            AudioManager.SetSoundState(true);
            Assert.Equal(0.6f, effect.volume);
        }

        [Fact]
        public void AnsweredQuestionIsJudgedAndWrittenAsExpData()
        {
            EngineHost.RegisterResource("Prefabs/Question Panel", EngineHost.BuildAsset(QuestionPanel));
            CommonUI(NewCanvas());
            // Questions load asynchronously, so the test waits until all 5 are counted.
            ChoiceLoader.Init();
            Assert.True(EngineHost.RunUntil(() => ChoiceLoader.QuestionCount == 5, 5f));

            bool submitted = false;
            bool? passed = null;
            string[] judged = null;
            // onJudge captures the pass flag and an array of the right answers followed by the
            // user's answers.
            ChoiceQuestion.Instance.onJudge = (title, right, user, pass) => { passed = pass; judged = right.Concat(user).ToArray(); };
            ChoiceQuestion.Instance.ShowQuestion(2, () => submitted = true);
            EngineHost.RunFor(0.5f);
            Assert.Equal("多选题", GameObject.Find("Title").GetComponent<Text>().text);
            Action<string> click = n => ClickAt(Center((RectTransform)GameObject.Find(n).transform));
            click("Option0");
            click("Option2");
            click("Submit");
            Assert.False(passed);
            // A wrong answer shows the right answers and waits for Continue before calling the
            // submit callback.
            Assert.False(submitted);
            Assert.StartsWith("错误", GameObject.Find("RightAnswers").GetComponent<Text>().text);
            click("Continue");
            Assert.True(submitted);
            // The ExpData value joins the question, right answers and user answers with &&, and
            // separates the answers inside each group with $.
            Assert.True(ServerPrinted("data_name=选择题 data_value=进入疫区客栈前，应当采取哪些防护措施？&&佩戴口罩$与病人保持距离$消毒双手和衣物&&佩戴口罩$聚集围观"));

            submitted = false;
            ChoiceQuestion.Instance.ShowQuestion(1, () => submitted = true);
            EngineHost.RunFor(0.5f);
            Assert.Equal("单选题", GameObject.Find("Title").GetComponent<Text>().text);
            click("Option1");
            // Two clicks on the single-choice question leave one submitted answer, and it matches
            // the right one.
            click("Option0");
            click("Submit");
            Assert.True(passed);
            Assert.True(submitted);
            Assert.Equal(new[] { "呼吸道飞沫", "呼吸道飞沫" }, judged);
            Assert.Equal("", GameObject.Find("RightAnswers").GetComponent<Text>().text);
            // After one wrong answer and one right answer the score reads 10.
            Assert.Equal(10, U3DToWebGL.Score);
        }
        [Fact]
        public void EmptyQuestionFileLeavesAnEmptyQuestionSet()
        {
            // An empty question file yields a group whose questionDatas is null, not a null group.
            File.WriteAllText(Path.Combine(lab.StreamingAssets, "Jsons", "ChoiceQuestion.json"), "");
            QuestionDataGroup questions = null;
            U3DToWebGL.LoadChoiceQuestions(group => questions = group);
            Assert.True(EngineHost.RunUntil(() => questions != null, 5f));
            Assert.Null(questions.questionDatas);
        }
    }
}
