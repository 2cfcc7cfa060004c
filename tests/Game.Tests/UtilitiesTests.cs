using System;
using System.Collections;
using System.IO;
using GarreBex.Unity;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The library's utilities: screenshots, resource updates, parsing and URLs, singletons, runners, logs and scene helpers.</summary>
    public class UtilitiesTests : EngineTest
    {
        private static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void ResourceUpdaterFetchesOnlyTheFilesWhoseVersionChanged()
        {
            string data = TempFolder();
            Directory.CreateDirectory(Path.Combine(data, "Res", "ResAssets"));
            Application.Configure(RuntimePlatform.WindowsPlayer, data, Path.Combine(data, "StreamingAssets"));
            string versions = "/a.txt,1\n/b.txt,1";
            using (var server = new LocalHttp((path, body) => LocalHttp.Ok(path == "/Res/version.txt" ? versions : "content of " + path)))
            {
                var updater = new GameObject("updater").AddComponent<ResourceUpdater>();
                Func<bool> update = () =>
                {
                    bool done = false;
                    updater.UpdateResources("version.txt", Application.dataPath + "/Res/", Application.dataPath + "/Res/ResAssets", server.Url + "/Res/", server.Url + "/Res/ResAssets", () => done = true);
                    return EngineHost.RunUntil(() => done, 5f);
                };
                Assert.True(update());
                Assert.Equal("content of /Res/ResAssets/b.txt", File.ReadAllText(Path.Combine(data, "Res", "ResAssets", "b.txt")));
                versions = "/a.txt,2\n/b.txt,1";
                server.Clear();
                Assert.True(update());
                Assert.Equal(new[] { "GET /Res/version.txt", "GET /Res/ResAssets/a.txt" }, server.Requests);
            }
        }

        [Fact]
        public void PlatformFileUrlsLoadThePlayersFiles()
        {
            string root = TempFolder();
            Application.Configure(RuntimePlatform.WindowsPlayer, Path.Combine(root, "Data"), Path.Combine(root, "Data", "StreamingAssets"), Path.Combine(root, "saved"));
            Directory.CreateDirectory(Application.streamingAssetsPath);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "save.txt"), "saved");
            File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "data.txt"), "shipped");
            var saved = new WWW(UrlUtils.persistentDataPath + "/save.txt");
            var shipped = new WWW(UrlUtils.streamingAssetsPath + "data.txt");
            Assert.True(EngineHost.RunUntil(() => saved.isDone && shipped.isDone, 5f));
            Assert.Equal("saved", saved.text);
            Assert.Equal("shipped", shipped.text);
            Application.Configure(RuntimePlatform.Android, "/data/app", "jar:file:///data/app.apk!/assets", "/data/files");
            Assert.Equal("file:///data/files", UrlUtils.persistentDataPath);
            Assert.Equal("jar:file:///data/app.apk!/assets/", UrlUtils.streamingAssetsPath);
        }

        [Fact]
        public void ComponentsAreFoundScenewideByInterfaceOrAllButSomeTypes()
        {
            var plain = new GameObject("plain");
            new GameObject("camera", typeof(Camera));
            Assert.Contains(plain.transform, Unity3DUtility.FindComponents(typeof(Camera)));
            Assert.DoesNotContain(Unity3DUtility.FindComponents(typeof(Camera)), c => c is Camera);
            Assert.IsAssignableFrom<Transform>(Unity3DUtility.FindComponentWithInterface<IEnumerable>());
        }
    }
}
