/*
 * Bridges the experiment and a web platform. It loads JSON, text, images, audio and asset bundles
 * through SimpleWebRequest, posts login, start, step, data, score and image uploads to .ashx
 * handlers under url_Prefix, and opens platform pages. The prefix comes from Application.dataPath
 * in WebGL, or from PostUrl.json read in Awake on desktop, and GetUserName queues itself on
 * onHostKnown until then. Static state (user, StartDate, id, token, Score, recordID) is shared by
 * all calls, and ExpStart sets the StartDate that later records, uploads and links carry. Instance
 * work runs on a component that GetInstance finds or creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Runtime.InteropServices;

public class U3DToWebGL : MonoBehaviour
{
    // 功能: 打开网址
    [DllImport("__Internal", EntryPoint = "OpenUrlInternal")]
    private static extern void OpenUrlInternal(string str);
    
    //参数1:选择器，选择要赋值或变更的元素。
    //参数2:待赋或变更的值。
    [DllImport("__Internal", EntryPoint = "ChangeValue")]
    private static extern void ChangeValue(string element, string str);

    /// <summary>
    /// "__Internal" imports bind to JavaScript functions linked into a WebGL build, so they can
    /// only be called in that player, which is why OpenUrl checks the platform first.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "ChangeInnerText")]
    private static extern void ChangeInnerText(string element, string str);

    [DllImport("__Internal", EntryPoint = "GetElement")]
    private static extern string GetElement(string element);

    [DllImport("__Internal", EntryPoint = "ClickElement")]
    private static extern void ClickElement(string element);

    [DllImport("__Internal", EntryPoint = "PrintFloatArray")]
    private static extern void PrintFloatArray(float[] array, int size );

    [DllImport("__Internal", EntryPoint = "AddNumbers")]
    private static extern int AddNumbers(int x, int y);

    [DllImport("__Internal", EntryPoint = "StringReturnValueFunction")]
    private static extern string StringReturnValueFunction();

    [DllImport("__Internal", EntryPoint = "BindWebGLTexture")]
    private static extern void BindWebGLTexture(int texture);

    [DllImport("__Internal")]
    private static extern void OpenWindow(string str);

    private static string expName = string.Empty;
    private static string taskType = "自由";

    // 用户名
    private static string userName;

    public static string StartDate { get; set; }
    public static bool IsTempUser { get; private set; }

    // 断网标记
    private static bool noNetwork;

    /// <summary>
    /// One counter is shared by WriteExpRecord and WriteIlab. Each record takes the current value
    /// and advances it, and ClearDatas resets it to 0.
    /// </summary>
    private static int recordID = 0;
    /// <summary>
    /// Holds milliseconds since the Unix epoch at the start of the current ilab step. InitIlabTime
    /// sets it, and WriteIlab moves it to each step's end.
    /// </summary>
    private static long startTime_ilab = 0;
    /// <summary>
    /// id and token are filled only when GetUser.ashx returns more than two fields. A non-empty
    /// token makes UploadResultToWeb append both to the userName field.
    /// </summary>
    private static string id;
    private static string token;

    public static event System.Action<string> onUserNameChange;
    public static event System.Action<string> onLogin;
    public static event System.Action onLogout;

    public static float Score { get; private set; }

    // 用户名
    public static string UserName
    {
        get { return userName; }
        set
        {
            // onLogin fires only on empty-to-filled and onLogout only on filled-to-empty, before
            // the field changes, so their handlers still read the old name. onUserNameChange fires
            // on every set, even an unchanged one. For example, null→"a" fires onLogin then
            // onUserNameChange, while "a"→"b" fires only onUserNameChange.
            if (string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(value))
            {
                onLogin.InvokeGracefully(value);
            }
            else if (!string.IsNullOrEmpty(userName) && string.IsNullOrEmpty(value))
            {
                onLogout.InvokeGracefully();
            }
            userName = value;
            onUserNameChange.InvokeGracefully(value);
        }
    }

    // Windows环境下的Host地址，从Jsons/PostUrl.json中读取
    private static string url_Prefix_exe = string.Empty;
    /// <summary>
    /// Holds callbacks queued by GetUserName while the desktop host is unknown. Awake runs them
    /// once and clears them after PostUrl.json is parsed.
    /// </summary>
    private static event Action onHostKnown;

    // WebGL环境
    private static string url_Prefix
    {
        get
        {
            // In WebGL the prefix is the path Unity reports for the player's data. Elsewhere it
            // stays empty until Awake has read PostUrl.json.
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                return Application.dataPath;
            }
            else
            // win/Mac环境
            {
                return url_Prefix_exe;
            }
        }
    }

    public static void LoadChoiceQuestions(Action<QuestionDataGroup> onQuestionsDownloaded)
    {
        U3DToWebGL.LoadChoiceQuestionsImpl("ChoiceQuestion.json", onQuestionsDownloaded);
    }

    public static void LoadChoiceQuestions(string jsonFile, Action<QuestionDataGroup> onQuestionsDownloaded)
    {
        U3DToWebGL.LoadChoiceQuestionsImpl(jsonFile, onQuestionsDownloaded);
    }

    private static void LoadChoiceQuestionsImpl(string jsonFile, Action<QuestionDataGroup> onQuestionsDownloaded)
    {
        LoadStringFromStreamingAssets("Jsons/" + jsonFile, delegate (string value)
        {
            QuestionDataGroup dataGroup = JsonUtility.FromJson<QuestionDataGroup>(value);
            // When parsing yields null, the callback gets an empty group instead, so it never
            // receives null from this path.
            if (dataGroup == null)
            {
                if (onQuestionsDownloaded != null)
                {
                    onQuestionsDownloaded(new QuestionDataGroup());
                }
                return;
            }

            if (onQuestionsDownloaded != null)
            {
                onQuestionsDownloaded(dataGroup);
            }
        });
    }
    
    public static void LoadDialogContents(Action<WebDataGroup2> onDialogContentsDownloaded)
    {
        U3DToWebGL.LoadDialogContentsImpl("DialogContent.json", onDialogContentsDownloaded);
    }

    public static void LoadDialogContents(string jsonFile, Action<WebDataGroup2> onDialogContentsDownloaded)
    {
        U3DToWebGL.LoadDialogContentsImpl(jsonFile, onDialogContentsDownloaded);
    }

    private static void LoadDialogContentsImpl(string jsonFile, Action<WebDataGroup2> onDialogContentsDownloaded)
    {
        LoadStringFromStreamingAssets("Jsons/" + jsonFile, delegate (string value)
        {
            WebDataGroup2 dataGroup = JsonUtility.FromJson<WebDataGroup2>(value);
            // Same rule as for questions: a null parse is replaced with an empty WebDataGroup2.
            if (dataGroup == null)
            {
                if (onDialogContentsDownloaded != null)
                {
                    onDialogContentsDownloaded(new WebDataGroup2());
                }
                return;
            }

            if (onDialogContentsDownloaded != null)
            {
                onDialogContentsDownloaded(dataGroup);
            }
        });
    }

    /// <summary>
    /// Numbers images uploaded in a session. ClearDatas resets it, so file names restart at _1.
    /// </summary>
    private static int count_img = 0;


    public static void AddScore(float score)
    {
        U3DToWebGL.Score += score;
    }

    public static void SetScore(float score)
    {
        U3DToWebGL.Score = score;
    }

    /// <summary>
    /// Resets score and both counters but keeps user, StartDate, id and token.
    /// </summary>
    public static void ClearDatas()
    {
        U3DToWebGL.Score = 0;
        count_img = 0;
        recordID = 0;
    }


    private void PingHost()
    {
        // url_Prefix_exe must already hold an absolute URL. Only its host is pinged, and the
        // result sets noNetwork, which ExpStart checks.
        var uri = new Uri(url_Prefix_exe);
        noNetwork = !PingTool.Ping(uri.Host);

        Debuger.Log(url_Prefix_exe, uri.Host, "Net Status: " + (!noNetwork).ToString());
    }

    // 从服务器获取当前连接名
    public static void GetUserName(Action<string> onGetComplete)
    {
        // On Windows the host address is read from PostUrl.json after Awake; the fetch waits for it.
        if (string.IsNullOrEmpty(url_Prefix))
        {
            // Re-runs itself once Awake publishes the host. GetInstance makes sure a component
            // exists so that Awake actually runs.
            onHostKnown += () => GetUserName(onGetComplete);
            GetInstance();
            return;
        }
        var postURL = url_Prefix + "/GetUser.ashx";

        SimpleWebRequest.Instance.Get(postURL, delegate (string stringValue)
        {
            try
            {
                // The reply is split on '$' into the temp-user flag, the name, then an optional id
                // and token. For example, "False$stu1$42$abc" gives IsTempUser false, UserName
                // stu1, id 42, token abc.
                string[] values = stringValue.Split(new string[] { U3DToWebGL.splitSmall }, StringSplitOptions.None);
                IsTempUser = bool.Parse(values[0]);
                UserName = values[1];
                if (values.Length>2)
                {
                    id = values[2];
                    token= values[3];
                    Debug.Log("userName: " + UserName + " / id: " + id);
                }
                

                onGetComplete.InvokeGracefully(UserName);
            }
            catch
            {
                // A reply that doesn't parse marks the session offline so ExpStart skips the
                // server. onGetComplete is not called in that case.
                noNetwork = true;
            }
        });
    }

    // 手动改变当前用户名
    public static void VerifyUser(string userName, string password, bool isLoginIlab, Action<bool> onVerifyComplete)
    {
        var formBodyData = new List<IMultipartFormSection>();
        formBodyData.Add(new MultipartFormDataSection("username", userName));
        formBodyData.Add(new MultipartFormDataSection("password", password));
        formBodyData.Add(new MultipartFormDataSection("ilab", isLoginIlab.ToString()));

        SimpleWebRequest.Instance.Post(U3DToWebGL.url_Prefix + "/CheckUser.ashx", formBodyData, delegate (string stringValue)
        {
            var pass = false;
            // TryParse leaves pass false for any non-boolean reply, so the name changes only on a
            // literal true and the callback gets false otherwise.
            bool.TryParse(stringValue, out pass);
            if (pass)
            {
                UserName = userName;
            }

            if (onVerifyComplete != null)
            {
                onVerifyComplete(pass);
            }
        });
    }

    // 实验开始时的提交
    public static void ExpStart(Action onStart)
    {
        // When offline, StartDate is left as it was and onStart runs at once.
        if (noNetwork)
        {
            Debuger.Log("ExpStart: noNetwork");
            onStart.InvokeGracefully();
            return;
        }

        var formBodyData = new List<IMultipartFormSection>();
        // When no user name is known, a single space is sent.
        formBodyData.Add(new MultipartFormDataSection("username", U3DToWebGL.UserName == null ? " " : U3DToWebGL.UserName));

        SimpleWebRequest.Instance.Post(U3DToWebGL.url_Prefix + "/ExpStart.ashx", formBodyData, delegate (string stringValue)
        {
            // The server's reply text itself becomes StartDate, which step records, data uploads,
            // image names and report links then carry.
            U3DToWebGL.StartDate = stringValue;
            onStart.InvokeGracefully();
        });
    }

    // 实验结束时的提交(实验完成)
    public static void ExpEnd(Action onEndComplete = null)
    {
        U3DToWebGL.UploadResultToWeb(null, onEndComplete);
    }

    // 实验结束时的提交（实验出错）
    public static void ExpBreak(string error)
    {
        U3DToWebGL.UploadResultToWeb(error, null);
    }

    // 实验成绩/结果提交
    private static void UploadResultToWeb(string reason, Action onEndComplete)
    {
        var formBodyData = new List<IMultipartFormSection>();
        formBodyData.Add(new MultipartFormDataSection("opr", "End"));
        // Without a token the field is name$date. With one it is name$date$id$token, for example
        // "stu1$D$42$abc".
        if (string.IsNullOrEmpty(token))
        {
            formBodyData.Add(new MultipartFormDataSection("userName", UserName + U3DToWebGL.splitSmall + StartDate));
        }
        else
        {
            formBodyData.Add(new MultipartFormDataSection("userName", UserName + U3DToWebGL.splitSmall + StartDate + U3DToWebGL.splitSmall + id + U3DToWebGL.splitSmall + token));
        }
        // Sends just the score on a normal end, or score$reason on a break. For example, Score 85
        // with reason "timeout" gives "85$timeout".
        string sendInfo = string.IsNullOrEmpty(reason) ? U3DToWebGL.Score.ToString() : U3DToWebGL.Score.ToString() + U3DToWebGL.splitSmall + reason;
        formBodyData.Add(new MultipartFormDataSection("score", sendInfo));

        SimpleWebRequest.Instance.Post(U3DToWebGL.url_Prefix + "/RankInfo.ashx", formBodyData, delegate (string stringValue)
        {
            Debug.Log("RankInfo Return: " + stringValue);
            onEndComplete.InvokeGracefully();
        });
    }
    
    public static void WriteExpRecord(string message,bool isTrue=true)
    {
        // Runs through a scene component so the desktop host lookup in Awake has been started.
        GetInstance().WriteExpRecordImpl(message, isTrue);
    }
    private void WriteExpRecordImpl(string message,bool isTrue)
    {
        //普通的交互写入方式
        // The values go as separate fields; the platform inserts them into OprLogs as SQL parameters.
        string judge = isTrue ? "T" : "F";
        var formBodyData = new List<IMultipartFormSection>();
        formBodyData.Add(new MultipartFormDataSection("msg_type", "step"));
        formBodyData.Add(new MultipartFormDataSection("table", "OprLogs"));
        AddValue(formBodyData, "exp_name", expName);
        AddValue(formBodyData, "user", U3DToWebGL.UserName);
        AddValue(formBodyData, "start_time", U3DToWebGL.StartDate);
        // Sends the current counter and then increments it, so the first record after ClearDatas
        // carries 0.
        AddValue(formBodyData, "record_id", recordID++);
        AddValue(formBodyData, "message", message);
        AddValue(formBodyData, "judge", judge);
        AddValue(formBodyData, "task_type", taskType);

        SimpleWebRequest.Instance.Post(U3DToWebGL.url_Prefix + "/RecordExpInfo.ashx", formBodyData, delegate (string stringValue)
        {
        });
    }

    // A form section can't be empty, so an empty value is left out and the platform stores it as empty.
    private static void AddValue(List<IMultipartFormSection> formBodyData, string name, object value)
    {
        // Only null or empty text is dropped. Numbers always stay, for example record_id 0 is sent
        // as "0".
        if (value != null && value.ToString().Length > 0)
        {
            formBodyData.Add(new MultipartFormDataSection(name, value.ToString()));
        }
    }

    public static void InitIlabTime()
    {
        // Call this before the first WriteIlab. If it isn't called, startTime_ilab is 0 and the
        // first work_time spans the whole time since the epoch.
        startTime_ilab = ConvertDateTimeToInt(System.DateTime.Now);
    }

    //记录能力表现数据
    public static void WriteIlab(string scoringModel, string message, int expectTime, int maxScore, int score)
    {
        var taskLevel = "无";//该项能力的难度级别。不同能力可能没有此选项，应填写无。
        string taskResult = "步骤完成";
        int taskTime = 1; //完成任务次数
        long endTime = ConvertDateTimeToInt(DateTime.Now); //结束时间
        // Turns the millisecond difference into seconds. For example, a start of 1000000 and an
        // end of 1004500 give 4.5.
        float workTime = (endTime - startTime_ilab) / 1000F; //用时

        // StepLogs(StuName, ExpGid, CharacterID, Step, StartTime, EndTime, WorkTime,ExpectedTime,AbilityMax,AbilityRes, TaskTime, TaskResult, ExpectMData, TaskLevel)
        // The values go as separate fields; the platform inserts them into StepLogs as SQL parameters.
        var formBodyData = new List<IMultipartFormSection>();
        formBodyData.Add(new MultipartFormDataSection("msg_type", "step"));
        formBodyData.Add(new MultipartFormDataSection("table", "StepLogs"));
        AddValue(formBodyData, "user", UserName);
        AddValue(formBodyData, "start_time", StartDate);
        AddValue(formBodyData, "record_id", recordID++);
        AddValue(formBodyData, "message", message);
        AddValue(formBodyData, "step_start", startTime_ilab);
        AddValue(formBodyData, "step_end", endTime);
        AddValue(formBodyData, "work_time", workTime);
        AddValue(formBodyData, "expect_time", expectTime);
        AddValue(formBodyData, "max_score", maxScore);
        AddValue(formBodyData, "score", score);
        AddValue(formBodyData, "task_time", taskTime);
        AddValue(formBodyData, "task_result", taskResult);
        AddValue(formBodyData, "scoring_model", scoringModel);
        AddValue(formBodyData, "task_level", taskLevel);


        Debug.Log("ilabRecord: " + message);//测试用

        SimpleWebRequest.Instance.Post(U3DToWebGL.url_Prefix + "/RecordExpInfo.ashx", formBodyData, delegate (string stringValue)
        {
            Debug.Log("ilabRecord 返回: " + stringValue);//测试用
        });

        // The next step is timed from this step's end, so successive calls measure back-to-back
        // intervals.
        startTime_ilab = endTime;
    }


    public static long ConvertDateTimeToInt(DateTime time)
    {
        // Subtracting the epoch, shifted to local time, from a local time gives milliseconds since
        // the Unix epoch. Ticks are 100 ns, so dividing by TicksPerMillisecond gives the 13-digit
        // value.
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
        return (time.Ticks - startTime.Ticks) / TimeSpan.TicksPerMillisecond;            //除10000调整为13位 
    }

    /// <summary>
    /// 写入数据，数据格式为：dataName:dataValue0$dataValues0$dataValues1
    /// </summary>
    public static void WriteExpData<T>(string dataName, T dataValue0, T[] dataValues0, T[] dataValues1, Action onComplete = null)
    {
        string dataValue1 = string.Empty;
        // Joins each array with '$' and the three parts with "&&". For example, 1, {2,3}, {4} give
        // "1&&2$3&&4", and an empty array leaves an empty segment, as in "1&&&&4".
        foreach (var value in dataValues0)
        {
            dataValue1 += value + splitSmall;
        }
        // TrimEnd takes the characters of "$", so it removes the one trailing separator the loop
        // added, along with any other trailing '$'.
        dataValue1 = dataValue1.TrimEnd(splitSmall.ToCharArray());

        string dataValue2 = string.Empty;
        foreach (var value in dataValues1)
        {
            dataValue2 += value + splitSmall;
        }
        dataValue2 = dataValue2.TrimEnd(splitSmall.ToCharArray());

        WriteExpData(dataName, dataValue0 + splitBig + dataValue1 + splitBig + dataValue2, onComplete);
    }
    public static void WriteExpData(string dataName, List<float> dataValues, Action onComplete = null)
    {
        // Converts the list to an array and joins it the same way as the float[] overload.
        WriteExpData(dataName, dataValues.ToArray(), onComplete);
    }

    /// <summary>
    /// 写入数据，数据格式为：dataName:dataValue1$dataValue2$dataValue3
    /// </summary>
    public static void WriteExpData(string dataName, float[] dataValues, Action onComplete = null)
    {
        // For example, {1.5, 2} gives "1.5$2", and an empty array gives an empty value.
        string dataValue = string.Empty;
        foreach (var value in dataValues)
        {
            dataValue += value + splitSmall;
        }
        dataValue = dataValue.TrimEnd(splitSmall.ToCharArray());

        WriteExpData(dataName, dataValue, onComplete);
    }

    /// <summary>
    /// 写入数据 dataName:dataValue
    /// </summary>
    public static void WriteExpData(string dataName, object dataValue, Action onComplete = null)
    {
        // Every WriteExpData overload ends here, converting the value to text before posting it on
        // the scene component.
        GetInstance().WriteExpDataImpl(dataName, dataValue.ToString(), onComplete);
    }
    private void WriteExpDataImpl(string dataName, string dataValue, Action onComplete = null)
    {
        Debug.Log(url_Prefix + "/RecordExpInfo.ashx");
        Debuger.Log("上传数据：", "data", UserName, StartDate, dataName, dataValue);
        var formBodyData = new List<IMultipartFormSection>();

        formBodyData.Add(new MultipartFormDataSection("msg_type", "data"));
        // Only null is checked here, so an empty user or date is still sent as an empty field,
        // unlike AddValue.
        if (U3DToWebGL.UserName != null)
        {
            formBodyData.Add(new MultipartFormDataSection("user", UserName));
        }
        if (U3DToWebGL.StartDate != null)
        {
            formBodyData.Add(new MultipartFormDataSection("start_time", StartDate));
        }
        formBodyData.Add(new MultipartFormDataSection("data_name", dataName));
        formBodyData.Add(new MultipartFormDataSection("data_value", dataValue));

        SimpleWebRequest.Instance.Post(U3DToWebGL.url_Prefix + "/RecordExpInfo.ashx", formBodyData, delegate (string stringValue)
        {
            onComplete.InvokeGracefully();
        });
    }

    public static void OpenUrl(string relativePath, string searchString)
    {
        // Joins the path and query with "?", so searchString should not start with one.
        OpenUrl(relativePath + "?" + searchString);
    }

    public static void OpenReport()
    {
        OpenUrl(url_Prefix + "/report/report.aspx?user=" + UserName + "&time=" + StartDate);
    }

    public static void OpenQuiz()
    {
        OpenUrl(url_Prefix + "/quiz/quiz_2.aspx?user=" + UserName);
    }

    public static void OpenExpData_Self()
    {
        // Removes "/Vr_Experiments" from the prefix so the student pages are resolved against the
        // remaining path.
        OpenUrl(url_Prefix.Replace("/Vr_Experiments", string.Empty) + "/SubPage_Student/ExpData_Self.aspx?stu=" + UserName + "&stime=" + StartDate);
    }

    public static void OpenExpRecord_Self()
    {
        OpenUrl(url_Prefix.Replace("/Vr_Experiments", string.Empty) + "/Subpage_Student/ExpRecord_Self.aspx?stu=" + UserName + "&stime=" + StartDate);
    }

    public static void OpenUrl(string url)
    {
        // WebGL opens the page through the JavaScript import, and other players use
        // Application.OpenURL.
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            U3DToWebGL.OpenUrlInternal(url);
        }
        else
        {
            Application.OpenURL(url);
        }
    }

    public static void UploadImg(byte[] data)
    {
        Debuger.Log(url_Prefix + "/HandlerPic.ashx", count_img, data.Length);
        // The counter goes up before the name is built, so the first image is named
        // user_date_1.png.
        count_img++;
        var picName = UserName + "_" + StartDate + "_" + count_img + ".png";
        SimpleWebRequest.Instance.UploadImg(U3DToWebGL.url_Prefix + "/HandlerPic.ashx", picName, data, delegate (string value)
        {
            Debug.Log(value);
        });
    }

    public static void UploadImg(Texture2D texture)
    {
        UploadImg(texture.EncodeToPNG());
    }

    public static void UploadImg(Sprite sprite)
    {
        // A null sprite is ignored. sprite.texture is the whole texture the sprite uses, so the
        // whole texture is encoded, not just the sprite's rect.
        if(sprite == null)
        {
            return;
        }

        UploadImg(sprite.texture.EncodeToPNG());
    }
    
    public static void LoadSpritesFromStreamingAssets(string relativeName, Action<float> onProgress, Action<Sprite[]> onLoadComplete)
    {
        GetInstance().LoadSpritesImpl(relativeName, onProgress, onLoadComplete);
    }
    private void LoadSpritesImpl(string relativeName, Action<float> onProgress, Action<Sprite[]> onLoadComplete)
    {
        SimpleWebRequest.Instance.DownloadAssetBundle(Application.streamingAssetsPath + "/" + relativeName + ".unity3d", onProgress, delegate (AssetBundle assetBundle)
        {
            // The sprites are pulled out before Unload(false), which frees the bundle while
            // keeping loaded assets in memory.
            var allSprites = assetBundle.LoadAllAssets<Sprite>();
            assetBundle.Unload(false);
            if (onLoadComplete != null)
            {
                onLoadComplete(allSprites);
            }
        });
    }

    /// <summary>
    /// 下载本地路径里的文本文件
    /// </summary>
    public static void LoadStringFromStreamingAssets(string fileName, Action<string> onDownloadComplete)
    {
        U3DToWebGL.LoadString(Application.streamingAssetsPath + "/" + fileName, onDownloadComplete);
    }

    /// <summary>
    /// 下载网络上的文本文件
    /// </summary>
    public static void LoadString(string url, Action<string> onDownloadComplete)
    {
        GetInstance().LoadStringImpl(url, onDownloadComplete);
    }
    private void LoadStringImpl(string url, Action<string> onDownloadComplete)
    {
        SimpleWebRequest.Instance.DownloadString(url, delegate (string value)
        {
            if (onDownloadComplete != null)
            {
                onDownloadComplete(value);
            }
        });
    }

    /// <summary>
    /// 下载本地路径里的图片
    /// </summary>
    public static void LoadSpriteFromStreamingAssets(string spriteName, Action<Sprite> onDownloadComplete)
    {
        LoadSprite(Application.streamingAssetsPath + "/" + spriteName, onDownloadComplete);
    }

    /// <summary>
    /// 下载网络上的图片
    /// </summary>
    public static void LoadSprite(string url, Action<Sprite> onDownloadComplete)
    {
        GetInstance().LoadSpriteImpl(url, onDownloadComplete);
    }
    private void LoadSpriteImpl(string url, Action<Sprite> onDownloadComplete)
    {
        SimpleWebRequest.Instance.DownloadTexture(url, delegate (Texture2D tex)
        {
            if (tex != null)
            {
                // Names the sprite after the text following the last '/'. For example,
                // ".../img/a.png" gives "a.png". The pivot Vector2.zero is the bottom-left corner,
                // and a null texture means the callback is never called.
                string name_s = url.Substring(url.LastIndexOf("/") + 1);
                var m_sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                m_sprite.name = name_s;

                if (onDownloadComplete != null)
                {
                    onDownloadComplete(m_sprite);
                }
            }
        });
    }

    /// <summary>
    /// 加载本地音频文件
    /// </summary>
    public static void LoadAudioFromStreamingAssets(string audioName, Action<AudioClip> onAudioDownloaded)
    {
        U3DToWebGL.LoadAudio(Application.streamingAssetsPath + "/" + audioName, onAudioDownloaded);
    }

    /// <summary>
    /// 加载网络上的音频文件
    /// </summary>
    public static void LoadAudio(string url, Action<AudioClip> onAudioDownloaded)
    {
        GetInstance().LoadAudioImpl(url, onAudioDownloaded);
    }
    private void LoadAudioImpl(string url, Action<AudioClip> onAudioDownloaded)
    {
        var type = AudioType.MPEG;
        // Matches the substring anywhere in the URL, in lower or upper case only, and the first
        // hit wins. For example, "a.mp3" gives MPEG, while "a.Mp3" gives UNKNOWN.
        if (url.Contains("mp3") || url.Contains("MP3"))
        {
            type = AudioType.MPEG;
        }
        else if (url.Contains("wav") || url.Contains("WAV"))
        {
            type = AudioType.WAV;
        }
        else if (url.Contains("ogg") || url.Contains("OGG"))
        {
            type = AudioType.OGGVORBIS;
        }
        else
        {
            type = AudioType.UNKNOWN;
        }

        SimpleWebRequest.Instance.DownloadAudioClip(url, delegate (AudioClip clip)
        {
            if (onAudioDownloaded != null)
            {
                onAudioDownloaded(clip);
            }
        }, type);
    }

    /// <summary>
    /// 下载本地的模型资源
    /// </summary>
    public static void LoadBundleFromStreamingAssets(string fileName, System.Action<float> onProgress, System.Action<GameObject> onDownloadComplete)
    {
        U3DToWebGL.LoadBundle(Application.streamingAssetsPath + "/" + fileName, onProgress, onDownloadComplete);
    }

    /// <summary>
    /// 下载网络上的资源
    /// </summary>
    public static void LoadBundle(string url, System.Action<float> onProgress, System.Action<GameObject> onDownloadComplete)
    {
        GetInstance().LoadBundleImpl(url, onProgress, onDownloadComplete);
    }
    private void LoadBundleImpl(string url, System.Action<float> onProgress, System.Action<GameObject> onDownloadComplete)
    {
        SimpleWebRequest.Instance.DownloadAssetBundle(url, onProgress, delegate (AssetBundle assetBundle)
        {
            UnityEngine.GameObject[] allGameObjects = assetBundle.LoadAllAssets<UnityEngine.GameObject>();
            // With no GameObject in the bundle, the callback gets null and returns before the
            // Unload call. Otherwise only the first GameObject is handed on.
            if (allGameObjects == null || allGameObjects.Length == 0)
            {
                if (onDownloadComplete != null)
                {
                    onDownloadComplete(null);
                }
                return;
            }
            assetBundle.Unload(false);
            if (onDownloadComplete != null)
            {
                onDownloadComplete(allGameObjects[0]);
            }
        });
    }
    
    private static U3DToWebGL GetInstance()
    {
        // Searches the scene on every call. If nothing is found, it creates an object named after
        // the type, and that object's Awake starts the desktop host lookup.
        U3DToWebGL instance = FindObjectOfType<U3DToWebGL>();
        if (instance == null)
        {
            GameObject go = new GameObject(typeof(U3DToWebGL).FullName);
            instance = go.AddComponent<U3DToWebGL>();
        }
        return instance;
    }

    private void Awake()
    {
        // Windows and Mac players read the host address from PostUrl.json (see url_Prefix).
        if (Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.OSXEditor)
        {
            LoadStringFromStreamingAssets("Jsons/PostUrl.json", delegate (string value)
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                var webDataGroup = JsonUtility.FromJson<WebDataGroup>(value);
                // Only the first entry's data is used as the host prefix.
                url_Prefix_exe = webDataGroup.webDatas[0].data;
                // The queue is copied and cleared before it is invoked. The prefix is now set, so
                // re-run GetUserName calls go straight to the request instead of queuing again.
                var hostKnown = onHostKnown;
                onHostKnown = null;
                hostKnown.InvokeGracefully();
            });
        }
    }

    /// <summary>
    /// splitSmall separates fields in replies and uploads, and splitBig separates the three groups
    /// in WriteExpData&lt;T&gt;.
    /// </summary>
    public const string splitSmall = "$";
    public const string splitBig = "&&";
}

// NOTE! Do not remove public fields and ensure WebData and WebDataGroup are syned with all projects!
[Serializable]
public class WebData
{
    public string name;
    public string data;
}

[Serializable]
public class WebDataGroup
{
    /// <summary>
    /// PostUrl.json is parsed into this shape, so its key must be webDatas and each entry's host
    /// must sit in data.
    /// </summary>
    public WebData[] webDatas;
}

[Serializable]
public class WebData2
{
    public string name;
    public string[] datas;
}

[Serializable]
public class WebDataGroup2
{
    /// <summary>
    /// DialogContent.json is parsed into this shape, and each entry carries a name and a list of
    /// text lines.
    /// </summary>
    public WebData2[] webDatas;
}

[Serializable]
public class WebDoubleKeyData
{
    public string name;
    public int index;
    public string data;
}

[Serializable]
public class WebDataGroup3
{
    public WebDoubleKeyData[] webDatas;
}

[Serializable]
public class QuestionData
{
    public int id;                  // 选择题ID
    public string title;            // 选择题题干
    public string[] options;        // 选项
    /// <summary>
    /// Being an array, this lets one question have more than one right option.
    /// </summary>
    public int[] rightIndexs;       // 正确选项下标
    public string[] knowledge;      // 知识点
    public int score;               // 分值
}

[Serializable]
public class QuestionDataGroup
{
    /// <summary>
    /// ChoiceQuestion.json, or the file passed to LoadChoiceQuestions, is parsed into this, so its
    /// key must be questionDatas.
    /// </summary>
    public QuestionData[] questionDatas;
}

[Serializable]
public class JudgeData
{
    public int id;          // 判断题ID
    public string title;    // 判断题题干
    public bool isRight;    // 是或否
    public int score;       // 分值
}

[Serializable]
public class JudgeDataGroup
{
    /// <summary>
    /// The JSON key for this group is datas, unlike the other groups.
    /// </summary>
    public JudgeData[] datas;
}
