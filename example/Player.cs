/*
 * Drives the game without a window: it reads text commands, turns them into simulated input on
 * Input and Engine, steps frames, and prints a text picture of the screen. Run splits a line into
 * a verb and its argument, acts on it, and then advances at least one frame through Frames so the
 * game's update code sees the input. Find and PathOf share one path scheme, so a path printed by
 * Show can be given back to click or type. Engine.bQuitRequested ends any frame loop early and
 * makes Run return false.
 */
using System;
using System.IO;
using System.Linq;
using System.Globalization;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The text player: runs frames and reads commands (wait, click, type, tap, key, focus, show, quit).
    /// </summary>
    public class Player
    {
        /// <summary>
        /// Fixed time step of one thirtieth of a second; every command that injects input advances
        /// at least one step of this size.
        /// </summary>
        public const float fFrame = 1f / 30f;
        /// <summary>
        /// Receives command errors, the usage text and Show's screen dump.
        /// </summary>
        readonly TextWriter output;
        /// <summary>Frames keep pace with the clock (the example); tests run them as fast as they go.</summary>
        public bool bRealTime;

        public Player(TextWriter output) { this.output = output; }

        /// <summary>
        /// Runs steps while the summed time is below seconds, so the count is seconds / fFrame
        /// rounded up (float summing can add one); seconds = fFrame gives exactly one step, and
        /// zero or negative gives none.
        /// </summary>
        public void Frames(float seconds)
        {
            // Real time is measured from the start of this call, so pacing is relative to when the
            // command began, not to program start.
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            int n = 0;
            for (float t = 0; t < seconds && !Engine.bQuitRequested; t += fFrame)
            {
                // Each step advances the engine first and then closes the input frame.
                Engine.Step(fFrame);
                Input.EndFrame();
                n++;
                // How many milliseconds simulated time is ahead of the clock: after n = 3 steps,
                // 100 ms are simulated, and if 40 ms have passed it sleeps 60. When behind it
                // never sleeps and never skips steps, and without bRealTime it runs flat out.
                int ahead = (int)(n * fFrame * 1000 - clock.ElapsedMilliseconds);
                if (bRealTime && ahead > 0) System.Threading.Thread.Sleep(ahead);
            }
        }

        /// <summary>Runs one command line; false when the player should stop.</summary>
        public bool Run(string line)
        {
            // Splits into at most two parts, the verb and the rest, so an argument such as the
            // text for type may hold spaces; blank lines and lines starting with # do nothing and
            // keep the player running.
            string[] a = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0 || a[0].StartsWith("#")) return true;
            string arg = a.Length > 1 ? a[1].Trim() : "";
            switch (a[0])
            {
                case "wait":
                    // With no argument it waits one second; the number is parsed with the
                    // invariant culture so "0.5" works in any locale, and a bad number throws out
                    // of Run.
                    Frames(arg == "" ? 1f : float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "click":
                    // Sends OnClick to every script on the found object, with no error if none
                    // handles it, then runs one frame so the handler's effects show.
                    GameObject go = Find(arg);
                    if (go == null) output.WriteLine("no active object " + arg);
                    else { go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); Frames(fFrame); }
                    break;
                case "type":
                    // The first word is the object path and the rest, spaces included, is the
                    // text; with no text the field is emptied. UIInput is looked up on the object
                    // or its parents, so the path may name a child of the field.
                    string[] t = arg.Split(new[] { ' ' }, 2);
                    GameObject field = Find(t[0]);
                    UIInput input = field == null ? null : field.GetComponentInParent<UIInput>();
                    if (input == null) output.WriteLine("no input field " + t[0]);
                    else { input.value = t.Length > 1 ? t[1] : ""; Frames(fFrame); }
                    break;
                case "tap":
                    // Needs two numbers separated by single spaces; fewer throw. The press and its
                    // Began touch take effect in one frame and the release in the next, so the
                    // game sees the down and the up separately.
                    float[] p = arg.Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                    Vector3 pos = new Vector3(p[0], p[1], 0);
                    Input.Press(pos);
                    Input.touches.Add(new Touch { position = pos, phase = TouchPhase.Began, tapCount = 1 });
                    Frames(fFrame);
                    Input.Release(pos);
                    Frames(fFrame);
                    break;
                case "key":
                    // The KeyCode name is matched without regard to case, so "escape" gives
                    // KeyCode.Escape; an unknown name throws.
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                    Frames(fFrame);
                    break;
                case "focus":
                    // Any argument but "off", an empty one included, turns focus on.
                    Engine.SetFocus(arg != "off");
                    Frames(fFrame);
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    return false;
                default:
                    // Unknown verbs print the usage line and the player keeps reading.
                    output.WriteLine("commands: wait <s> | click <path> | type <path> <text> | tap <x> <y> | key <KeyCode> | focus on|off | show | quit");
                    break;
            }
            // A command that made the game ask to quit stops the caller's read loop here.
            return !Engine.bQuitRequested;
        }

        /// <summary>An active object by its path as `show` prints it (a/b/c, "#2" for the second of a name), or by the path's end.</summary>
        public static GameObject Find(string path)
        {
            // Tries an exact full path first, then any path ending in "/" + path, so "b/c" matches
            // "a/b/c" but not "ab/c". FindObjectsOfType returns only active objects, and the first
            // match in its order wins.
            return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
                .FirstOrDefault(g => PathOf(g.transform) == path) ??
                UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
                .FirstOrDefault(g => PathOf(g.transform).EndsWith("/" + path));
        }

        /// <summary>
        /// Builds the path from the root down, joined by "/", recursing through the parents.
        /// </summary>
        public static string PathOf(Transform t)
        {
            string name = t.name;
            if (t.parent != null)
            {
                // Counts earlier active siblings with the same name: with three active children
                // named Cell, the second gets "Cell#2" and the third "Cell#3". Inactive siblings
                // are not counted, so the numbers shift when siblings are shown or hidden.
                int n = t.parent.Cast<Transform>().TakeWhile(s => s != t).Count(s => s.name == t.name && s.gameObject.activeInHierarchy);
                if (n > 0) name += "#" + (n + 1);
            }
            return t.parent == null ? name : PathOf(t.parent) + "/" + name;
        }

        /// <summary>The screen: each active window (root object with widgets) and its visible labels, sprites and buttons.</summary>
        public void Show()
        {
            // Header line with the scene name, Time.time to one decimal, and "(paused)" when
            // timeScale is zero.
            output.WriteLine("== scene " + Application.loadedLevelName + "  time " + Time.time.ToString("F1") + (Time.timeScale == 0 ? " (paused)" : ""));
            // Takes active root objects only, and skips any root with no widget, button or 2D
            // collider below it.
            foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
            {
                UIWidget[] widgets = root.GetComponentsInChildren<UIWidget>();
                UIButton[] buttons = root.GetComponentsInChildren<UIButton>();
                Collider2D[] cells = root.GetComponentsInChildren<Collider2D>();
                if (widgets.Length == 0 && buttons.Length == 0 && cells.Length == 0) continue;
                output.WriteLine("[" + root.name + "]");
                // A transform is printed only if it has label text, a sprite name or a button or
                // listener; newlines in labels are escaped so each entry stays on one line.
                foreach (Transform t in root.GetComponentsInChildren<Transform>())
                {
                    string s = "";
                    UILabel label = t.GetComponent<UILabel>();
                    if (label != null && label.text != "") s += " \"" + label.text.Replace("\n", "\\n") + "\"";
                    UISprite sprite = t.GetComponent<UISprite>();
                    if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) s += " sprite:" + sprite.spriteName;
                    if (t.GetComponent<UIButton>() != null || t.GetComponent<UIEventListener>() != null) s += " [button]";
                    if (s != "") output.WriteLine("  " + PathOf(t) + s);
                }
                foreach (Collider2D c in cells)
                {
                    // Collider objects are listed with screen coordinates from Camera.main, so the
                    // numbers can go straight to tap; with no main camera they print as 0 0.
                    Vector3 p = Camera.main == null ? Vector3.zero : Camera.main.WorldToScreenPoint(c.transform.position);
                    string look = string.Join(" ", c.GetComponentsInChildren<SpriteRenderer>()
                        .Select(r => r.sprite != null ? r.sprite.name : r.name));
                    output.WriteLine("  " + PathOf(c.transform) + " tap " + (int)p.x + " " + (int)p.y + " : " + look);
                }
            }
        }
    }
}
