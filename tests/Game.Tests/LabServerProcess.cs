/*
 * Starts the LabServer program under dotnet as a child process on a loopback port found free. The
 * server gets its own temporary pictures folder and one --user argument for each given user. The
 * game gets a private copy of the build's StreamingAssets whose Jsons/PostUrl.json holds that
 * server's address. The constructor returns only after the server prints a line containing
 * "listening", and later stdout lines are collected for Received to search. PointGameAtServer,
 * ResetClient and ConnectClient prepare the game side: they aim the player data at the copy, clear
 * the client's static state, and bring up a client that fetches a user name through the server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// Runs the lab-server stand-in on a free port and points the game at it through a copy of
    /// StreamingAssets whose PostUrl.json names that port.
    /// </summary>
    public sealed class LabServerProcess : IDisposable
    {
        private readonly Process process;
        /// <summary>
        /// Server stdout lines. The output callback thread appends to this list and Received reads
        /// it, and both lock on the list itself.
        /// </summary>
        private readonly List<string> lines = new List<string>();

        public int Port { get; }
        public string Url => "http://127.0.0.1:" + Port;
        public string Pictures { get; }
        public string StreamingAssets { get; }

        public LabServerProcess(params string[] users)
        {
            Port = FreePort();
            // A fresh GUID-named folder under the system temp path keeps the pictures and
            // configuration of separate instances apart.
            string root = Path.Combine(Path.GetTempPath(), "lab-" + Guid.NewGuid().ToString("N"));
            Pictures = Path.Combine(root, "pictures");
            StreamingAssets = Path.Combine(root, "Data", "StreamingAssets");
            CopyFolder(Path.Combine(AppContext.BaseDirectory, "Data", "StreamingAssets"), StreamingAssets);
            File.WriteAllText(Path.Combine(StreamingAssets, "Jsons", "PostUrl.json"), "{\"webDatas\":[{\"name\":\"url\",\"data\":\"" + Url + "\"}]}");

            // The order is dll, port, then --pictures and its folder. Each user string follows its
            // own --user flag, so an empty users array adds no --user at all.
            var args = new List<string> { ServerDll(), Port.ToString(), "--pictures", Pictures };
            foreach (var u in users) { args.Add("--user"); args.Add(u); }
            var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            foreach (var a in args) info.ArgumentList.Add(a);
            process = Process.Start(info);
            // The null Data that marks the end of the stream is dropped, so the list holds only
            // real lines.
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
            process.BeginOutputReadLine();
            // Polls for up to 20 seconds (20000 ms) for the ready line, so a test's first request
            // cannot come before the server reports it is listening.
            if (!SpinWait.SpinUntil(() => Received("listening").Any(), 20000)) throw new TimeoutException("lab server did not start");
        }

        /// <summary>The lines the server printed that contain the text.</summary>
        public IEnumerable<string> Received(string text)
        {
            // Returns an array copied under the lock, so callers can enumerate it while the server
            // keeps printing.
            lock (lines) return lines.Where(l => l.Contains(text)).ToArray();
        }

        public void Dispose()
        {
            // Kill or WaitForExit can throw InvalidOperationException, e.g. when there is no
            // process to act on; that exception is swallowed so Dispose returns normally.
            try { process.Kill(); process.WaitForExit(); } catch (InvalidOperationException) { }
        }

        /// <summary>
        /// Binding to port 0 makes the OS choose an unused loopback port; the listener is stopped
        /// at once and only the number is returned. LocalHttp also takes its port from here.
        /// </summary>
        internal static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private static string ServerDll()
        {
            // tests/Game.Tests/bin/<Configuration>/net10.0 -> stubs/LabServer/bin/<Configuration>/net10.0
            var dir = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            // The output folder's parent names the build configuration, e.g. Debug in
            // .../bin/Debug/<framework>, and dir.Name is the framework folder.
            string config = dir.Parent.Name;
            var root = dir;
            while (root != null && !File.Exists(Path.Combine(root.FullName, "Game.csproj"))) root = root.Parent;
            // After walking up to the folder that holds Game.csproj, the stub server's dll is
            // looked for under the same configuration and framework folder names as the tests.
            return Path.Combine(root.FullName, "stubs", "LabServer", "bin", config, dir.Name, "LabServer.dll");
        }

        private static void CopyFolder(string from, string to)
        {
            // Copies the files at this level, then each subfolder into a matching subfolder.
            // File.Copy is called without overwrite, and the target tree sits under the new GUID
            // folder.
            Directory.CreateDirectory(to);
            foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            foreach (var d in Directory.GetDirectories(from)) CopyFolder(d, Path.Combine(to, Path.GetFileName(d)));
        }

        /// <summary>The game's player data is the copy whose PostUrl.json names this server.</summary>
        public void PointGameAtServer() => Application.Configure(RuntimePlatform.WindowsPlayer, Path.GetDirectoryName(StreamingAssets), StreamingAssets);

        /// <summary>The platform client as a running game has it: its object awake and the host address read.</summary>
        public void ConnectClient()
        {
            // The client component is created on a GameObject with the name the game uses, before
            // any user name is asked for.
            new GameObject("U3DToWebGL").AddComponent<U3DToWebGL>();
            string known = null;
            U3DToWebGL.GetUserName(name => known = name);
            // Steps the engine for up to 5 seconds until the callback delivers a name; a name that
            // is still null means no answer reached the client.
            if (!EngineHost.RunUntil(() => known != null, 5f)) throw new TimeoutException("the game did not reach the lab server");
        }

        /// <summary>The platform client's process-wide state, as at a fresh start of the game.</summary>
        public static void ResetClient()
        {
            // Public statics are cleared directly and private ones by reflection, to false, null
            // or empty string, so one test's login and host do not carry into the next.
            var flags = BindingFlags.NonPublic | BindingFlags.Static;
            U3DToWebGL.UserName = null;
            U3DToWebGL.StartDate = null;
            U3DToWebGL.ClearDatas();
            foreach (var name in new[] { "noNetwork" }) typeof(U3DToWebGL).GetField(name, flags).SetValue(null, false);
            foreach (var name in new[] { "id", "token" }) typeof(U3DToWebGL).GetField(name, flags).SetValue(null, null);
            typeof(U3DToWebGL).GetField("url_Prefix_exe", flags).SetValue(null, string.Empty);
            typeof(U3DToWebGL).GetField("onHostKnown", flags).SetValue(null, null);
            // The isInit flags of ChoiceLoader and AudioManager are set back to false as well.
            typeof(ChoiceLoader).GetField("isInit", flags).SetValue(null, false);
            typeof(AudioManager).GetField("isInit", flags).SetValue(null, false);
        }
    }
}
