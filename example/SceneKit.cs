/*
 * Builds scene objects in code and fills in serialized fields that a scene leaves empty. Common
 * must run first in every scene: it resets the shared placed counter and creates the root canvas
 * that MainCanvas and the UI helpers rely on. Set and Get read and write serialized fields by name
 * through EngineHost. Fill walks a game component's own serializable fields and asks Make for a
 * value for each empty one. Make builds assets, UI objects, boxes or characters, and calls Fill
 * again on any game component it creates, one level deeper, until a depth limit stops the
 * recursion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Example
{
    /// <summary>
    /// What a scene file gives the game: objects with components and serialized field values. A field a scene
    /// leaves to the kit gets a placeholder named after it: an empty pose for a Transform, a clickable box for a
    /// GameObject, a blank clip for an AudioClip, placeholder dialog lines for a TextAsset.
    /// </summary>
    public static class SceneKit
    {
        /// <summary>
        /// The default two speaker names. Dialog uses them when given none, SpeakersFor returns
        /// them when no character array exists, and Make names the two entries of a character array
        /// after index 0 and 1, which matches its fixed array length of 2.
        /// </summary>
        public static readonly string[] Speakers = { "伍连德", "助手" };
        /// <summary>
        /// Counts the boxes placed since the last Common call; each Box takes the next slot of a 9
        /// × 3 grid from it.
        /// </summary>
        private static int placed;

        /// <summary>
        /// Searches every loaded Canvas on each call and returns a root one, or null before Common
        /// has made one.
        /// </summary>
        public static Canvas MainCanvas => UnityEngine.Object.FindObjectsOfType<Canvas>().FirstOrDefault(c => c.isRootCanvas);

        /// <summary>The parts every game scene has: a main camera, the UI root with its shared layer, sound and the platform client.</summary>
        public static void Common(bool withButtons = true)
        {
            // Resetting here starts each scene's grid at slot 0, that is (-4, 0.2, 5).
            placed = 0;
            // The free camera starts at (0, 1, -5), the same point as Pose and the first-person
            // Player. Scenes later look it up by its name.
            var cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            cam.transform.position = new Vector3(0, 1, -5);
            new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule));
            var canvas = new GameObject("Canvas", typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
            var scaler = canvas.GetComponent<CanvasScaler>();
            // With the 1920 × 1080 reference, every anchored position below is in that space; for
            // example, ±900 and 500 sit near the top corners.
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            scaler.referenceResolution = new Vector2(1920, 1080);
            // Zero size with anchors spanning 0 to 1 stretches CommonUI over the whole canvas.
            var common = UI<RectTransform>("CommonUI", canvas.transform, 0, 0);
            common.anchorMin = Vector2.zero;
            common.anchorMax = Vector2.one;
            // The tip image and its Text child share one 200 × 40 size.
            var tip = UI<Image>("BtnTip", canvas.transform, 200, 40);
            UI<Text>("Text", tip.transform, 200, 40);
            tip.gameObject.AddComponent<BtnTip>();
            if (withButtons)
            {
                // The buttons sit along the top edge at y 500: home at the left, and the other
                // three step 120 leftwards from x 900.
                Button("主页", canvas.transform, new Vector2(-900, 500)).gameObject.AddComponent<HomeBtn>();
                Button("关闭", canvas.transform, new Vector2(900, 500)).gameObject.AddComponent<ApplicatonCloseBtn>();
                Button("全屏", canvas.transform, new Vector2(780, 500)).gameObject.AddComponent<FullScreenBtn>();
                Button("登录", canvas.transform, new Vector2(660, 500)).gameObject.AddComponent<LoginBtn>();
            }
            new GameObject("AudioManager", typeof(AudioManager));
            new GameObject("U3DToWebGL", typeof(U3DToWebGL));
        }

        /// <summary>
        /// Creates the object with a RectTransform, so asking for T = RectTransform returns the
        /// existing component instead of adding one. Passing false to SetParent keeps the values
        /// local to the parent, and a null parent leaves the object at the root.
        /// </summary>
        public static T UI<T>(string name, Transform parent, float width, float height) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        public static Text Label(string name, Transform parent, string text, Vector2 position, float width = 600, float height = 60)
        {
            var label = UI<Text>(name, parent, width, height);
            label.text = text;
            // Turning off raycasts on the label keeps it from taking clicks meant for the button
            // or object underneath it.
            label.raycastTarget = false;
            ((RectTransform)label.transform).anchoredPosition = position;
            return label;
        }

        public static Button Button(string name, Transform parent, Vector2 position, float width = 100, float height = 50)
        {
            // The Image gives the button a graphic that receives raycasts. The child label repeats
            // the button's name as its text, at the same size, centred.
            var image = UI<Image>(name, parent, width, height);
            ((RectTransform)image.transform).anchoredPosition = position;
            var button = image.gameObject.AddComponent<Button>();
            Label("Text", image.transform, name, Vector2.zero, width, height);
            return button;
        }

        /// <summary>A box that can be clicked, placed in front of the home camera pose.</summary>
        public static GameObject Box(string name, Transform parent = null)
        {
            // The BoxCollider is what makes the box hit by click raycasts.
            var go = new GameObject(name, typeof(BoxCollider), typeof(MeshRenderer));
            go.transform.SetParent(parent, false);
            int i = placed++;
            // Position is set in world space after parenting, so the box lands in its grid slot
            // whatever the parent is. Only the scale is relative to the parent. For example, slot
            // 10 gives x = -4 + 1 = -3, row 10 / 9 % 3 = 1, y = 1.1. Slot 27 wraps back to slot
            // 0's place.
            go.transform.position = new Vector3(-4 + (i % 9), 0.2f + (i / 9 % 3) * 0.9f, 5);
            go.transform.localScale = Vector3.one * 0.6f;
            return go;
        }

        /// <summary>A character: a box with its speaking effect and portrait camera, walking and animated.</summary>
        public static GameObject Character(string name)
        {
            var go = Box(name);
            // Both children start inactive.
            var huff = new GameObject("Huff", typeof(HuffEffect));
            huff.transform.SetParent(go.transform, false);
            huff.SetActive(false);
            var portrait = new GameObject("Portrait", typeof(Camera));
            portrait.transform.SetParent(go.transform, false);
            portrait.SetActive(false);
            go.AddComponent<Animator>();
            return go;
        }

        /// <summary>A pose that every view shares: the home camera pose, looking at the placed objects.</summary>
        public static Transform Pose(string name)
        {
            var t = new GameObject(name).transform;
            // The rotation is left at the default, facing +z towards the box grid at z 5.
            t.position = new Vector3(0, 1, -5);
            return t;
        }

        /// <summary>
        /// A silent mono clip at 22050 Hz with 22050 × seconds samples, truncated; for example, 0.2
        /// s gives 4410 samples.
        /// </summary>
        public static AudioClip Clip(string name, float seconds = 1f) => AudioClip.Create(name, (int)(22050 * seconds), 1, 22050, false);

        public static TextAsset Dialog(params string[] speakers)
        {
            // An empty speaker list falls back to the two default speakers.
            if (speakers.Length == 0) speakers = Speakers;
            // Writes one line per speaker, each being the name, a full-width colon and a numbered
            // placeholder. The lines are joined by newlines and end with a trailing newline, so
            // two speakers give two lines numbered 1 and 2.
            return new TextAsset(string.Join("\n", speakers.Select((s, i) => s + "：（第" + (i + 1) + "句对白）")) + "\n");
        }

        /// <summary>
        /// Returns the same component so that Set calls chain, and so that Fill can wrap the chain.
        /// </summary>
        public static T Set<T>(this T target, string field, object value) where T : Component
        {
            EngineHost.SetField(target, field, value);
            return target;
        }

        /// <summary>A serialized field's value, as the scene file holds it.</summary>
        public static T Get<T>(this Component target, string field) => (T)EngineHost.GetField(target, field);

        /// <summary>
        /// Limits Fill's base-type walk and Make's recursion to types from the assembly named
        /// "Game".
        /// </summary>
        private static bool IsGameType(Type t) => t.Assembly.GetName().Name == "Game";

        /// <summary>Placeholders for the serialized fields the scene left empty, then for those of the parts they bring.</summary>
        public static T Fill<T>(T component, int depth = 0) where T : Component
        {
            // Collects the instance fields each type in the chain declares itself, skipping
            // readonly and NonSerialized fields, and keeps public ones or those marked
            // SerializeField. The walk stops at BasePanel or at the first base type outside the
            // game assembly.
            var fields = new List<FieldInfo>();
            // A panel's close button and opening button are optional: scenes leave them empty.
            for (var t = component.GetType(); t != null && IsGameType(t) && t != typeof(BasePanel); t = t.BaseType)
                fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))));
            // Characters first, so dialog lines can name them.
            foreach (var f in fields.OrderBy(f => f.FieldType == typeof(TextAsset) ? 1 : 0))
            {
                // A field counts as set when it holds a non-empty array, a live Unity object, or
                // any other non-null value. Boxed numbers, bools and enums are never null, so they
                // are never replaced. Values given by Set before Fill are therefore kept.
                var current = f.GetValue(component);
                if (current is Array a ? a.Length > 0 : current is UnityEngine.Object o ? (bool)o : current != null) continue;
                // Make returns null for types it cannot build; the field then keeps its current
                // value.
                var value = Make(f.FieldType, f.Name, component, fields, depth);
                if (value != null) f.SetValue(component, value);
            }
            return component;
        }

        private static object Make(Type type, string name, Component owner, List<FieldInfo> fields, int depth)
        {
            // Strips a "go_" prefix for object names, so "go_fps" becomes "fps".
            string clean = name.StartsWith("go_") ? name.Substring(3) : name;
            if (type.IsArray)
            {
                var element = type.GetElementType();
                // Uses case-sensitive substring tests, so "navFindings_wuliande" counts as a
                // character array.
                bool speakers = name.Contains("character") || name.Contains("navFinding");
                // Arrays always get two entries. Outside character arrays, each entry is built by
                // name plus index; for example, "go_doors" yields "doors0" and "doors1".
                var array = Array.CreateInstance(element, 2);
                for (int i = 0; i < 2; i++)
                    array.SetValue(speakers && (element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element))
                        ? MakeCharacterLike(element, Speakers[i], depth)
                        : Make(element, clean + i, owner, fields, depth), i);
                return array;
            }
            if (type == typeof(Transform)) return Pose(clean);
            if (type == typeof(GameObject)) return Box(clean);
            if (type == typeof(AudioClip)) return Clip(clean);
            // Passes the unstripped field name, because SpeakersFor matches on its suffix.
            if (type == typeof(TextAsset)) return Dialog(SpeakersFor(name, owner, fields));
            if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(4, 4) { name = clean };
            if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            if (type == typeof(Material)) return new Material(Shader.Find("Standard"));
            if (type == typeof(RenderTexture)) return new RenderTexture(64, 64, 0);
            // Assets above are made at any depth. Components stop at depth 3: Fill at depth 0
            // makes components whose own Fill runs at depth 1, and so on, until Make at depth 3
            // returns null.
            if (!typeof(Component).IsAssignableFrom(type) || depth > 2) return null;
            // These are abstract base types, so each is swapped for a concrete component that can
            // be added.
            if (type == typeof(Graphic) || type == typeof(MaskableGraphic)) type = typeof(Image);
            if (type == typeof(Collider)) type = typeof(BoxCollider);
            if (type == typeof(Renderer)) type = typeof(MeshRenderer);
            if (type.IsAbstract) return null;
            bool ui = typeof(UIBehaviour).IsAssignableFrom(type) || type == typeof(RectTransform) || type == typeof(Canvas);
            // UI components go under the main canvas at 300 × 80, so Common must have run;
            // everything else becomes a grid box.
            GameObject go = ui ? UI<RectTransform>(clean, MainCanvas.transform, 300, 80).gameObject : Box(clean);
            // A Selectable gets an Image first, so it has a graphic to receive clicks.
            if (typeof(Selectable).IsAssignableFrom(type)) go.AddComponent<Image>();
            if (type == typeof(NavFinding)) go.AddComponent<NavMeshAgent>();
            // Reuses a component that is already present, such as the RectTransform of a UI
            // object, instead of adding a second one.
            var made = go.GetComponent(type) ?? go.AddComponent(type);
            if (IsGameType(type)) Fill(made, depth + 1);
            return made;
        }

        private static object MakeCharacterLike(Type element, string name, int depth)
        {
            var go = Character(name);
            // For GameObject arrays the character itself is the entry. Otherwise the component is
            // added to the character, with a NavMeshAgent first when the entry is a NavFinding.
            if (element == typeof(GameObject)) return go;
            if (element == typeof(NavFinding)) go.AddComponent<NavMeshAgent>();
            var c = go.AddComponent(element);
            if (IsGameType(element)) Fill(c, depth + 1);
            return c;
        }

        /// <summary>The speakers of a dialog: the characters in the field that shares its suffix, else the first character field.</summary>
        private static string[] SpeakersFor(string textField, Component owner, List<FieldInfo> fields)
        {
            // Removes "textAsset_" and "dialog" from the field name. For example,
            // "textAsset_wuliande" leaves "wuliande", which matches the field
            // "navFindings_wuliande" by its ending.
            string suffix = textField.Replace("textAsset_", "").Replace("dialog", "");
            var arrays = fields.Where(f => f.FieldType.IsArray && (f.Name.Contains("character") || f.Name.Contains("navFinding"))).ToList();
            // An empty suffix never matches, so the first character array is used instead.
            var match = arrays.FirstOrDefault(f => f.Name.EndsWith(suffix) && suffix != "") ?? arrays.FirstOrDefault();
            if (match == null) return Speakers;
            // Reads the array's current contents, which Fill has already filled because it orders
            // TextAsset fields last. Dead or unset entries are skipped, and each remaining entry
            // contributes its name.
            return ((Array)match.GetValue(owner)).Cast<UnityEngine.Object>().Where(o => o).Select(o => o.name).ToArray();
        }
    }
}
