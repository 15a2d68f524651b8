// The host plays the engine's part: it starts a scene, runs frames, feeds the player's input and
// shows the scene as text. The console start and the tests drive the game through it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public class GameHost
    {
        readonly StringBuilder output = new StringBuilder();
        int errorsSeen, urlsSeen, reportsSeen;
        string lastScene;

        public bool Quit => Application.quitRequested;
        public string Scene => Engine.activeScene;

        /// <summary>A fresh engine, fresh game statics and the prefs file (null: in memory), then the scene.</summary>
        public void Start(string scene, string prefsFile = null)
        {
            Engine.Reset();
            ResetGameStatics();
            PlayerPrefs.Open(prefsFile);
            Scenes.RegisterAll();
            // The boot scenes hold the persistent managers; starting anywhere else places them first.
            if (scene != "Intro1" && scene != "Intro2") Engine.Build(BootScenes.PlaceManagers);
            Engine.LoadNow(scene);
            lastScene = scene;
            output.AppendLine("scene: " + scene);
            Frames(1);
        }

        /// <summary>Game classes keep state in statics across scenes; a new start is a new process for them.</summary>
        static void ResetGameStatics()
        {
            foreach (var type in typeof(GameManager).Assembly.GetTypes())
            {
                if (type.ContainsGenericParameters) continue;
                var fields = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsLiteral && !f.IsInitOnly).ToList();
                if (fields.Count == 0) continue;
                if (type.TypeInitializer != null) type.TypeInitializer.Invoke(null, null);
                else foreach (var f in fields) f.SetValue(null, null);
            }
        }

        public string TakeOutput()
        {
            var errors = Engine.errors;
            for (; errorsSeen < errors.Count; errorsSeen++)
                output.AppendLine("error: " + string.Join("\n", errors[errorsSeen].Split('\n').Take(3)));
            var text = output.ToString().TrimEnd();
            output.Clear();
            return text;
        }

        void Frames(int count)
        {
            for (int i = 0; i < count && !Quit; i++)
            {
                Engine.Frame();
                if (Engine.activeScene != lastScene)
                {
                    lastScene = Engine.activeScene;
                    output.AppendLine("scene: " + lastScene);
                }
                WatchTexts(false);
                WatchReports();
            }
            WatchTexts(true);
        }

        class Seen { public string text, shown; public int stable; }
        readonly Dictionary<Text, Seen> texts = new Dictionary<Text, Seen>();

        /// <summary>
        /// The display as text: a UI text that changes after its scene is built is shown once it is
        /// on screen and has held still for half a second (so a typing animation shows once,
        /// finished), or at the end of the command.
        /// </summary>
        void WatchTexts(bool flush)
        {
            foreach (var go in Engine.objects)
            {
                if (go.destroyed) continue;
                foreach (var c in go.components)
                {
                    if (!(c is Text t)) continue;
                    if (!texts.TryGetValue(t, out var seen)) { texts[t] = new Seen { text = t.text, shown = t.text }; continue; }
                    if (seen.text != t.text) { seen.text = t.text; seen.stable = 0; }
                    else seen.stable++;
                    if (seen.text != seen.shown && go.activeInHierarchy && (seen.stable >= 30 || flush))
                    {
                        seen.shown = seen.text;
                        output.AppendLine(PathOf(go) + ": \"" + seen.text.Replace("\n", "\\n") + "\"");
                    }
                }
            }
            if (flush) foreach (var dead in texts.Keys.Where(k => k.destroyed).ToList()) texts.Remove(dead);
        }

        /// <summary>What the game hands outside itself: the addresses it opens and the achievements it reports.</summary>
        void WatchReports()
        {
            for (; urlsSeen < Application.openedUrls.Count; urlsSeen++) output.AppendLine("open url: " + Application.openedUrls[urlsSeen]);
            for (; reportsSeen < Social.reported.Count; reportsSeen++) output.AppendLine("achievement: " + Social.reported[reportsSeen]);
        }

        static string PathOf(GameObject go)
        {
            var parts = new List<string>();
            for (var t = go.transform; t != null; t = t.parent) parts.Insert(0, t.name);
            return string.Join("/", parts);
        }

        /// <summary>Runs one command line and returns what it shows.</summary>
        public string Run(string line)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words.Length == 0 ? "" : words[0])
                {
                    case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                    case "click": Click(words[1]); break;
                    case "drag": Drag(words.Skip(1).ToArray()); break;
                    case "call": Call(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null); break;
                    case "mouse": Mouse(words[1], Num(words[2]), Num(words[3]), words.Length > 4 && words[4] == "world", words.Length > 4 && words[4] != "world" ? words[4] : null); break;
                    case "touch": Touch(words[1], Enumerable.Range(0, (words.Length - 2) / 2).Select(i => new Vector2(Num(words[2 + 2 * i]), Num(words[3 + 2 * i]))).ToArray()); break;
                    case "key": Key(words[1]); break;
                    case "dump": output.Append(Dump(words.Length > 1 ? words[1] : null)); break;
                    case "prefs": output.Append(Prefs()); break;
                    case "scene": output.AppendLine(Scene); break;
                    default: output.AppendLine("unknown command: " + line.Trim()); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                output.AppendLine("usage: wait S | click PATH | drag PATH PATH... | call PATH METHOD [ARG] | mouse down|move|up X Y [world|PATH] | touch began|moved|ended X Y [X2 Y2] | key NAME | dump [PATH] | prefs | scene");
            }
            return TakeOutput();
        }

        static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        public void Wait(float seconds) => Frames((int)Math.Round(seconds * 60f));

        /// <summary>The object at PATH: names from a scene root joined by '/', "Name[i]" for the i-th of that name.</summary>
        public GameObject Find(string path)
        {
            List<Transform> level = Engine.objects.Where(g => !g.destroyed && g.transform.parent == null).Select(g => g.transform).ToList();
            Transform found = null;
            foreach (var part in path.Split('/'))
            {
                string name = part;
                int index = 0;
                int bracket = part.LastIndexOf('[');
                if (bracket > 0 && part.EndsWith("]") && int.TryParse(part.Substring(bracket + 1, part.Length - bracket - 2), out index))
                    name = part.Substring(0, bracket);
                var matches = level.Where(t => t.name == name).ToList();
                if (index >= matches.Count) return null;
                found = bracket > 0 && part.EndsWith("]") ? matches[index] : matches.FirstOrDefault(t => t.gameObject.activeInHierarchy) ?? matches[0];
                level = found.children;
            }
            return found?.gameObject;
        }

        GameObject FindActive(string path)
        {
            var go = Find(path);
            if (go == null) output.AppendLine("no object at " + path);
            else if (!go.activeInHierarchy) { output.AppendLine(path + " is not active"); return null; }
            return go;
        }

        public void Click(string path)
        {
            var go = FindActive(path);
            if (go == null) return;
            var selectable = go.components.OfType<Selectable>().FirstOrDefault();
            if (selectable != null && !selectable.interactable)
            {
                output.AppendLine(path + " is not interactable");
                return;
            }
            if (selectable is Button button)
                Engine.Safe(() => button.onClick.Invoke(), "click " + path);
            else if (selectable is Toggle toggle)
                Engine.Safe(() => toggle.isOn = !toggle.isOn, "click " + path);
            else
            {
                var data = new PointerEventData { pointerPress = go };
                foreach (var h in go.components.OfType<IPointerDownHandler>().ToList()) Engine.Safe(() => h.OnPointerDown(data), "pointer down " + path);
                foreach (var h in go.components.OfType<IPointerUpHandler>().ToList()) Engine.Safe(() => h.OnPointerUp(data), "pointer up " + path);
            }
            Frames(1);
        }

        /// <summary>Pointer down on the first object, held over each next one in turn (pointer enter), then up.</summary>
        public void Drag(params string[] paths)
        {
            var first = FindActive(paths[0]);
            if (first == null) return;
            var data = new PointerEventData { pointerPress = first };
            Input.mouseHeld = Input.mouseDown = true;
            foreach (var h in first.components.OfType<IPointerDownHandler>().ToList()) Engine.Safe(() => h.OnPointerDown(data), "pointer down " + paths[0]);
            Frames(1);
            foreach (var path in paths.Skip(1))
            {
                var go = FindActive(path);
                if (go != null) foreach (var h in go.components.OfType<IPointerEnterHandler>().ToList()) Engine.Safe(() => h.OnPointerEnter(data), "pointer enter " + path);
                Frames(1);
            }
            Input.mouseHeld = false;
            Input.mouseUp = true;
            foreach (var h in first.components.OfType<IPointerUpHandler>().ToList()) Engine.Safe(() => h.OnPointerUp(data), "pointer up " + paths[0]);
            Frames(1);
        }

        public void Call(string path, string method, string arg)
        {
            var go = FindActive(path);
            if (go == null) return;
            var target = go.components.OfType<MonoBehaviour>().FirstOrDefault(mb => Engine.FindMethod(mb.GetType(), method, arg == null ? 0 : 1) != null);
            if (target == null) { output.AppendLine("no script on " + path + " has " + method); return; }
            Engine.SendMessage(go, method, arg);
            Frames(1);
        }

        /// <summary>
        /// The pointer (mouse button 0) in screen pixels, or in world units through Camera.main;
        /// on the UI object at PATH, if given, whose pointer handlers get the press and release.
        /// </summary>
        public void Mouse(string action, float x, float y, bool world = false, string on = null)
        {
            var p = new Vector3(x, y, 0);
            if (world) p = Camera.main.WorldToScreenPoint(p);
            Input.pointer = new Vector3(p.x, p.y, 0);
            EventSystem.current.pointerOverUI = on != null;
            if (action == "down") { Input.mouseHeld = true; Input.mouseDown = true; }
            else if (action == "up") { Input.mouseHeld = false; Input.mouseUp = true; }
            else if (action != "move") { output.AppendLine("mouse down|move|up X Y [world|PATH]"); return; }
            var go = on == null ? null : FindActive(on);
            var data = new PointerEventData { pointerPress = go, position = new Vector2(p.x, p.y) };
            if (go != null && action == "down") foreach (var h in go.components.OfType<IPointerDownHandler>().ToList()) Engine.Safe(() => h.OnPointerDown(data), "pointer down " + on);
            if (go != null && action == "up") foreach (var h in go.components.OfType<IPointerUpHandler>().ToList()) Engine.Safe(() => h.OnPointerUp(data), "pointer up " + on);
            Frames(1);
        }

        /// <summary>One or two fingers in screen pixels, all in the phase given; the mouse position follows the first, as on a phone.</summary>
        public void Touch(string phase, params Vector2[] points)
        {
            var p = Enum.Parse<TouchPhase>(phase, true);
            Input.touchList = points.Select((v, i) => new Touch { position = v, phase = p, fingerId = i }).ToArray();
            Input.pointer = points[0];
            EventSystem.current.pointerOverUI = false;
            Frames(1);
        }

        public void Key(string name)
        {
            Input.keysDown.Add(Enum.Parse<KeyCode>(name, true));
            Frames(1);
        }

        public string Prefs()
        {
            var sb = new StringBuilder();
            foreach (var p in PlayerPrefs.All()) sb.AppendLine(p.Key + " = " + p.Value);
            return sb.ToString();
        }

        /// <summary>The active objects under PATH (or every scene root) with what they show.</summary>
        public string Dump(string path = null)
        {
            var sb = new StringBuilder();
            if (path == null)
            {
                foreach (var go in Engine.objects.Where(g => !g.destroyed && g.transform.parent == null).ToList())
                    DumpTree(go, 0, sb);
            }
            else
            {
                var go = FindActive(path);
                if (go != null) DumpTree(go, 0, sb);
            }
            return sb.ToString();
        }

        static void DumpTree(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(go.name).Append(Describe(go)).AppendLine();
            foreach (var child in go.transform.children.ToList()) DumpTree(child.gameObject, depth + 1, sb);
        }

        static string Hex(Color c) => "#" + ColorUtility.ToHtmlStringRGBA(c);

        static string Describe(GameObject go)
        {
            var sb = new StringBuilder();
            var scale = go.transform.localScale;
            if (scale != Vector3.one) sb.Append($" scale={scale.x:0.##}");
            foreach (var c in go.components)
            {
                switch (c)
                {
                    case Text t: sb.Append(" text=\"").Append(t.text.Replace("\n", "\\n")).Append('"'); if (t.color.a < 1f) sb.Append($" alpha={t.color.a:0.##}"); break;
                    case TextMesh t: sb.Append(" text=\"").Append(t.text.Replace("\n", "\\n")).Append('"'); break;
                    case Image i:
                        if (i.sprite != null) sb.Append(" sprite=").Append(i.sprite.name.Length > 0 ? i.sprite.name : "(made)");
                        if (i.color != Color.white) sb.Append(" color=").Append(Hex(i.color));
                        if (i.fillAmount < 1f) sb.Append($" fill={i.fillAmount:0.##}");
                        break;
                    case SpriteRenderer r:
                        if (r.sprite != null) sb.Append(" sprite=").Append(r.sprite.name.Length > 0 ? r.sprite.name : "(made)");
                        if (r.color != Color.white) sb.Append(" color=").Append(Hex(r.color));
                        break;
                    case Toggle t: sb.Append(t.isOn ? " [on]" : " [off]"); if (!t.interactable) sb.Append(" [not interactable]"); break;
                    case Button b: if (!b.interactable) sb.Append(" [not interactable]"); break;
                    case Animator a:
                        if (a.triggers.Count > 0) sb.Append(" triggers=").Append(string.Join(",", a.triggers));
                        foreach (var p in a.parameters) sb.Append(' ').Append(p.Key).Append('=').Append(p.Value);
                        break;
                    case Camera cam: sb.Append($" camera x={cam.transform.position.x:0.##} y={cam.transform.position.y:0.##}"); break;
                    case AudioSource s: if (s.isPlaying) sb.Append(" playing=").Append(s.clip?.name).Append(s.mute ? " (muted)" : ""); break;
                    case MonoBehaviour mb when mb.GetType().Assembly != typeof(Engine).Assembly: sb.Append(" <").Append(mb.GetType().Name).Append('>'); break;
                }
            }
            return sb.ToString();
        }
    }
}
