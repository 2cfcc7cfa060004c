// Stand-in for the lab platform's web server: answers the .ashx endpoints the game posts to, keeps its state in
// memory, saves uploaded pictures to a folder and prints one line per request with its fields.
// Usage: LabServer PORT [--user NAME:PASSWORD]... [--pictures FOLDER]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = int.Parse(args[0]);
        var users = new Dictionary<string, string>();
        string pictures = "pictures";
        for (int i = 1; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--user") { var p = args[i + 1].Split(new[] { ':' }, 2); users[p[0]] = p[1]; }
            else if (args[i] == "--pictures") pictures = args[i + 1];
        }
        Directory.CreateDirectory(pictures);
        var state = new LabState(users);

        var builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        var app = builder.Build();
        app.Urls.Add("http://127.0.0.1:" + port);
        app.Run(async context =>
        {
            var form = context.Request.HasFormContentType ? await context.Request.ReadFormAsync() : null;
            Func<string, string> field = name => form != null && form.TryGetValue(name, out var v) ? v.ToString() : null;
            string endpoint = context.Request.Path.Value.TrimStart('/');
            string answer = state.Answer(endpoint, field, form?.Files.FirstOrDefault(), pictures);
            var fields = form == null ? "" : string.Join(" ", form.Select(f => f.Key + "=" + f.Value).Concat(form.Files.Select(f => f.Name + "=<" + f.FileName + ", " + f.Length + " bytes>")));
            Console.WriteLine("[lab] " + context.Request.Method + " /" + endpoint + " " + fields + " -> " + (answer ?? "404"));
            if (answer == null) { context.Response.StatusCode = 404; return; }
            await context.Response.WriteAsync(answer);
        });
        app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("[lab] listening on http://127.0.0.1:" + port + " with " + users.Count + " user(s)"));
        app.Run();
    }
}

/// <summary>What the platform remembers: the signed-in user, experiment starts, records, scores and pictures.</summary>
public class LabState
{
    private readonly Dictionary<string, string> users;
    private readonly object gate = new object();
    private string userName, id, token;
    public readonly List<string> Records = new List<string>();
    public readonly List<string> Scores = new List<string>();

    private static readonly Dictionary<string, string[]> Columns = new Dictionary<string, string[]>
    {
        ["OprLogs"] = new[] { "exp_name", "user", "start_time", "record_id", "message", "judge", "task_type" },
        ["StepLogs"] = new[] { "user", "start_time", "record_id", "message", "step_start", "step_end", "work_time", "expect_time", "max_score", "score", "task_time", "task_result", "scoring_model", "task_level" },
    };

    public LabState(Dictionary<string, string> users) { this.users = users; }

    public string Answer(string endpoint, Func<string, string> field, IFormFile file, string pictures)
    {
        lock (gate)
        {
            switch (endpoint)
            {
                case "GetUser.ashx":
                    return userName == null ? "True$guest" : "False$" + userName + "$" + id + "$" + token;
                case "CheckUser.ashx":
                    string name = field("username") ?? "";
                    bool pass = users.TryGetValue(name, out var password) && password == field("password");
                    if (pass) { userName = name; id = (users.Keys.ToList().IndexOf(name) + 1).ToString(); token = Guid.NewGuid().ToString("N"); }
                    return pass ? "True" : "False";
                case "ExpStart.ashx":
                    return DateTime.Now.ToString("yyyyMMddHHmmss");
                case "RecordExpInfo.ashx":
                    if (field("msg_type") == "data")
                    {
                        Records.Add("data " + field("user") + " " + field("start_time") + " " + field("data_name") + "=" + field("data_value"));
                        return "True";
                    }
                    // A step row goes into a known table, one parameter per column; a missing field is stored empty.
                    if (!Columns.TryGetValue(field("table") ?? "", out var columns)) return "False";
                    Records.Add("step " + field("table") + " " + string.Join(" | ", columns.Select(c => field(c) ?? "")));
                    return "True";
                case "RankInfo.ashx":
                    Scores.Add(field("userName") + " " + field("score"));
                    return field("score");
                case "HandlerPic.ashx":
                    if (file == null) return "False";
                    string path = Path.Combine(pictures, Path.GetFileName(file.FileName));
                    using (var stream = File.Create(path)) file.CopyTo(stream);
                    return path;
            }
            return null;
        }
    }
}
