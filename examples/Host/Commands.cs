// The player's input, as the host takes it: each command does what the event system, the keyboard
// or the inspector would do, then the engine steps a frame.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Commands that act on objects put their work in a delegate that runs during a single stepped
    /// frame; frames and wait step time themselves, and show reads state without stepping.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Flags for the inspector-like Set command: instance fields and properties of the
        /// component's type, public or not.
        /// </summary>
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Runs one command line and returns what it prints.</summary>
        public static string Run(string line)
        {
            // Splitting on spaces with empty entries dropped means runs of spaces between
            // arguments do no harm. A blank line prints nothing and steps no frame.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            // rest is the raw text after the command word with its inner spaces kept, so path
            // commands take it whole; "click UpgradeScreen/Back" gives rest "UpgradeScreen/Back".
            string rest = line.Trim().Substring(words[0].Length).Trim();
            string output = "";
            // input is handed to the one frame stepped at the end of Run. Lambdas that fill output
            // run inside that step, so output is read only afterwards.
            Action input = null;
            switch (words[0])
            {
                // frames and wait return before the trailing one-frame step, so they advance
                // exactly the time asked.
                case "frames": PlayerLoop.Step(int.Parse(words[1])); return "";
                case "wait": PlayerLoop.Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); return "";
                case "show": return Show(rest);
                case "tap": Input.Tap(); break;
                case "click": input = () => output = Click(rest); break;
                // The object is resolved now, so a missing name throws before any frame. The new
                // value is the flip, except that a toggle already on in a group without
                // allowSwitchOff stays on: !true || true gives true.
                case "toggle": { var t = Require(rest).GetComponent<Toggle>(); input = () => t.isOn = !t.isOn || t.group != null && !t.group.allowSwitchOff; break; }
                case "down": input = () => Pointer(rest, true); break;
                case "up": input = () => Pointer(rest, false); break;
                // The two numbers are an offset from the object's position, read with the
                // invariant culture.
                case "drag": input = () => Drag(words[1], Float(words[2]), Float(words[3])); break;
                // "Jump" maps to Space; any other name must be a KeyCode member. The third word
                // "down" presses the key and any other word releases it.
                case "key": Input.SetKey(words[1] == "Jump" ? KeyCode.Space : Enum.Parse<KeyCode>(words[1]), words[2] == "down"); break;
                // Each word after the method name becomes one argument, so an argument can't
                // contain a space.
                case "send": input = () => output = Send(words[1], words[2], words.Skip(3).ToArray()); break;
                // The value joins the remaining words with single spaces, so text with spaces
                // survives, but double spaces collapse to one.
                case "set": input = () => Set(words[1], words[2], string.Join(" ", words.Skip(3))); break;
                // The true argument lets the Animator search reach inactive children.
                case "play": input = () => Require(words[1]).GetComponentInChildren<Animator>(true).Play(words[2]); break;
                case "load": SceneManager.LoadSceneAsync(rest); break;
                // An unknown command returns its message without stepping a frame.
                default: return "unknown command: " + words[0] + "\n";
            }
            PlayerLoop.Step(1, input);
            return output;
        }

        /// <summary>
        /// The invariant culture makes '.' the decimal separator whatever the machine's locale.
        /// </summary>
        static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>An object by name or path ("UpgradeScreen/Back"); an active one first.</summary>
        public static GameObject Find(string path)
        {
            // Splits at the first '/' only. The first part is matched against every object's name,
            // roots or not, and the remainder is a child path for Transform.Find:
            // "UpgradeScreen/Back" looks for the child "Back" under each object named
            // "UpgradeScreen".
            var parts = path.Split('/', 2);
            var found = PlayerLoop.Objects.Where(go => go.name == parts[0])
                .Select(go => parts.Length == 1 ? go.transform : go.transform.Find(parts[1]))
                .Where(t => t != null).Select(t => t.gameObject).ToList();
            // Among several matches an active one wins, then the first inactive one; with no match
            // the result is null.
            return found.FirstOrDefault(go => go.activeInHierarchy) ?? found.FirstOrDefault();
        }

        /// <summary>
        /// Main prints the ArgumentException's message as an error line and keeps reading input.
        /// </summary>
        static GameObject Require(string path) => Find(path) ?? throw new ArgumentException("no object " + path);

        /// <summary>As the event system: only an active, interactable button takes the click.</summary>
        static string Click(string path)
        {
            var button = Require(path).GetComponent<Button>();
            // Like the event system, an inactive, disabled or non-interactable button refuses the
            // click. This is reported as a message, not thrown.
            if (button == null || !button.isActiveAndEnabled || !button.interactable) return path + " cannot be clicked\n";
            PlayerLoop.Run(button.onClick.Invoke);
            return "";
        }

        static void Pointer(string path, bool down)
        {
            var go = Require(path);
            // The event position is the object's own position. Only handlers on this object get
            // the event, not handlers on its parents.
            var data = new PointerEventData { position = go.transform.position };
            PlayerLoop.Run(() =>
            {
                foreach (var c in go.GetComponents<Component>())
                    if (down && c is IPointerDownHandler d) d.OnPointerDown(data);
                    else if (!down && c is IPointerUpHandler u) u.OnPointerUp(data);
            });
        }

        static void Drag(string path, float x, float y)
        {
            var go = Require(path);
            // An object at (2, 3) dragged by "1 0" gives an event position of (3, 3). One OnDrag
            // call is made, with no begin or end event.
            var data = new PointerEventData { position = (Vector2)go.transform.position + new Vector2(x, y) };
            PlayerLoop.Run(() => { foreach (var h in go.GetComponents<IDragHandler>()) h.OnDrag(data); });
        }

        /// <summary>
        /// Calls a public method of one of the object's components, as an animation event or an
        /// outside caller would. An investment pack is granted only by the store's paid answer.
        /// </summary>
        static string Send(string path, string method, string[] args)
        {
            var go = Require(path);
            foreach (var c in go.GetComponents<Component>())
            {
                // The check uses a prefix match and runs before the method lookup, so every
                // DoneBuyInvestment variant on that shop component is refused.
                if (c is BRITEVEX.UI.Shop.InvestmentShop && method.StartsWith("DoneBuyInvestment"))
                    return method + " is refused: only the store's paid answer grants a pack\n";
                // Public instance methods only. Among overloads with the same argument count, the
                // first one reflection returns is used.
                var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                // Components without a match are skipped and the next component is tried.
                if (m == null) continue;
                var values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                object result = null;
                PlayerLoop.Run(() =>
                {
                    result = m.Invoke(c, values);
                    // An IEnumerator result is started as a coroutine on the same component, as a
                    // caller of StartCoroutine would do.
                    if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
                });
                // Coroutines and void or null results print nothing; any other result prints
                // followed by a newline.
                return result == null || result is IEnumerator ? "" : result + "\n";
            }
            // Reached only when no component on the object has a matching method.
            throw new ArgumentException("no method " + method + " on " + path);
        }

        /// <summary>What the inspector does: Component.field value, or Component.field[i] value.</summary>
        static void Set(string path, string member, string value)
        {
            var go = Require(path);
            var parts = member.Split('.', 2);
            // Matches on the component type's short name; First throws when the object has no such
            // component.
            var target = go.GetComponents<Component>().First(c => c.GetType().Name == parts[0]);
            var name = parts[1];
            int index = -1;
            // "levels[2]" becomes index 2 and name "levels".
            if (name.EndsWith("]")) { index = int.Parse(name[(name.IndexOf('[') + 1)..^1]); name = name[..name.IndexOf('[')]; }
            var field = target.GetType().GetField(name, Members);
            // A property is looked up only when no field has that name.
            var property = field == null ? target.GetType().GetProperty(name, Members) : null;
            var type = field?.FieldType ?? property?.PropertyType ?? throw new ArgumentException("no member " + member);
            PlayerLoop.Run(() =>
            {
                if (index >= 0)
                {
                    // An indexed write changes the existing array or list in place. Its element
                    // type is the array element type or the list's first generic argument.
                    var list = (IList)(field != null ? field.GetValue(target) : property.GetValue(target));
                    list[index] = Convert(value, type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0]);
                }
                else if (field != null) field.SetValue(target, Convert(value, type));
                else property.SetValue(target, Convert(value, type));
            });
        }

        static object Convert(string text, Type type)
        {
            // Strings pass through unchanged and enums parse by member name.
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type.IsArray || type.IsGenericType && typeof(IList).IsAssignableFrom(type))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                // Items are comma separated and each is converted recursively: "1, 2,3" for an
                // int[] gives {1, 2, 3}, and empty text gives an empty collection.
                var items = text.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(s => Convert(s.Trim(), element)).ToArray();
                // Arrays can't grow, so a List of the element type collects the items and is then
                // copied into an array of the exact length.
                var list = (IList)Activator.CreateInstance(type.IsArray ? typeof(System.Collections.Generic.List<>).MakeGenericType(element) : type);
                foreach (var item in items) list.Add(item);
                if (!type.IsArray) return list;
                var array = Array.CreateInstance(element, items.Length);
                list.CopyTo(array, 0);
                return array;
            }
            // Everything else goes through ChangeType with the invariant culture, which covers
            // numbers and "True"/"False".
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>The active objects below NAME (or all), with their texts, images, sliders, toggles and buttons.</summary>
        static string Show(string path)
        {
            var text = new StringBuilder();
            // An empty path lists every root object; otherwise only the named object's subtree is
            // listed.
            var roots = path == "" ? PlayerLoop.Objects.Where(g => g.transform.parent == null).ToList() : new System.Collections.Generic.List<GameObject> { Require(path) };
            foreach (var root in roots) Describe(root, 0, text);
            return text.ToString();
        }

        static void Describe(GameObject go, int depth, StringBuilder text)
        {
            // An inactive object is skipped together with its whole subtree.
            if (!go.activeInHierarchy) return;
            // Each level of depth indents by two spaces.
            text.Append(new string(' ', depth * 2)).Append(go.name);
            foreach (var c in go.GetComponents<Component>())
                switch (c)
                {
                    case TextMeshProUGUI t: text.Append(" \"" + t.text + "\""); break;
                    case Text t: text.Append(" \"" + t.text + "\""); break;
                    // Fill is shown only below 1, with two decimals: a fill of 0.5 prints " fill
                    // 0.50".
                    case Image i: text.Append(i.enabled ? $" [image {(i.sprite == null ? "-" : i.sprite.name)}{(i.fillAmount < 1 ? $" fill {i.fillAmount:0.00}" : "")}]" : " [image off]"); break;
                    case Slider s: text.Append($" [slider {s.value:0.00}]"); break;
                    case Toggle t: text.Append(t.isOn ? " [x]" : " [ ]"); break;
                    // Buttons made by Scenes.Btn also carry an Image, so their line shows both an
                    // image and a button bracket.
                    case Button b: text.Append(b.interactable ? " [button]" : " [button disabled]"); break;
                }
            text.Append('\n');
            // Children are described in transform order, one level deeper.
            foreach (Transform child in go.transform) Describe(child.gameObject, depth + 1, text);
        }
    }
}
