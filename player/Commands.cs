// The typed commands that stand in for the screen, the touch input and the editor's menu (see
// README "The player"). Each runs between frames, may span frames, and ends with one acknowledgement
// line: "> ok <command>" or "> error: <what> (<command>)".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The message of a CommandError becomes the acknowledgement text as it is. Any other exception
    /// is reported with its type name in front.
    /// </summary>
    sealed class CommandError : Exception
    {
        public CommandError(string message) : base(message) { }
    }

    /// <summary>
    /// Runs one typed command at a time as an enumerator that is advanced once per frame. Program
    /// calls Start only while Busy is false, because Start replaces m_current.
    /// </summary>
    sealed class Commands
    {
        IEnumerator m_current;
        string m_line;

        public bool Busy { get { return m_current != null; } }

        public void Start(string line)
        {
            line = line.Trim();
            // Blank lines and lines starting with '#' start nothing, so they get no
            // acknowledgement line.
            if (line.Length == 0 || line.StartsWith("#")) return;
            m_line = line;
            // Busy stays true from here until Step sees the enumerator end or throw.
            m_current = Lazy(line);
        }

        // Runs the command inside the first step, so that its errors are acknowledged too.
        IEnumerator Lazy(string line)
        {
            IEnumerator e = Run(line);
            while (e.MoveNext()) yield return e.Current;
        }

        // Advances the running command by one frame's worth.
        public void Step()
        {
            if (m_current == null) return;
            string error = null;
            bool more;
            // Each MoveNext is one frame's share. A command that never yields finishes in the Step
            // that first moves it, before that frame runs.
            try { more = m_current.MoveNext(); }
            catch (CommandError e) { more = false; error = e.Message; }
            catch (Exception e) { more = false; error = e.GetType().Name + ": " + e.Message; }
            if (more) return;
            m_current = null;
            // Every started command gets exactly one acknowledgement, whether it succeeds or
            // throws.
            Console.WriteLine(error == null ? "> ok " + m_line : "> error: " + error + " (" + m_line + ")");
            // Flushed at once so that a reader on a pipe sees the line before the next frame.
            Console.Out.Flush();
        }

        /// <summary>
        /// This is not an iterator, so the parsing and lookups in the switch (Find, float.Parse)
        /// throw as soon as it is called. That is why only Lazy calls it.
        /// </summary>
        IEnumerator Run(string line)
        {
            // The line is trimmed and non-empty here, so words[0] exists. The limit of 2 keeps the
            // rest whole: "type Canvas/Name a b" gives rest "Canvas/Name a b".
            string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "show": return Show(rest);
                case "click": return Click(Find(rest, false));
                case "type": return Type(rest);
                case "scroll": return Scroll(rest);
                case "key": return Key(rest);
                case "mouse": return Mouse(rest);
                // Parsed with the invariant culture: "0.5" parses, while "0,5" throws
                // FormatException and is acknowledged as an error.
                case "wait": return Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                case "menu": return Menu(rest);
                case "scene": return Once(() => SceneManager.LoadSceneNow(rest));
                case "phone": return Once(() => Console.WriteLine(AndroidPhone.JavaSide.Command(rest)));
                // Any argument other than exactly "on" sends false.
                case "pause": return Once(() => EngineHost.SendApplicationPause(rest == "on"));
                case "quit": return Once(() => EngineHost.QuitRequested = true);
                default: throw new CommandError("unknown command " + words[0]);
            }
        }

        /// <summary>
        /// Runs the action on the first MoveNext and ends in the same Step.
        /// </summary>
        static IEnumerator Once(Action a)
        {
            a();
            yield break;
        }

        // ---- paths: Root/child/child over active objects; name[n] picks the n-th (0-based) of equal names ----
        static GameObject Find(string path, bool inactive)
        {
            if (path.Length == 0) throw new CommandError("no path");
            string[] parts = path.Split('/');
            IEnumerable<GameObject> level = EngineHost.Roots();
            GameObject found = null;
            foreach (string part in parts)
            {
                string name = part;
                int index = 0;
                int br = part.LastIndexOf('[');
                // br > 0 keeps a name that starts with '[' literal. If the brackets do not hold an
                // int, the whole part stays the name and TryParse leaves index at 0. "Button[1]"
                // is the second matching Button, and a negative index skips nothing.
                if (br > 0 && part.EndsWith("]") && int.TryParse(part.Substring(br + 1, part.Length - br - 2), out index)) name = part.Substring(0, br);
                // Without inactive, an inactive object stops the path even when the object below
                // it is active.
                found = level.Where(g => g.name == name && (inactive || g.activeSelf)).Skip(index).FirstOrDefault();
                if (found == null) throw new CommandError("no " + (inactive ? "" : "active ") + "object " + path);
                level = Children(found);
            }
            return found;
        }

        static IEnumerable<GameObject> Children(GameObject go)
        {
            Transform t = go.transform;
            // Direct children only, in sibling order, which is the order that [n] counts in.
            for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i).gameObject;
        }

        // ---- show [-a] [path] ----
        static IEnumerator Show(string rest)
        {
            // Flags are recognised only in the order -a then -p. "-p -a" leaves "-a" as the path.
            bool inactive = rest == "-a" || rest.StartsWith("-a ");
            if (inactive) rest = rest.Substring(2).Trim();
            bool positions = rest == "-p" || rest.StartsWith("-p ");
            if (positions) rest = rest.Substring(2).Trim();
            StringBuilder sb = new StringBuilder();
            if (rest.Length == 0)
            {
                foreach (GameObject r in EngineHost.Roots())
                    if (inactive || r.activeSelf) Describe(r, 0, inactive, positions, sb);
            }
            else Describe(Find(rest, inactive), 0, inactive, positions, sb);
            Console.Write(sb.ToString());
            yield break;
        }

        // positions (show -p): each object's local position (and rotation when it has one), as the editor's inspector does.
        static void Describe(GameObject go, int depth, bool inactive, bool positions, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(go.name);
            List<string> items = new List<string>();
            if (!go.activeSelf) items.Add("active=false");
            if (positions)
                items.Add("Transform{localPosition=" + go.transform.localPosition + (go.transform.localEulerAngles == Vector3.zero ? "" : "; localEulerAngles=" + go.transform.localEulerAngles) + "}");
            foreach (Component c in EngineHost.ComponentsOf(go))
            {
                if (c is Transform) continue;
                List<string> members = new List<string>();
                if (c is Text text) members.Add("text=" + Escape(text.text));
                if (c is InputField field) members.Add("text=" + Escape(field.text));
                if (c is TextMesh mesh) members.Add("text=" + Escape(mesh.text));
                if (c is Image image) members.Add("sprite=" + (image.sprite ? image.sprite.name : ""));
                // Shown only below 1, to two decimals, so 0.333 prints as 0.33.
                if (c is Image filled && filled.fillAmount < 1f) members.Add("fillAmount=" + filled.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
                if (c is Selectable sel && !sel.interactable) members.Add("interactable=false");
                if (c is Behaviour b && !b.enabled) members.Add("enabled=false");
                items.Add(c.GetType().Name + (members.Count > 0 ? "{" + string.Join("; ", members) + "}" : ""));
            }
            if (items.Count > 0) sb.Append(" : ").Append(string.Join(" ", items));
            sb.Append('\n');
            foreach (GameObject child in Children(go))
                if (inactive || child.activeSelf) Describe(child, depth + 1, inactive, positions, sb);
        }

        /// <summary>
        /// Backslashes are doubled first so that the "\n" added next is not doubled again. Newlines
        /// become "\n" and CRs are dropped, which keeps each object on one output line. Null counts
        /// as empty.
        /// </summary>
        static string Escape(string s) { return (s ?? "").Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", ""); }

        // ---- click: UI pointer handlers, else a mouse press on its collider through the camera ----
        static IEnumerator Click(GameObject go)
        {
            if (!go.activeInHierarchy) throw new CommandError("object is inactive: " + go.name);
            if (BaseInputModule.Click(go)) yield break;
            Collider col = EngineHost.ComponentsOf(go).OfType<Collider>().FirstOrDefault(c => c.enabled);
            if (col == null) throw new CommandError("nothing takes a click on " + go.name);
            // The press goes to the transform's position, not to the centre of the collider's
            // bounds.
            Vector3 world = col.transform.position;
            Camera cam = Camera.main;
            if (cam == null) throw new CommandError("no camera to click " + go.name + " through");
            Vector3 screen = cam.WorldToScreenPoint(world);
            // WorldToScreenPoint gives z as the depth in front of the camera, so a z of zero or
            // less means the point is not in view.
            if (screen.z <= 0f) throw new CommandError(go.name + " is behind the camera");
            Input.SetMousePosition(screen.x, screen.y);
            // Down for one frame and up the next, so this command spans two frames.
            Input.SetMouseButton(0, true);
            yield return null;
            Input.SetMouseButton(0, false);
            yield return null;
        }

        // ---- type <path> <text> ----
        static IEnumerator Type(string rest)
        {
            int sp = rest.IndexOf(' ');
            // The path ends at the first space and so cannot contain spaces. The text may contain
            // spaces, and it is empty when none is given.
            string path = sp < 0 ? rest : rest.Substring(0, sp);
            string text = sp < 0 ? "" : rest.Substring(sp + 1);
            GameObject go = Find(path, false);
            InputField field = EngineHost.ComponentsOf(go).OfType<InputField>().FirstOrDefault();
            if (field == null) throw new CommandError("no InputField on " + path);
            if (!field.Type(text)) throw new CommandError("InputField can't be edited: " + path);
            yield break;
        }

        // ---- scroll <path> <x> <y>: drags the object's ScrollRect to that normalized position (y 1 top, 0 bottom) ----
        static IEnumerator Scroll(string rest)
        {
            // A plain split: a double space makes an empty field and fails the count of 3.
            string[] words = rest.Split(' ');
            if (words.Length != 3) throw new CommandError("scroll <path> <x> <y>");
            ScrollRect scroll = EngineHost.ComponentsOf(Find(words[0], false)).OfType<ScrollRect>().FirstOrDefault();
            if (scroll == null) throw new CommandError("no ScrollRect on " + words[0]);
            scroll.normalizedPosition = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
            // One frame runs after the position is set, before the acknowledgement.
            yield return null;
        }

        // ---- key <KeyCode>: down during the next frame ----
        static IEnumerator Key(string rest)
        {
            KeyCode key;
            // Case-insensitive. As with any Enum.TryParse, a number such as "13" also parses.
            if (!Enum.TryParse(rest, true, out key)) throw new CommandError("unknown key " + rest);
            Input.PressKey(key);
            yield return null;
        }

        // ---- mouse <x> <y> down|up|move (screen pixels, origin bottom-left) ----
        static IEnumerator Mouse(string rest)
        {
            string[] p = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length != 3) throw new CommandError("usage: mouse <x> <y> down|up|move");
            // The position is set before the action word is checked, so a bad word still moves the
            // pointer.
            Input.SetMousePosition(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture));
            if (p[2] == "down") Input.SetMouseButton(0, true);
            else if (p[2] == "up") Input.SetMouseButton(0, false);
            else if (p[2] != "move") throw new CommandError("usage: mouse <x> <y> down|up|move");
            yield return null;
        }

        // ---- wait <seconds>: real time, frames keep running ----
        static IEnumerator Wait(float seconds)
        {
            // Uses a Stopwatch rather than game time, so the time scale does not stretch the wait.
            // Zero or a negative value ends on the first Step.
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.Elapsed.TotalSeconds < seconds) yield return null;
        }

        // ---- menu <path> <ComponentType> <menu item>: an editor [ContextMenu] item ----
        static IEnumerator Menu(string rest)
        {
            string[] p = rest.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length != 3) throw new CommandError("usage: menu <path> <ComponentType> <menu item>");
            // Inactive objects are searched too, so menu items work on hidden objects.
            GameObject go = Find(p[0], true);
            // Matched by short type name, and the first component of that type on the object wins.
            Component c = EngineHost.ComponentsOf(go).FirstOrDefault(x => x.GetType().Name == p[1]);
            if (c == null) throw new CommandError("no " + p[1] + " on " + p[0]);
            // The most-derived type comes first. DeclaredOnly lists each method only at the type
            // that declares it, and the first method carrying the item wins.
            for (Type t = c.GetType(); t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.GetCustomAttributes<ContextMenu>().Any(a => a.menuItem == p[2]))
                    {
                        // Invoked with no arguments. A method that takes parameters throws
                        // TargetParameterCountException, which Step reports by its type name.
                        try { m.Invoke(m.IsStatic ? null : c, null); }
                        catch (TargetInvocationException e) { throw new CommandError((e.InnerException ?? e).GetType().Name + ": " + (e.InnerException ?? e).Message); }
                        yield break;
                    }
            throw new CommandError("no menu item '" + p[2] + "' on " + p[1]);
        }
    }
}
