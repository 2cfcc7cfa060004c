/*
 * Drives engine behaviour the game depends on through the project's own components, using the
 * EngineTest helpers and the EngineHost frame loop. Each test builds its own objects, advances
 * time with Frame, RunFor or RunUntil, and then checks the resulting state. The four cases are a
 * UI button gated by a CanvasGroup, a trigger zone reached by simulated walking, HTTP get and post
 * through SimpleWebRequest against a LocalHttp server, and a scene change by build index.
 */
using System;
using System.Collections.Generic;
using GarreBex.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The engine services the game's jobs rest on, through the project's own code.</summary>
    public class HostServicesTests : EngineTest
    {
        [Fact]
        public void ButtonClickReachesItsListenerOnlyWhileInteractable()
        {
            var canvas = NewCanvas();
            var button = NewButton("Submit", canvas.transform);
            int clicks = 0;
            button.AddListener(() => clicks++);
            ClickAt(Center((RectTransform)button.transform));
            Assert.Equal(1, clicks);
            // A CanvasGroup with interactable false on the parent canvas blocks the second click,
            // so the count stays at one.
            canvas.gameObject.AddComponent<CanvasGroup>().interactable = false;
            ClickAt(Center((RectTransform)button.transform));
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void WalkingIntoASceneStartTriggerFiresItsEvent()
        {
            var free = new GameObject("Free Camera", typeof(Camera));
            var player = new GameObject("Player", typeof(CharacterController));
            new GameObject("Eye", typeof(Camera)).transform.SetParent(player.transform, false);
            player.AddComponent<FirstPersonController>();
            var modes = new GameObject("Modes");
            // CameraModeMgr's private fields are filled by reflection with both rigs; the final
            // asserts show that entering the zone turns the player off and the free camera on.
            EngineHost.SetField(modes.AddComponent<CameraModeMgr>(), "go_freeCamera", free);
            EngineHost.SetField(modes.GetComponent<CameraModeMgr>(), "go_fps", player);
            var zone = new GameObject("Zone", typeof(BoxCollider));
            // The zone sits three units ahead along z. The 0.3 s run at rest checks that the event
            // does not fire before the player moves.
            zone.transform.position = new Vector3(0, 0, 3);
            zone.GetComponent<BoxCollider>().isTrigger = true;
            var trigger = zone.AddComponent<SceneStartTrigger>();
            bool fired = false;
            // triggerEnterEvent is a non-public instance field, so the listener is attached
            // through reflection.
            var triggerEvent = (UnityEvent)typeof(SceneStartTrigger).GetField("triggerEnterEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(trigger);
            triggerEvent.AddListener(() => fired = true);
            EngineHost.RunFor(0.3f);
            Assert.False(fired);
            Input.PressKey(KeyCode.W);
            // Holding W must carry the player into the zone within 3 seconds of engine time.
            Assert.True(EngineHost.RunUntil(() => fired, 3f));
            Assert.False(player.activeSelf);
            Assert.True(free.activeSelf);
        }

        [Fact]
        public void SimpleWebRequestGetsAndPostsOverHttp()
        {
            // The server answers 404 for /missing and 200 for any other path, with a body built
            // from the path; for example, /a gives answer:/a.
            using (var server = new LocalHttp((path, body) => new KeyValuePair<int, string>(path == "/missing" ? 404 : 200, "answer:" + path)))
            {
                string got = null, posted = null, missing = null;
                SimpleWebRequest.Instance.Get(server.Url + "/a", s => got = s);
                SimpleWebRequest.Instance.Get(server.Url + "/missing", s => missing = s);
                SimpleWebRequest.Instance.Post(server.Url + "/b", new List<IMultipartFormSection> { new MultipartFormDataSection("username", "伍连德") }, s => posted = s);
                Assert.True(EngineHost.RunUntil(() => got != null && posted != null && missing != null, 5f));
                Assert.Equal("answer:/a", got);
                Assert.Equal("answer:/b", posted);
                // A 404 reaches the callback as an empty string, not as the error body.
                Assert.Equal("", missing);
                // The raw POST must carry the multipart field name and its non-ASCII value
                // unchanged.
                Assert.Contains(server.Requests, r => r.StartsWith("POST /b") && r.Contains("name=\"username\"") && r.Contains("伍连德"));
            }
        }

        [Fact]
        public void LoadingTheNextBuildIndexBuildsTheNextSceneAndDropsTheOld()
        {
            // Scenes are registered by build index with a builder delegate. Scene 4 holds a notice
            // text driven by ReleaseIsolation, and scene 5 holds only an object named Crowd.
            EngineHost.RegisterScene(4, "Release", () =>
            {
                var canvas = NewCanvas();
                var text = NewUI<Text>("Notice", canvas.transform);
                text.gameObject.AddComponent<UIFadeTween>();
                EngineHost.SetField(new GameObject("Release").AddComponent<ReleaseIsolation>(), "text", text);
            });
            EngineHost.RegisterScene(5, "Street", () => new GameObject("Crowd"));
            EngineHost.LoadScene(4);
            EngineHost.RunFor(0.3f);
            Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
            // A click at an arbitrary point in scene 4 moves to the next build index, 4 to 5,
            // within one frame.
            ClickAt(new Vector2(100, 100));
            EngineHost.Frame();
            Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
            Assert.NotNull(GameObject.Find("Crowd"));
            // Objects of the old scene are gone once the new one has loaded.
            Assert.Null(GameObject.Find("Notice"));
            // An unregistered resource path loads as null.
            Assert.Null(Resources.Load<GameObject>("Prefabs/Nothing"));
        }
    }
}
