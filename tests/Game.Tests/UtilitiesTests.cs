/*
 * Exercises the utility library against an in-process engine host: each test builds scene objects,
 * temp files or a local HTTP server, pumps frames through EngineHost, then checks results, the
 * captured log lines or the requests the server recorded. Platform, paths and mouse position are
 * set through static calls (Application.Configure, Input), so every test configures what it
 * depends on before acting. TempFolder gives each test its own directory, and the nested Listener,
 * Counter and Settings types act as probes for interface lookup, singleton pools and name-based
 * message broadcast.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarreBex.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The library's utilities: screenshots, resource updates, parsing and URLs, singletons, runners, logs and scene helpers.</summary>
    public class UtilitiesTests : EngineTest
    {
        /// <summary>
        /// Creates a new directory under the system temp path, named with a hyphen-free GUID so
        /// repeated or parallel runs never share one; nothing here deletes it.
        /// </summary>
        private static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Runs several update passes against one local server, changing the manifest, the failure
        /// mode and the local path between passes through the captured variables versions, failing
        /// and local.
        /// </summary>
        [Fact]
        public void ResourceUpdaterFetchesOnlyTheFilesWhoseVersionChanged()
        {
            string data = TempFolder();
            Directory.CreateDirectory(Path.Combine(data, "Res", "ResAssets"));
            Application.Configure(RuntimePlatform.WindowsPlayer, data, Path.Combine(data, "StreamingAssets"));
            // Manifest lines are "path,version"; the server lambda reads this variable on every
            // request, so reassigning it changes what the next pass downloads.
            string versions = "/a.txt,1\n/b.txt,1";
            bool failing = false;
            string local = Application.dataPath + "/Res/";
            // While failing is set, every request except the manifest gets a 404, so the updater
            // can read new versions but cannot fetch any asset.
            using (var server = new LocalHttp((path, body) => failing && path != "/Res/version.txt" ? new KeyValuePair<int, string>(404, "") : LocalHttp.Ok(path == "/Res/version.txt" ? versions : "content of " + path)))
            {
                var updater = new GameObject("updater").AddComponent<ResourceUpdater>();
                // One UpdateResources pass, with frames pumped until its completion callback fires
                // or the timeout in seconds runs out; a false return means the pass never
                // completed.
                Func<float, bool> update = timeout =>
                {
                    bool done = false;
                    updater.UpdateResources("version.txt", local, Application.dataPath + "/Res/ResAssets", server.Url + "/Res/", server.Url + "/Res/ResAssets", () => done = true);
                    return EngineHost.RunUntil(() => done, timeout);
                };
                Assert.True(update(5f));
                Assert.Equal("content of /Res/ResAssets/b.txt", File.ReadAllText(Path.Combine(data, "Res", "ResAssets", "b.txt")));
                // Only a.txt moves from 1 to 2, so after Clear the pass must make exactly two
                // requests, the manifest and a.txt, showing that unchanged b.txt is skipped.
                versions = "/a.txt,2\n/b.txt,1";
                server.Clear();
                Assert.True(update(5f));
                Assert.Equal(new[] { "GET /Res/version.txt", "GET /Res/ResAssets/a.txt" }, server.Requests);
                versions = "/a.txt,3\n/b.txt,1";
                // With downloads failing the pass cannot finish within 1 second, and the local
                // version.txt must still list a.txt at 2, so a failed pass does not record a
                // version it could not fetch.
                failing = true;
                Assert.False(update(1f));
                Assert.Contains("/a.txt,2", File.ReadAllText(Path.Combine(data, "Res", "version.txt")));
                failing = false;
                local = "file://" + local;
                Assert.True(update(5f));
                server.Clear();
                Assert.True(update(5f));
                Assert.Equal(new[] { "GET /Res/version.txt" }, server.Requests);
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
            // UrlUtils.persistentDataPath has no trailing separator while streamingAssetsPath has
            // one, which is why only the first URL adds "/".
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
        public void ComponentsAreFoundByInterfaceInAnObjectTheSceneOrAllButSomeTypes()
        {
            EngineHost.RegisterScene(0, "scene", () => { });
            EngineHost.LoadScene(0);
            var plain = new GameObject("plain");
            var eye = new GameObject("camera", typeof(Camera), typeof(Listener));
            var hidden = new GameObject("hidden", typeof(Listener));
            hidden.SetActive(false);
            // FindComponents returns components of every type except the one passed: plain's
            // Transform is listed and no Camera is.
            Assert.Contains(plain.transform, Unity3DUtility.FindComponents(typeof(Camera)));
            Assert.DoesNotContain(Unity3DUtility.FindComponents(typeof(Camera)), c => c is Camera);
            // On one object the result keeps component order and drops Camera, leaving Transform
            // then Listener.
            Assert.Equal(new[] { typeof(Transform), typeof(Listener) }, ComponentHelper.FindComponents(eye, typeof(Camera)).Select(c => c.GetType()));
            // Transform implements IEnumerable over its children, so an interface search for
            // IEnumerable lands on a Transform.
            Assert.IsAssignableFrom<Transform>(Unity3DUtility.FindComponentWithInterface<IEnumerable>());
            // hidden is inactive, so these two lookups see only eye's Listener, whereas
            // FindInterfacesFromScene counts two and therefore includes inactive objects.
            Assert.Same(eye.GetComponent<Listener>(), ComponentHelper.FindComponentWithInterface<IListener>());
            Assert.Single(ComponentHelper.FindComponentWithInterfaces<IListener>());
            Assert.Equal(2, Unity3DUtility.FindInterfacesFromScene<IListener>().Length);
            Assert.Null(ComponentHelper.FindComponentWithInterface<IListener>(plain));
        }

        public interface IListener { }

        /// <summary>
        /// Records every message it receives; Hear and HearThis are private and are reached only by
        /// name through Broadcast.
        /// </summary>
        public class Listener : MonoBehaviour, IListener
        {
            public readonly List<object> Heard = new List<object>();
            private void Hear() => Heard.Add("hear");
            private void HearThis(object value) => Heard.Add(value);
        }

        public class Counter : MonoBehaviour { }

        public class Settings { }

        [Fact]
        public void CameraIsCapturedIntoATextureOrSprite()
        {
            var cam = NewMainCamera();
            cam.backgroundColor = Color.red;
            Texture2D texture = null;
            Sprite sprite = null;
            // The callback's parameter type picks the overload, texture or sprite; a null camera
            // still gives a 16x16 sprite.
            ScreenShotHelper.CameraShot(cam, 0, 0, 64, 32, (Texture2D t) => texture = t);
            ScreenShotHelper.CameraShot(null, 0, 0, 16, 16, (Sprite s) => sprite = s);
            Assert.Equal(64, texture.width);
            Assert.Equal(Color.red, texture.GetPixel(10, 10));
            Assert.Equal(16, sprite.texture.height);
            // The camera's target texture must be back to null after capture, so normal rendering
            // is not redirected.
            Assert.Null(cam.targetTexture);
            // A shifted capture rectangle still reads red, since the whole background is that
            // colour.
            ScreenShotHelper.CameraShot(cam, 100, 50, 64, 32, (Texture2D t) => texture = t);
            Assert.Equal(Color.red, texture.GetPixel(10, 10));
        }

        [Fact]
        public void ScreenIsCapturedToAPngFile()
        {
            string folder = TempFolder();
            NewMainCamera().backgroundColor = Color.green;
            // The file is written only after a frame has run, so the folder is listed after
            // EngineHost.Frame; Single also proves exactly one PNG was written.
            ScreenShotHelper.Shot(0, 0, 100, 50, folder);
            EngineHost.Frame();
            var file = Directory.GetFiles(folder, "*.png").Single();
            // The 2x2 size is a placeholder; LoadImage resizes the texture to the decoded image,
            // here 100 wide.
            var texture = new Texture2D(2, 2);
            Assert.True(texture.LoadImage(File.ReadAllBytes(file)));
            Assert.Equal(100, texture.width);
            Assert.Equal(Color.green, texture.GetPixel(5, 5));
        }

        [Fact]
        public void NumbersAndVectorsAreParsedLeniently()
        {
            Assert.Equal(42, ParseHelper.ParseInt("42"));
            // Unparseable text gives 0 instead of an exception.
            Assert.Equal(0, ParseHelper.ParseInt("四十二"));
            Assert.Equal(2.5f, ParseHelper.ParseFloat("2.5"));
            Assert.Equal(0.25, ParseHelper.ParseDouble("0.25"));
            Assert.Equal(new Vector3(1, 2, 3), ParseHelper.ParseVector3("(1,2,3)"));
            // Extra components are ignored for Vector2, and a single number fills only x of a
            // Vector4, leaving the rest at zero.
            Assert.Equal(new Vector2(1, 2), ParseHelper.ParseVector2("(1,2,3)"));
            Assert.Equal(new Vector4(1, 0, 0, 0), ParseHelper.ParseVector4("1"));
            // Unlike ParseInt, non-numeric vector components throw FormatException.
            Assert.Throws<FormatException>(() => ParseHelper.ParseVector3("(a,b)"));
        }

        [Fact]
        public void EngineTypesAreFoundByName()
        {
            Assert.Equal(typeof(Camera), TypeHelper.GetUnityEngineType("Camera"));
            Assert.Null(TypeHelper.GetUnityEngineType("NoSuchType"));
            Assert.Equal(typeof(MonoBehaviour), TypeHelper.MonoBehaviourType);
        }

        [Fact]
        public void SingletonPoolsKeepOneInstancePerType()
        {
            // For a MonoBehaviour type the pool creates one scene object and keeps returning it,
            // as the single FindObjectsOfType hit confirms.
            var counter = StaticSingletonScriptPool.GetInstance<Counter>();
            Assert.Same(counter, StaticSingletonScriptPool.GetInstance<Counter>());
            Assert.Single(UnityEngine.Object.FindObjectsOfType<Counter>());
            // Plain classes such as Settings are also cached, one instance per type.
            Assert.Same(StaticSingletonScriptPool.GetInstance<Settings>(), StaticSingletonScriptPool.GetInstance<Settings>());
            var pool = new GameObject("pool").AddComponent<SingletonScriptPool>();
            // A SingletonScriptPool component hands out the same Counter as the static pool.
            Assert.Same(counter, pool.GetInstance<Counter>());
            Assert.Same(pool.GetInstance(typeof(Settings)), pool.GetInstance(typeof(Settings)));
            // With the cached Counter destroyed and two new ones in the scene, the lookup is
            // ambiguous and must throw ArgumentException.
            UnityEngine.Object.DestroyImmediate(counter.gameObject);
            new GameObject("one", typeof(Counter));
            new GameObject("two", typeof(Counter));
            Assert.Throws<ArgumentException>(() => StaticSingletonScriptPool.GetInstance<Counter>());
        }

        /// <summary>
        /// Endless routine that adds one increasing tick each time it resumes, so the tick count
        /// shows how many steps ran.
        /// </summary>
        private static IEnumerator Count(List<int> ticks)
        {
            for (int i = 0; ; i++)
            {
                ticks.Add(i);
                yield return null;
            }
        }

        [Fact]
        public void CoroutinesRunWithoutAnOwnerAndLayoutRectsArriveOnceLaidOut()
        {
            var ticks = new List<int>();
            var routine = Count(ticks);
            CoroutineRunner.StartMyCoroutine(routine);
            EngineHost.Frame();
            EngineHost.Frame();
            CoroutineRunner.StopMyCoroutine(routine);
            int seen = ticks.Count;
            EngineHost.Frame();
            // Two frames give two or three ticks, depending on whether starting runs the first
            // step at once; the extra frame after StopMyCoroutine must add none.
            Assert.InRange(seen, 2, 3);
            Assert.Equal(seen, ticks.Count);
            var panel = NewUI<RectTransform>("panel", NewCanvas().transform, 0, 0);
            Rect? laidOut = null;
            // While the panel is 0x0 the callback must not fire; once sizeDelta is 300x100 the
            // next frame delivers that rect.
            CoroutineRunner.GetLayoutRect(panel, r => laidOut = r);
            EngineHost.Frame();
            Assert.Null(laidOut);
            panel.sizeDelta = new Vector2(300, 100);
            EngineHost.Frame();
            Assert.Equal(new Vector2(300, 100), laidOut.Value.size);
        }

        [Fact]
        public void DontDestroyGameObjectKeepsItsRootAcrossSceneLoads()
        {
            EngineHost.RegisterScene(0, "first", () =>
            {
                // music is a root object, while child is nested under holder, which must log a
                // warning containing "only used by root GameObjects".
                new GameObject("music", typeof(DontDestroyGameObject));
                var holder = new GameObject("holder");
                new GameObject("child", typeof(DontDestroyGameObject)).transform.SetParent(holder.transform);
            });
            EngineHost.RegisterScene(1, "second", () => new GameObject("street"));
            EngineHost.LoadScene(0);
            EngineHost.Frame();
            Assert.Contains(EngineHost.Logs, l => l.Contains("only used by root GameObjects"));
            // After the second scene loads, the root object survives and holder, with its nested
            // child, is gone.
            EngineHost.LoadScene(1);
            Assert.NotNull(GameObject.Find("music"));
            Assert.Null(GameObject.Find("holder"));
        }

        [Fact]
        public void DebugerLogsInTheEditorOrWhenAllowed()
        {
            // Outside the editor, Log writes nothing while logOnlyEditor is true.
            Debuger.Log("player");
            Assert.DoesNotContain(EngineHost.Logs, l => l.Contains("player"));
            // logOnlyEditor is static, so the finally puts it back for the tests that follow;
            // arguments are joined with " , ".
            Debuger.logOnlyEditor = false;
            try
            {
                Debuger.LogWarning("warned", 2);
                Assert.Contains(EngineHost.Logs, l => l.Contains("warned , 2"));
            }
            finally { Debuger.logOnlyEditor = true; }
            // On the editor platform, LogError on a component writes its object name, its type and
            // the content in "LogContent: [ ... ]".
            Application.Configure(RuntimePlatform.WindowsEditor, null, null);
            var box = new GameObject("box").AddComponent<BoxCollider>();
            box.LogError("hit");
            Assert.Contains(EngineHost.Logs, l => l.Contains("box , UnityEngine.BoxCollider , LogContent: [ hit ]"));
        }

        [Fact]
        public void DebugerWritesValuesListsAndDictionaries()
        {
            Application.Configure(RuntimePlatform.WindowsEditor, null, null);
            // Arguments are joined with the given separator, null is written as "null", and no
            // arguments give an empty string.
            Assert.Equal("1-null-a", Debuger.GetLogString("-", 1, null, "a"));
            Assert.Equal("", Debuger.GetLogString("-"));
            Debuger.Log(new[] { 3, 4 });
            Debuger.Log((IList<string>)new List<string> { "x" });
            Debuger.Log(new Dictionary<string, int> { { "k", 9 } });
            // Sequences are written as "[index,value]" pairs after a type label; these lines may
            // end in whitespace, hence TrimEnd, while the dictionary line is matched as is.
            Assert.Contains("Int32[] : [0,3] , [1,4]", EngineHost.Logs.Select(l => l.TrimEnd()));
            Assert.Contains("IList<String> : [0,x]", EngineHost.Logs.Select(l => l.TrimEnd()));
            Assert.Contains("IDictionary<String><Int32> : [k,9]", EngineHost.Logs);
        }

        [Fact]
        public void ComponentsAreGotOrAddedScenewide()
        {
            // With no Counter in the scene, GetComponent returns null and creates nothing.
            Assert.Null(Unity3DUtility.GetComponent<Counter>());
            int calls = 0;
            // The new object is named after the type's full name, with "+" for the nested type;
            // each of the three calls runs its callback once, so calls ends at 3.
            var made = Unity3DUtility.GetOrAddComponent<Counter>(c => calls++);
            Assert.Equal("Game.Tests.UtilitiesTests+Counter", made.name);
            Assert.Same(made, Unity3DUtility.GetOrAddComponent<Counter>(c => calls++));
            Assert.Same(made, Unity3DUtility.GetComponent<Counter>(c => calls++));
            Assert.Equal(3, calls);
        }

        [Fact]
        public void ObjectsInTheSceneAreListedWithOrWithoutChildren()
        {
            var root = new GameObject("root");
            new GameObject("child").transform.SetParent(root.transform);
            var off = new GameObject("off");
            off.SetActive(false);
            // With true only root objects are returned, inactive ones included; with false the
            // child is counted too, giving 3.
            Assert.Equal(new[] { "off", "root" }, Unity3DUtility.GetAllObjectsInScene(true).Select(g => g.name).OrderBy(n => n));
            Assert.Equal(3, Unity3DUtility.GetAllObjectsInScene(false).Count);
            // The search includes the root itself, followed by its child.
            Assert.Equal(new[] { root.transform, root.transform.GetChild(0) }, Unity3DUtility.FindAllOfType<Transform>(root));
        }

        [Fact]
        public void ObjectIsDestroyedOnlyWhenItHoldsTheListedComponents()
        {
            var a = new GameObject("a", typeof(BoxCollider), typeof(MeshRenderer));
            var b = new GameObject("b", typeof(BoxCollider), typeof(MeshRenderer));
            var c = new GameObject("c", typeof(BoxCollider));
            // a is destroyed because it holds the listed components; the Only variant keeps b,
            // which also has a MeshRenderer, and destroys c, which has nothing more.
            Unity3DUtility.DestoryObjectWithComponents(a.GetComponent<BoxCollider>(), a.transform);
            Unity3DUtility.DestoryObjectWithComponentsOnly(b.GetComponent<BoxCollider>(), b.transform);
            Unity3DUtility.DestoryObjectWithComponentsOnly(c.GetComponent<BoxCollider>(), c.transform);
            // Destruction happens on the next frame; a destroyed engine object then converts to
            // false.
            EngineHost.Frame();
            Assert.False(a);
            Assert.True(b);
            Assert.False(c);
        }

        [Fact]
        public void ScreenToWorldOffsetKeepsTheGrabPointUnderTheMouse()
        {
            var cam = NewMainCamera();
            var box = new Vector3(1, 0, 5);
            Input.SetMousePosition(960, 540);
            EngineHost.Frame();
            // With the mouse at (960, 540) the offset from the point under the mouse to the box is
            // (1, 0, 0); screen receives the box's screen position for the later call.
            var offset = Unity3DUtility.CalculateScreenToWorldOffset(cam, box, out Vector3 screen);
            AssertNear(new Vector3(1, 0, 0), offset);
            Input.SetMousePosition(1060, 540);
            EngineHost.Frame();
            // After a 100-pixel move, the result is the world point under the mouse at the box's
            // depth 5 plus the same offset, so the grab point stays under the cursor.
            var moved = Unity3DUtility.CalculateScreenToWorldPosition(cam, screen, offset);
            AssertNear(cam.ScreenToWorldPoint(new Vector3(1060, 540, 5)) + offset, moved);
            Assert.Equal(5f, moved.z, 3);
        }

        [Fact]
        public void ImagesBecomePngDataUrls()
        {
            var texture = new Texture2D(2, 2);
            string url = Unity3DUtility.ImageToString(texture);
            Assert.StartsWith("data:image/png;base64,", url);
            var bytes = Convert.FromBase64String(url.Substring("data:image/png;base64,".Length));
            string file = Path.Combine(TempFolder(), "image.png");
            File.WriteAllBytes(file, bytes);
            // Encoding the saved PNG file gives the same data URL as encoding the texture, and the
            // decoded bytes load back as an image.
            Assert.Equal(url, Unity3DUtility.ImageToString(file));
            Assert.True(new Texture2D(1, 1).LoadImage(bytes));
        }

        [Fact]
        public void BroadcastReachesEveryActiveObject()
        {
            var a = new GameObject("a").AddComponent<Listener>();
            var off = new GameObject("off").AddComponent<Listener>();
            off.gameObject.SetActive(false);
            // Broadcast calls the named method with an optional argument on active objects only;
            // an unknown name such as "Nobody" must not throw, and the inactive listener hears
            // nothing.
            Unity3DUtility.Broadcast("Hear");
            Unity3DUtility.Broadcast("HearThis", 7);
            Unity3DUtility.Broadcast("Nobody");
            Assert.Equal(new object[] { "hear", 7 }, a.Heard);
            Assert.Empty(off.Heard);
        }
    }
}
