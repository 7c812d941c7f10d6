// Stand-in for the person at the screen: reads the player's commands and drives the UI, the mouse and the keys (Unity can't run here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        // Reads one command a line until the input ends, `quit` or the game quits.
        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            while (!Engine.Quit && (line = input.ReadLine()) != null)
            {
                Do(line, output);
                output.Flush();
            }
        }

        // Runs one command and returns what it printed, the game's log included.
        public static string Execute(string line)
        {
            var old = Console.Out;
            var sw = new StringWriter();
            Console.SetOut(sw);
            try { Do(line, sw); }
            finally { Console.SetOut(old); }
            return sw.ToString();
        }

        static void Do(string line, TextWriter o)
        {
            line = line.Trim();
            if (line.Length == 0 || line[0] == '#') return;
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line[..sp], rest = sp < 0 ? "" : line[(sp + 1)..].Trim();
            try
            {
                switch (cmd)
                {
                    case "wait": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                    case "click": o.WriteLine(Click(rest)); break;
                    case "type": o.WriteLine(Type(rest)); break;
                    case "choose": o.WriteLine(Choose(rest)); break;
                    case "touch": o.WriteLine(Touch(rest)); break;
                    case "key":
                        if (!Enum.TryParse<KeyCode>(rest, true, out var k)) { o.WriteLine("unknown key: " + rest); break; }
                        Input.PressKey(k);
                        Engine.RunFrame();
                        o.WriteLine("pressed " + k);
                        break;
                    case "screen": o.Write(Screen()); break;
                    case "quit": Engine.Quit = true; break;
                    default: o.WriteLine("unknown command: " + cmd); break;
                }
            }
            catch (Exception e) { o.WriteLine("error: " + Engine.Describe(e)); }
        }

        // ---- the UI commands

        static string Click(string name)
        {
            var go = Find(name, out var why);
            if (go != null)
            {
                var clickGo = Handler<IPointerClickHandler>(go);
                var button = clickGo?.GetComponent<Button>();
                why = Reach(go) ?? (button != null && !button.IsInteractable() ? "not interactable"
                    : clickGo == null && Handler<IPointerDownHandler>(go) == null && go.GetComponentInParent<EventTrigger>() == null ? "nothing to click" : null);
            }
            if (why != null) return $"cannot click {name}: {why}";

            // As Unity's input module: enter, press, release, click; the pointer leaves after the frame.
            var es = EventSystem.current;
            var d = new PointerEventData();
            var chain = new List<GameObject>();
            for (var t = go.transform; t != null; t = t.parent) chain.Add(t.gameObject);
            foreach (var g in chain) Send<IPointerEnterHandler>(g, h => h.OnPointerEnter(d));
            es?.SetSelectedGameObject(null);
            var press = Handler<IPointerDownHandler>(go);
            if (press != null) Send<IPointerDownHandler>(press, h => h.OnPointerDown(d));
            press ??= Handler<IPointerClickHandler>(go);
            if (press != null)
            {
                Send<IPointerUpHandler>(press, h => h.OnPointerUp(d));
                if (press == Handler<IPointerClickHandler>(go)) Send<IPointerClickHandler>(press, h => h.OnPointerClick(d));
            }
            Engine.RunFrame();
            foreach (var g in chain) if (g != null && g.activeInHierarchy) Send<IPointerExitHandler>(g, h => h.OnPointerExit(d));
            return "clicked " + name;
        }

        static string Type(string rest)
        {
            string name, text;
            if (rest.StartsWith("\""))
            {
                int q = rest.IndexOf('"', 1);
                name = rest[1..q]; text = rest[(q + 1)..].TrimStart();
            }
            else
            {
                int sp = rest.IndexOf(' ');
                name = sp < 0 ? rest : rest[..sp]; text = sp < 0 ? "" : rest[(sp + 1)..];
            }
            var f = Control<InputField>(name, out var why);
            if (f == null) return $"cannot type into {name}: {why}";
            f.text = text;
            return $"typed into {name}";
        }

        static string Choose(string rest)
        {
            int sp = rest.LastIndexOf(' ');
            string name = sp < 0 ? rest : rest[..sp].Trim();
            int n = int.Parse(rest[(sp + 1)..], CultureInfo.InvariantCulture);
            var dd = Control<Dropdown>(name, out var why);
            if (dd != null && (n < 0 || n >= dd.options.Count)) why = $"no option {n} ({dd.options.Count} options)";
            if (why != null) return $"cannot choose in {name}: {why}";
            dd.value = n;
            return $"chose {n} \"{dd.options[n].text}\" in {name}";
        }

        static string Touch(string rest)
        {
            var a = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var p = new Vector3(float.Parse(a[0], CultureInfo.InvariantCulture), float.Parse(a[1], CultureInfo.InvariantCulture), 0);
            var ui = UIRaycaster.Raycast(p);
            Input.PressMouse(p);
            Engine.RunFrame();
            return $"touched {rest}" + (ui != null ? $" (over UI: {ui.name})" : "");
        }

        // The control on the named object, if a player can reach it; otherwise null and why.
        static T Control<T>(string name, out string why) where T : Selectable
        {
            var go = Find(name, out why);
            var c = go?.GetComponent<T>();
            if (go != null) why = c == null ? "no " + typeof(T).Name : Reach(go) ?? (c.IsInteractable() ? null : "not interactable");
            return why == null ? c : null;
        }

        // Why the pointer can't reach the object: a CanvasGroup above it blocks input, or another graphic covers it.
        static string Reach(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                    if (g.enabled && (!g.blocksRaycasts || !g.interactable)) return $"input blocked by the CanvasGroup on {t.name}";
            if (!(go.transform is RectTransform rt)) return null;
            var top = UIRaycaster.Raycast(Center(rt));
            return top == null || Under(top, go) || Under(go, top) ? null : "covered by " + Path(top.transform);
        }

        static Vector2 Center(RectTransform rt)
        {
            var b = UIRaycaster.Bounds(rt);
            return new Vector2((b.x + b.z) / 2, (b.y + b.w) / 2);
        }

        static bool Under(GameObject a, GameObject b)
        {
            for (var t = a.transform; t != null; t = t.parent) if (t.gameObject == b) return true;
            return false;
        }

        // The nearest object from go upwards with a live component handling T (Unity's event bubbling).
        static GameObject Handler<T>(GameObject go) where T : class, IEventSystemHandler
        {
            for (var t = go.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Any()) return t.gameObject;
            return null;
        }
        static IEnumerable<T> Handlers<T>(GameObject go) where T : class =>
            go.GetComponents<Component>().Where(c => !(c is Behaviour b) || b.isActiveAndEnabled).OfType<T>();
        static void Send<T>(GameObject go, Action<T> call) where T : class
        {
            foreach (var h in Handlers<T>(go).ToArray()) call(h);
        }

        // ---- finding objects: a name, or a/b/c ending in the object's name; name[k] is the k-th sibling of that name

        static GameObject Find(string path, out string why)
        {
            var segs = path.Split('/');
            var all = new List<GameObject>();
            foreach (var r in Engine.Roots) Walk(r.transform, all);
            var hits = all.Where(g => Matches(g.transform, segs)).ToList();
            var on = hits.Where(g => g.activeInHierarchy).ToList();
            why = hits.Count == 0 ? "not found" : on.Count == 0 ? "not active"
                : on.Count > 1 ? "ambiguous: " + string.Join(" | ", on.Take(3).Select(g => Path(g.transform))) : null;
            return why == null ? on[0] : null;
        }

        static void Walk(Transform t, List<GameObject> all)
        {
            all.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), all);
        }

        static bool Matches(Transform t, string[] segs)
        {
            for (int i = segs.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.name != segs[i] && Label(t) != segs[i]) return false;
            return true;
        }

        static string Label(Transform t)
        {
            if (t.parent == null) return t.name;
            int k = 0, same = 0;
            for (int i = 0; i < t.parent.childCount; i++)
            {
                var c = t.parent.GetChild(i);
                if (c.name != t.name) continue;
                if (c == t) k = same;
                same++;
            }
            return same > 1 ? $"{t.name}[{k}]" : t.name;
        }

        static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + Label(t);

        // ---- screen: the UI tree as drawn (objects that show something, under their parents), then the world objects

        static string Screen()
        {
            var lines = new List<string> { "ui:" };
            foreach (var r in Engine.Roots) Ui(r.transform, -1, 1, lines);
            lines.Add("world:");
            var cam = MainCamera();
            foreach (var r in Engine.Roots) World(r.transform, cam, lines);
            if (GUI.drawn.Count > 0) lines.Add("gui: " + string.Join(" | ", GUI.drawn));
            return string.Join(Environment.NewLine, lines) + Environment.NewLine;
        }

        static void Ui(Transform t, int depth, float alpha, List<string> o)
        {
            var go = t.gameObject;
            if (!go.activeInHierarchy) return;
            if (depth < 0 && t.GetComponent<Canvas>() is Canvas c) { if (!c.enabled) return; depth = 0; }
            if (depth >= 0)
                foreach (var g in t.GetComponents<CanvasGroup>()) if (g.enabled) alpha *= g.alpha;
            if (alpha <= 0.01f) return;
            int at = o.Count;
            for (int i = 0; i < t.childCount; i++) Ui(t.GetChild(i), depth < 0 ? -1 : depth + 1, alpha, o);
            var what = depth < 0 ? "" : Shows(go, alpha);
            if (what.Length > 0 || o.Count > at && depth >= 0) o.Insert(at, new string(' ', 2 * depth) + Label(t) + what);
        }

        static string Shows(GameObject go, float alpha)
        {
            var parts = new List<string>();
            foreach (var c in go.GetComponents<Behaviour>())
            {
                if (!c.enabled) continue;
                float a = c is Graphic gr ? gr.color.a * alpha : 1;
                string fade = a < 0.99f ? $" a={a:0.00}" : "";
                switch (c)
                {
                    case Text x when a > 0.01f && !string.IsNullOrEmpty(x.text): parts.Add(Quote(x.text)); break;
                    case TextMeshProUGUI x when a > 0.01f && !string.IsNullOrEmpty(x.text): parts.Add(Quote(x.text)); break;
                    case Image x when a > 0.01f: parts.Add($"<{(x.sprite != null ? x.sprite.name : "box")}{fade}>"); break;
                    case Button x: parts.Add(!x.IsInteractable() ? "[button off]" : Reach(go) == null ? "[button]" : "[button blocked]"); break;
                    case InputField x: parts.Add($"[input {Quote(x.text)}]"); break;
                    case Dropdown x: parts.Add($"[dropdown {x.value}: {(x.value < x.options.Count ? Quote(x.options[x.value].text) : "-")}]"); break;
                    case Slider x: parts.Add($"[slider {x.value.ToString("0.##", CultureInfo.InvariantCulture)}]"); break;
                    case EventTrigger when go.GetComponent<Button>() == null: parts.Add("[trigger]"); break;
                }
            }
            return string.Concat(parts.Distinct().Select(p => " " + p));
        }

        static string Quote(string s)
        {
            s = Regex.Replace(s, @"</?[a-zA-Z][^<>]*>", "").Replace("\r", "").Replace("\n", "\\n");
            return "\"" + (s.Length > 80 ? s[..77] + "..." : s) + "\"";
        }

        // World objects a player can point at: active, not UI, with a collider, an animator or a line.
        static void World(Transform t, Camera cam, List<string> o)
        {
            var go = t.gameObject;
            if (!go.activeInHierarchy || t.GetComponent<Canvas>() != null) return;
            if (go.GetComponent<Collider>() != null || go.GetComponent<Animator>() != null || go.GetComponent<LineRenderer>() != null)
            {
                var p = t.position;
                var s = cam != null ? cam.WorldToScreenPoint(p) : p;
                o.Add($"{Label(t)} ({Mathf.RoundToInt(s.x)},{Mathf.RoundToInt(cam != null ? s.y : p.z)})");
                return;
            }
            for (int i = 0; i < t.childCount; i++) World(t.GetChild(i), cam, o);
        }

        // Unity's Camera.main: the first enabled camera tagged MainCamera (else the first enabled one).
        static Camera MainCamera()
        {
            var cams = Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Camera>()).Where(c => c.enabled).ToList();
            // Falls back to any enabled camera when none is tagged MainCamera, whereas Unity's
            // Camera.main gives null in that case.
            return cams.FirstOrDefault(c => c.gameObject.tag == "MainCamera") ?? cams.FirstOrDefault();
        }
    }
}
