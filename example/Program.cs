/*
 * Console harness around EngineHost. Main registers prefabs and scenes, loads a start scene, and
 * feeds typed lines from a background reader thread into a queue. The main loop takes at most one
 * command per pass and otherwise steps one 1/60 s frame, so the game keeps running between
 * commands. Commands drive the simulated mouse and keys, stepping frames between press and release
 * so each change is seen. After every frame Watch prints scene changes, settled texts and panel
 * visibility changes, while Look prints a full snapshot on demand.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The start: builds the game's scenes and prefabs, runs the frame loop in real time and turns typed lines into
    /// input. Commands: scene N · look · click NAME · press · drag NAME DX DY · key KEY · hold KEY SECONDS ·
    /// type NAME TEXT · wait SECONDS · quit. The program ends when the game quits.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Filled by the reader thread and drained by the main loop; BlockingCollection
        /// synchronizes this handoff between the two threads.
        /// </summary>
        private static readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        /// <summary>
        /// The last text value printed for each Text instance id.
        /// </summary>
        private static readonly Dictionary<int, string> shownTexts = new Dictionary<int, string>();
        /// <summary>
        /// For each Text id, the value currently seen and when it was first seen, used to wait for
        /// the text to settle.
        /// </summary>
        private static readonly Dictionary<int, KeyValuePair<string, float>> pendingTexts = new Dictionary<int, KeyValuePair<string, float>>();
        /// <summary>
        /// The last known visibility for each panel instance id.
        /// </summary>
        private static readonly Dictionary<int, bool> panels = new Dictionary<int, bool>();
        /// <summary>
        /// Starts at -1 so the first Watch always sees a scene change and reports the scene.
        /// </summary>
        private static int scene = -1;

        public static void Main(string[] args)
        {
            // UTF-8 output lets non-ASCII UI text print as written.
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            EngineHost.Reset();
            EngineHost.LogHandler = (type, message) => Console.WriteLine(type == LogType.Log ? message : "[" + type + "] " + message);
            Prefabs.Register();
            // Prefabs and scenes are registered before the first load, so the starting scene can
            // find them.
            Scenes.Register();
            // The first argument picks the start scene index, defaulting to 0.
            EngineHost.LoadScene(args.Length > 0 ? int.Parse(args[0]) : 0);
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
                // End of input queues quit. The thread is a background thread, so it never keeps
                // the process alive.
                lines.Add("quit");
            }) { IsBackground = true }.Start();
            Console.WriteLine("commands: scene N · look · click NAME · press · drag NAME DX DY · key KEY · hold KEY SECONDS · type NAME TEXT · wait SECONDS · quit");
            while (true)
            {
                // Runs one command per pass when one is available and otherwise a frame, so
                // commands run between frames.
                if (lines.TryTake(out var line))
                {
                    Console.WriteLine("> " + line);
                    if (!Run(line.Trim())) break;
                }
                else Frame();
            }
        }

        private static void Frame()
        {
            EngineHost.RunFor(1f / 60f);
            Watch();
            // Once the game reports quitting, the process exits, even in the middle of a command.
            if (!Application.isQuitting) return;
            Console.WriteLine("== the game quit");
            Environment.Exit(0);
        }

        private static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

        private static bool Run(string line)
        {
            // The line is split into at most three parts, so type keeps the spaces in its text:
            // "type UserName hello world" gives type, UserName and "hello world".
            var parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return true;
            try
            {
                switch (parts[0])
                {
                    case "quit": return false;
                    // One frame after loading lets Watch report the new scene.
                    case "scene": EngineHost.LoadScene(int.Parse(parts[1])); Frame(); break;
                    // Runs frames until the real-time clock passes the deadline.
                    case "wait": { var until = Time.realtimeSinceStartup + float.Parse(parts[1]); while (Time.realtimeSinceStartup < until) Frame(); } break;
                    case "look": Look(); break;
                    case "press": Click(Input.mousePosition); break;
                    case "click":
                        {
                            // The parts after the command are joined again, so names with spaces
                            // work.
                            var point = ScreenPoint(string.Join(" ", parts.Skip(1)));
                            if (point.HasValue) Click(point.Value); else Console.WriteLine("nothing called " + string.Join(" ", parts.Skip(1)) + " can be clicked");
                        }
                        break;
                    case "drag":
                        {
                            // The last two words are the offset and the rest is the name: "drag
                            // Slider Handle 50 0" drags Slider Handle by (50, 0).
                            var name = string.Join(" ", parts.Skip(1)).Split(' ');
                            var point = ScreenPoint(string.Join(" ", name.Take(name.Length - 2)));
                            if (point.HasValue) Drag(point.Value, new Vector2(float.Parse(name[name.Length - 2]), float.Parse(name[name.Length - 1])));
                            else Console.WriteLine("nothing called " + string.Join(" ", name.Take(name.Length - 2)) + " can be dragged");
                        }
                        break;
                    // The key is held for one frame, then two more frames run so the release is
                    // seen.
                    case "key": { var key = Key(parts[1]); Input.PressKey(key); Frame(); Input.ReleaseKey(key); Frames(2); } break;
                    case "hold":
                        {
                            var key = Key(parts[1]);
                            Input.PressKey(key);
                            var until = Time.realtimeSinceStartup + float.Parse(parts[2]);
                            while (Time.realtimeSinceStartup < until) Frame();
                            Input.ReleaseKey(key);
                            Frames(2);
                        }
                        break;
                    case "type":
                        {
                            var point = ScreenPoint(parts[1]);
                            if (!point.HasValue) { Console.WriteLine("nothing called " + parts[1] + " can be typed into"); break; }
                            // The click focuses the field before the text is typed; a missing text
                            // types an empty string.
                            Click(point.Value);
                            Frame();
                            Input.Type(parts.Length > 2 ? parts[2] : "");
                            Frames(2);
                        }
                        break;
                    default: Console.WriteLine("unknown command: " + parts[0]); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("cannot read that command: " + e.Message);
            }
            return true;
        }

        /// <summary>
        /// Single letters are upper-cased to match KeyCode names such as A. Longer names parse
        /// case-insensitively, so "space" gives Space.
        /// </summary>
        private static KeyCode Key(string name) => name.Length == 1 && char.IsLetter(name[0]) ? (KeyCode)Enum.Parse(typeof(KeyCode), name.ToUpperInvariant()) : (KeyCode)Enum.Parse(typeof(KeyCode), name, true);

        private static void Click(Vector2 point)
        {
            // Move, press and release each get their own frame, so the press and the release are
            // seen in separate frames.
            Input.SetMousePosition(point.x, point.y);
            Frame();
            Input.PressMouse(0);
            Frame();
            Input.ReleaseMouse(0);
            Frames(2);
        }

        /// <summary>Press on the point, move the mouse by the offset over ten frames, release.</summary>
        private static void Drag(Vector2 point, Vector2 offset)
        {
            Input.SetMousePosition(point.x, point.y);
            Frame();
            Input.PressMouse(0);
            Frame();
            for (int i = 1; i <= 10; i++)
            {
                // With an offset of (100, 0), the third step is at point plus (30, 0) and the
                // tenth at the full offset.
                var p = point + offset * i / 10f;
                Input.SetMousePosition(p.x, p.y);
                Frame();
            }
            Input.ReleaseMouse(0);
            Frames(2);
        }

        public static bool Visible(Transform t)
        {
            // Hidden means inactive, a zero x or y scale on it or any ancestor, or a CanvasGroup
            // with alpha 0 or less up the chain. Colour and screen bounds are not checked.
            if (!t.gameObject.activeInHierarchy) return false;
            for (; t != null; t = t.parent)
            {
                if (t.localScale.x == 0 || t.localScale.y == 0) return false;
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && group.alpha <= 0) return false;
            }
            return true;
        }

        /// <summary>The screen point of a visible UI element or 3D object of that name, as the mouse would reach it.</summary>
        public static Vector2? ScreenPoint(string name)
        {
            // Among visible UI elements with that name, one with a Selectable is preferred, since
            // OrderByDescending puts true first.
            var ui = UnityEngine.Object.FindObjectsOfType<RectTransform>().Where(r => r.name == name && Visible(r)).OrderByDescending(r => r.GetComponent<Selectable>() != null).FirstOrDefault();
            if (ui != null)
            {
                var corners = new Vector3[4];
                ui.GetWorldCorners(corners);
                // Uses the midpoint of the bottom-left and top-right world corners.
                return (corners[0] + corners[2]) / 2;
            }
            var cam = Camera.main;
            // Otherwise falls back to the first enabled, non-trigger collider with that name,
            // projected from its bounds centre. A point behind the camera gives null.
            var body = UnityEngine.Object.FindObjectsOfType<Collider>().FirstOrDefault(c => c.name == name && c.enabled && !c.isTrigger);
            if (body == null || cam == null) return null;
            var p = cam.WorldToScreenPoint(body.bounds.center);
            return p.z > 0 ? (Vector2?)new Vector2(p.x, p.y) : null;
        }

        private static void Look()
        {
            Console.WriteLine("scene " + EngineHost.ActiveSceneIndex + " " + EngineHost.ActiveSceneName);
            // Texts inside a Selectable are left out here because they print as that control's
            // label.
            foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => Visible(t.transform) && t.text != "" && t.color.a > 0 && t.GetComponentInParent<Selectable>() == null))
                Console.WriteLine("  text    " + text.name + ": " + text.text.Replace("\n", " / "));
            foreach (var s in UnityEngine.Object.FindObjectsOfType<Selectable>().Where(s => Visible(s.transform)))
            {
                string label = s.GetComponentInChildren<Text>() != null ? s.GetComponentInChildren<Text>().text : "";
                if (s is Toggle toggle) Console.WriteLine("  toggle  " + s.name + (toggle.isOn ? " [x] " : " [ ] ") + label);
                else if (s is InputField field) Console.WriteLine("  input   " + s.name + ": " + field.text);
                else Console.WriteLine("  button  " + s.name + (label != "" && label != s.name ? " (" + label + ")" : "") + (s.IsInteractable() ? "" : " (disabled)"));
            }
            foreach (var panel in UnityEngine.Object.FindObjectsOfType<RectTransform>().Where(r => r.GetComponent<UnityEngine.EventSystems.IDragHandler>() != null && Visible(r)))
                Console.WriteLine("  panel   " + panel.name + " at " + panel.position + " (can be dragged)");
            // Reads the private line field by reflection and prints its first and last drawn
            // points.
            foreach (var line in UnityEngine.Object.FindObjectsOfType<DrawLine>())
            {
                var points = EngineHost.GetField(line, "line") as Vectrosity.VectorLine;
                if (points != null && points.drawnPoints.Length > 0) Console.WriteLine("  line    " + line.name + " from " + points.drawnPoints[0] + " to " + points.drawnPoints[points.drawnPoints.Length - 1]);
            }
            var cam = Camera.main;
            foreach (var c in UnityEngine.Object.FindObjectsOfType<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy))
            {
                if (c.isTrigger) { Console.WriteLine("  trigger " + c.name + " at " + c.transform.position); continue; }
                // With no main camera the point is zero, which fails z > 0, so no object lines
                // print. Only colliders centred in view are listed.
                var v = cam != null ? cam.WorldToViewportPoint(c.bounds.center) : Vector3.zero;
                if (v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1) Console.WriteLine("  object  " + c.name + " at " + c.transform.position + " facing " + c.transform.eulerAngles);
            }
            foreach (var anim in UnityEngine.Object.FindObjectsOfType<Animator>())
            {
                // Lists the parameters whose bool value is true.
                var set = anim.parameters.Where(p => anim.GetBool(p.name)).Select(p => p.name).ToArray();
                if (set.Length > 0) Console.WriteLine("  anim    " + anim.name + ": " + string.Join(", ", set));
            }
            if (BlackMask.Instance != null && Visible(BlackMask.Instance.transform))
                Console.WriteLine("  mask    black, alpha " + BlackMask.Instance.GetComponent<Image>().color.a.ToString("0.00"));
            var es = UnityEngine.EventSystems.EventSystem.current;
            if (es != null)
            {
                var hits = new List<UnityEngine.EventSystems.RaycastResult>();
                // Raycasts the UI at the mouse position and names the first hit.
                es.RaycastAll(new UnityEngine.EventSystems.PointerEventData(es) { position = Input.mousePosition }, hits);
                Console.WriteLine("  mouse   at " + (Vector2)Input.mousePosition + (hits.Count > 0 ? " over " + hits[0].gameObject.name : ""));
            }
            if (cam != null)
            {
                // Names the enabled post-effect components on the camera.
                var effects = cam.GetComponents<PostEffectsBase>().Where(e => e.enabled).Select(e => e.GetType().Name).ToArray();
                Console.WriteLine("  camera  " + cam.name + " at " + cam.transform.position + " facing " + cam.transform.eulerAngles + (effects.Length > 0 ? " with " + string.Join(", ", effects) : ""));
            }
        }

        /// <summary>Prints what a player would notice: scene loads, texts once they settle, panels shown and hidden.</summary>
        private static void Watch()
        {
            if (scene != EngineHost.ActiveSceneIndex)
            {
                scene = EngineHost.ActiveSceneIndex;
                // A new scene clears all three memories, so its texts and panels are reported
                // afresh.
                shownTexts.Clear();
                pendingTexts.Clear();
                panels.Clear();
                Console.WriteLine("== scene " + scene + ": " + EngineHost.ActiveSceneName);
            }
            float now = Time.realtimeSinceStartup;
            foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                int id = text.GetInstanceID();
                // Hidden texts count as empty, so a text that stays hidden long enough to settle
                // and then returns is printed again.
                string value = Visible(text.transform) && text.color.a > 0 && text.GetComponentInParent<Selectable>() == null ? text.text : "";
                // A changed value restarts its timer. A value is printed only after staying
                // unchanged for over 0.3 s and differing from the last printed value, so a text
                // that changes every few frames prints once it settles. Empty values are recorded
                // but not printed.
                if (!pendingTexts.TryGetValue(id, out var pending) || pending.Key != value) pendingTexts[id] = new KeyValuePair<string, float>(value, now);
                else if (now - pending.Value > 0.3f && (!shownTexts.TryGetValue(id, out var shown) || shown != value))
                {
                    shownTexts[id] = value;
                    if (value != "") Console.WriteLine("[ui] " + text.name + ": " + value.Replace("\n", " / "));
                }
            }
            foreach (var panel in UnityEngine.Object.FindObjectsOfType<BasePanel>())
            {
                bool visible = Visible(panel.transform);
                if (!panels.TryGetValue(panel.GetInstanceID(), out var was) || was != visible)
                {
                    // On first sighting a panel prints only if it is visible; after that it prints
                    // on every change.
                    if (was != visible && panels.ContainsKey(panel.GetInstanceID()) || visible) Console.WriteLine("[panel] " + panel.name + (visible ? " shown" : " hidden"));
                    panels[panel.GetInstanceID()] = visible;
                }
            }
        }
    }
}
