/*
 * Drives the game without a player. Main registers the scene builders, loads MainScene and lets it
 * run briefly, then echoes and runs one command per line of standard input until the input ends.
 * Run dispatches on the first word. A command may step frames, set Input values, reach scene
 * objects by name through reflection, or print state. Find resolves names, Script picks a
 * component, Value converts a word to the target type, and Describe prints return values. Any
 * command's error is printed, and the loop moves on to the next line.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using com.selredor.salvation.common;
using com.selredor.utils;
using UnityEngine;
using UnityEngine.UI;

namespace example
{
    /// <summary>
    /// The host: does the engine's part. It starts at "MainScene", then reads one command a line from standard input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Builders must be registered before the first load, because LoadFirstScene and the
            // 'scene' command name scenes by the strings registered here.
            Scenes.Register();
            Engine.LoadFirstScene("MainScene");
            // Gives the first scene about a tenth of a second of frames before any command runs.
            Wait(0.1f);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with '#' are skipped without being echoed.
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                try
                {
                    // Empty entries are dropped, so repeated spaces never produce empty words and
                    // words[0] always exists. The raw line is also passed for commands that need
                    // text containing spaces.
                    Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries), line);
                }
                catch (Exception e)
                {
                    // Call invokes through reflection, which wraps a script's exception in
                    // TargetInvocationException, so the inner message is printed instead.
                    Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
                }
            }
        }

        private static void Run(string[] words, string line)
        {
            // A missing argument throws with the command's name, so 'click' alone prints "'click'
            // needs more words".
            string Word(int i) => i < words.Length ? words[i] : throw new ArgumentException("'" + words[0] + "' needs more words");
            switch (words[0])
            {
                case "wait": Wait(float.Parse(Word(1), CultureInfo.InvariantCulture)); break;
                case "click": Call(Word(1), "OnClick", null); break;
                case "press": Call(Word(1), "OnPress", null); break;
                case "release": Call(Word(1), "OnPressUp", null); break;
                case "touch":
                    // The touch lasts exactly one frame: touchCount is 1 during that single
                    // Engine.Frame call and 0 again afterwards.
                    Input.touchCount = 1;
                    Engine.Frame();
                    Input.touchCount = 0;
                    break;
                // The axis keeps its value across later frames until 'stop' or the other direction
                // changes it.
                case "left": Input.HorizontalAxis = -1; break;
                case "right": Input.HorizontalAxis = 1; break;
                case "stop": Input.HorizontalAxis = 0; break;
                case "jump": Input.JumpButtonDown = true; break;
                case "focus": Engine.SendToAll("OnApplicationFocus", true); break;
                case "pause": Engine.SendToAll("OnApplicationPause", true); break;
                // The optional fourth word becomes the single argument. Without it, a
                // parameterless method is looked up.
                case "call": Call(Word(1), Word(2), words.Length > 3 ? words[3] : null); break;
                case "set": Set(Word(1), Word(2), Word(3)); break;
                case "move":
                    // Sets the world position with z always 0, so 'move WaterMan 5 1.5' gives (5,
                    // 1.5, 0).
                    Find(Word(1)).transform.position = new Vector3(Number(Word(2)), Number(Word(3)), 0);
                    break;
                case "ad": Ad(Word(1), words.Length > 2 ? words[2] : null); break;
                case "scene":
                    // The name is everything after the first space, so names such as 'Chapter
                    // Select' stay whole. One frame runs after the load.
                    UnityEngine.SceneManagement.SceneManager.LoadScene(line.Substring(line.IndexOf(' ') + 1).Trim());
                    Engine.Frame();
                    break;
                case "show": Show(Find(Word(1)).transform, ""); break;
                case "save":
                    var writer = new LitJson.JsonWriter();
                    GlobalManager.Instance().SaveData.ToJson(writer);
                    Console.WriteLine(writer);
                    break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }

        private static void Wait(float seconds)
        {
            // Frame count is seconds / Engine.FrameTime, rounded. If FrameTime were 0.02, 'wait
            // 0.1' would run 5 frames, and a wait under half a frame runs none.
            for (int i = (int)Math.Round(seconds / Engine.FrameTime); i > 0; i--) Engine.Frame();
        }

        private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        /// <summary>An object by name, or by a path "Root/Child".</summary>
        private static GameObject Find(string path)
        {
            // Splits only at the first slash. The part before it names a root in
            // Engine.AllObjects; the rest is a Transform.Find path below that root, e.g.
            // 'EnergyBar/Energy_1'.
            var parts = path.Split('/', 2);
            // With duplicate names, the first one in Engine.AllObjects is used.
            var found = Engine.AllObjects.FirstOrDefault(o => o.name == parts[0]);
            var target = found == null ? null : parts.Length == 1 ? found.transform : found.transform.Find(parts[1]);
            if (target == null) throw new ArgumentException("no object named " + path);
            return target.gameObject;
        }

        private static Behaviour Script(GameObject go, Func<Type, bool> has, string member)
        {
            // When several scripts on one object match, component order decides which is returned.
            return go.GetComponents<Behaviour>().FirstOrDefault(s => has(s.GetType()))
                ?? throw new ArgumentException(go.name + " has no script with " + member);
        }

        private static void Call(string name, string method, string arg)
        {
            // Only methods with zero or one parameter are reachable: one when an argument word is
            // given, none otherwise.
            int count = arg == null ? 0 : 1;
            var go = Find(name);
            var script = Script(go, t => t.GetMethods().Any(m => m.Name == method && m.GetParameters().Length == count), method);
            // Among overloads with the same name and count, the first one GetMethods returns is
            // used.
            var info = script.GetType().GetMethods().First(m => m.Name == method && m.GetParameters().Length == count);
            var args = count == 0 ? new object[0] : new[] { Value(info.GetParameters()[0].ParameterType, arg) };
            var result = info.Invoke(script, args);
            if (info.ReturnType != typeof(void)) Console.WriteLine("returns " + Describe(result));
        }

        private static void Set(string name, string member, string value)
        {
            // Only public fields are found, not properties.
            var script = Script(Find(name), t => t.GetField(member) != null, member);
            var field = script.GetType().GetField(member);
            field.SetValue(script, Value(field.FieldType, value));
        }

        /// <summary>A command's word as the type a script expects: a number, a bool, text, an object's Transform or "x,y,z".</summary>
        private static object Value(Type type, string text)
        {
            if (type == typeof(Transform)) return Find(text).transform;
            if (type == typeof(Vector3))
            {
                // Expects 'x,y,z', e.g. '1,2.5,0'. Fewer than three numbers throws, which Main
                // reports; extra numbers are ignored.
                var xyz = text.Split(',').Select(Number).ToArray();
                return new Vector3(xyz[0], xyz[1], xyz[2]);
            }
            // Uses the invariant culture, so decimals use '.' and bools are 'true' or 'false' in
            // any case.
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static string Describe(object value)
        {
            // Strings are enumerable but are kept whole. Other collections are described item by
            // item, recursively, and joined with ', '.
            if (value is IEnumerable items && !(value is string))
            {
                return string.Join(", ", items.Cast<object>().Select(Describe));
            }
            // A component prints as its object's name; a null result prints as an empty string.
            return value is Component c ? c.gameObject.name : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static void Ad(string what, string style)
        {
            var ad = ADUtil.Instance();
            switch (what)
            {
                // The four readiness words set both flags together. 'fail' and 'ok' change only
                // FailError.
                case "video": ad.IsVideoReady = true; ad.IsFullScreenReady = false; break;
                case "fullscreen": ad.IsVideoReady = false; ad.IsFullScreenReady = true; break;
                case "both": ad.IsVideoReady = true; ad.IsFullScreenReady = true; break;
                case "none": ad.IsVideoReady = false; ad.IsFullScreenReady = false; break;
                case "fail": ad.FailError = "the ad failed to play"; break;
                case "ok": ad.FailError = null; break;
                // The style word must match an AD_STYLE member exactly, since this Enum.Parse is
                // case-sensitive.
                case "show": ad.ShowVideoAD((ADUtil.AD_STYLE)Enum.Parse(typeof(ADUtil.AD_STYLE), style)); break;
                default: Console.WriteLine("unknown ad command: " + what); break;
            }
        }

        /// <summary>The subtree, a line each: name, on or off, position, and text or volume where the object has them.</summary>
        private static void Show(Transform t, string indent)
        {
            // The world position is cast to Vector2, which drops z. activeSelf shows the object's
            // own flag even when a parent is off.
            var line = indent + t.gameObject.name + (t.gameObject.activeSelf ? " on " : " off ") + (Vector2)t.position;
            var text = t.GetComponent<Text>();
            if (text != null) line += " text=\"" + text.text + "\"";
            var audio = t.GetComponent<AudioSource>();
            if (audio != null) line += " volume=" + audio.volume.ToString(CultureInfo.InvariantCulture);
            Console.WriteLine(line);
            // Children print depth-first, each level indented two more spaces.
            for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
        }
    }
}
