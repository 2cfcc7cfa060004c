/*
 * Runs the example game as a separate dotnet process, writes a fixed script of text commands to
 * its standard input and checks the printed output. The output must show the start button, the
 * intro scene, the hint text and the train scene. Standard input is closed after the script and
 * the output is read to its end before the test waits up to 60 seconds for the process to exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Game.Tests
{
    /// <summary>The start as a user runs it: typed commands in, what a player sees and hears out.</summary>
    public class StartTests
    {
        [Fact]
        public void StartScreenLeadsThroughTheIntroToTheTrain()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            var root = dir;
            while (!File.Exists(Path.Combine(root.FullName, "Game.csproj"))) root = root.Parent;
            string example = Path.Combine(root.FullName, "example", "bin", dir.Parent.Name, dir.Name, "Example.dll");
            var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
            info.ArgumentList.Add(example);
            using (var game = Process.Start(info))
            {
                game.StandardInput.Write("wait 1\nlook\nclick 开始实验\nwait 5\nclick Hint\nwait 3\nquit\n");
                game.StandardInput.Close();
                string output = game.StandardOutput.ReadToEnd();
                Assert.True(game.WaitForExit(60000));
                Assert.Contains("  button  开始实验", output);
                Assert.Contains("== scene 1: 背景介绍", output);
                Assert.Contains("[ui] Hint: （点击屏幕继续）", output);
                Assert.Contains("== scene 2: 上火车", output);
            }
        }
    }
}
