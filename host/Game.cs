/*
 * Drives the game without a screen from text commands. The constructor resets the Engine, gives it
 * the data and cloud folders, moves the device clock forward and loads the first scene. Do then
 * turns one command line at a time into button clicks, touch frames, waits and text reports. Each
 * touch state is set on Input and followed by one Engine.Step, so one touch phase lasts one step.
 * Click and Show find buttons through the same Reachable query, so the icon numbers Show prints
 * are the ones click takes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using GooglePlayGames;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameGUI = Reactor.GUI;

namespace ReactorHost
{
    // The Unity player's part: starts the game on a phone-like device and plays the commands a player
    // gives: click, tap, drag, swipe, pinch, key, wait, pause, show and quit.
    public class Game
    {
        public bool Over
        {
            get { return Application.quitRequested; }
        }

        public Game(string dataFolder, string cloudFolder, SystemLanguage language, double awaySeconds = 0)
        {
            Engine.Reset();
            Engine.SetDataFolder(dataFolder);
            // Advances the device clock before the first scene loads, so the game starts as if
            // that much time had passed while it was closed.
            Engine.DeviceClock += awaySeconds;
            PlayGamesPlatform.CloudFolder = cloudFolder;
            Application.systemLanguage = language;
            Scenes.Register();
            SceneManager.LoadScene(0);
            // Two steps run before the first command, so the first scene has run two frames when
            // Do is first called.
            Engine.Step();
            Engine.Step();
        }

        // plays one command line; false when it is not a command
        public bool Do(string line)
        {
            // A null separator splits on any whitespace and empty entries are dropped, so repeated
            // spaces or tabs between words make no difference.
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # count as handled and are not echoed.
            if (words.Length == 0 || words[0].StartsWith("#"))
                return true;
            // The command is echoed before it runs, even when it then turns out to lack a word or
            // a number.
            Engine.Output.WriteLine("> " + line.Trim());
            // a command without its words, or with a word that is no number, is no command
            try
            {
                switch (words[0])
                {
                    case "click":
                        // The optional third word picks among buttons of the same name, 1 for the
                        // first.
                        Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                        return true;
                    // A tap takes three steps: a Began touch, an Ended touch at the same screen
                    // point, then no touches.
                    case "tap":
                        Touch(World(words, 1));
                        Touch(World(words, 1), TouchPhase.Ended);
                        Release();
                        return true;
                    // drag takes world coordinates and turns them into screen points, while swipe
                    // takes screen pixels as they are.
                    case "drag":
                        Drag(World(words, 1), World(words, 3));
                        return true;
                    case "swipe":
                        Swipe(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
                        return true;
                    case "pinch":
                        Pinch(Number(words[1]));
                        return true;
                    case "key":
                        // Only the escape key is known; any other key name makes the line no
                        // command.
                        if (words[1] != "escape")
                            return false;
                        Input.PressKey(KeyCode.Escape);
                        Engine.Step();
                        return true;
                    case "wait":
                        Engine.Run(Number(words[1]));
                        return true;
                    case "pause":
                        Engine.Pause(Number(words[1]));
                        Engine.Step();
                        return true;
                    case "show":
                        Engine.Output.Write(Show());
                        return true;
                    case "quit":
                        Engine.Quit();
                        return true;
                    // Returning false here makes the caller also print its usage line.
                    default:
                        Engine.Output.WriteLine("unknown command: " + words[0]);
                        return false;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                return false;
            }
        }

        static float Number(string word)
        {
            // With the invariant culture, 1.5 parses the same under any machine locale.
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        // a world point given as two words, as the screen point of the camera that shows it
        static Vector2 World(string[] words, int first)
        {
            // The screen point's z is dropped when the Vector3 converts to a Vector2.
            return Camera.main.WorldToScreenPoint(new Vector3(Number(words[first]), Number(words[first + 1]), 0));
        }

        void Click(string name, int nth)
        {
            // With nth 2 the first match is skipped; an nth past the matches, or a name with no
            // reachable button, gives null, and an nth of 0 or less skips nothing.
            Button button = Reachable().Where(b => b.name == name).Skip(nth - 1).FirstOrDefault();
            if (button == null || !Engine.Click(button))
                Engine.Output.WriteLine("(" + name + " cannot be clicked now)");
            // The step runs even when nothing was clicked, so a failed click still advances one
            // frame.
            Engine.Step();
        }

        static IEnumerable<Button> Buttons()
        {
            // Every scene object with a Button, inactive ones included; Reachable filters them.
            return Engine.SceneObjects().Select(g => g.GetComponent<Button>()).Where(b => b != null);
        }

        // the shown buttons whose centre is on the screen, where a finger reaches them
        static IEnumerable<Button> Reachable()
        {
            return Buttons().Where(b => b.gameObject.activeInHierarchy && OnScreen(b.transform));
        }

        // a point of a world-space canvas is seen through the camera, one of the screen's canvas as it is;
        // a scroll view's content can be scrolled onto the screen
        static bool OnScreen(Transform transform)
        {
            Vector3 point = transform.position;
            Canvas canvas = null;
            // The walk stops at the nearest Canvas, so a ScrollContent above that canvas is not
            // seen.
            for (Transform t = transform; t != null && canvas == null; t = t.parent)
            {
                if (t.GetComponent<ScrollContent>() != null)
                    return true;
                canvas = t.GetComponent<Canvas>();
            }
            // On a screen-space canvas, or with no canvas at all, the position is taken as screen
            // pixels already.
            if (canvas != null && canvas.renderMode == RenderMode.WorldSpace)
                point = Camera.main.WorldToScreenPoint(point);
            // Bounds are inclusive: a centre exactly on a screen edge counts as on screen.
            return point.x >= 0 && point.x <= Screen.width && point.y >= 0 && point.y <= Screen.height;
        }

        static void Touch(Vector2 position, TouchPhase phase = TouchPhase.Began)
        {
            // Only finger 0 is down; each call replaces the whole set of touches.
            Input.SetTouches(new Touch { fingerId = 0, position = position, phase = phase });
            Engine.Step();
        }

        static void Release()
        {
            // No arguments means no finger is down.
            Input.SetTouches();
            Engine.Step();
        }

        // moves a finger from one screen point to another in small steps
        static void Slide(Vector2 from, Vector2 to, float step)
        {
            // The count rounds up so no move exceeds step pixels: 100 pixels at step 40 gives
            // ceil(2.5) = 3, so four touches at 0, 33.3, 66.7 and 100 pixels along; a zero
            // distance still gives two touches at the same point.
            int steps = Math.Max(1, (int)Math.Ceiling(Vector2.Distance(from, to) / step));
            for (int i = 0; i <= steps; i++)
                Touch(Vector2.Lerp(from, to, (float)i / steps), TouchPhase.Moved);
        }

        // a long press, then the finger moves on: in build mode it paints frames
        void Drag(Vector2 from, Vector2 to)
        {
            Touch(from);
            // Together with the Began touch, the finger stays still for eight steps before it
            // moves.
            for (int i = 0; i < 7; i++)
                Touch(from, TouchPhase.Stationary);
            Slide(from, to, 16);
            Touch(to, TouchPhase.Ended);
            Release();
        }

        void Swipe(float x1, float y1, float x2, float y2)
        {
            // Screen pixels and no hold: the finger moves right after touching down, in steps of
            // at most 40 pixels.
            Touch(new Vector2(x1, y1));
            Slide(new Vector2(x1, y1), new Vector2(x2, y2), 40);
            Touch(new Vector2(x2, y2), TouchPhase.Ended);
            Release();
        }

        // two fingers move apart (or together, when negative) by that many pixels
        void Pinch(float pixels)
        {
            var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            // The fingers start 400 pixels apart, or wider when closing by more than 300, so the
            // final gap start + pixels is at least 100: pinch 200 goes from 400 to 600 apart,
            // pinch -500 from 600 to 100.
            float start = Math.Max(400, 100 - pixels);
            int steps = 10;
            for (int i = 0; i <= steps; i++)
            {
                // half is half the gap at step i, so both fingers move symmetrically about the
                // screen centre along x.
                float half = (start + pixels * i / steps) / 2f;
                // Eleven frames, Began first and Moved after; no Ended phase is sent, and Release
                // just clears both fingers.
                TouchPhase phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
                Input.SetTouches(
                    new Touch { fingerId = 0, position = centre - new Vector2(half, 0), phase = phase },
                    new Touch { fingerId = 1, position = centre + new Vector2(half, 0), phase = phase });
                Engine.Step();
            }
            Release();
        }

        // what a player sees: the HUD, open panels, buildings and every visible text
        public string Show()
        {
            var text = new StringBuilder();
            GameGUI gui = GameGUI.Instance;
            // Without a GUI instance nothing else is read.
            if (gui == null)
                return "(the game is not running)\n";
            Camera camera = Camera.main;
            // (red) is added only when the power text colour equals Color.red exactly.
            text.AppendLine("HUD: power " + gui.powerText.text + (gui.powerText.color == Color.red ? " (red)" : "") + ", money " + gui.moneyText.text + ", research " + gui.researchText.text
                + " (" + gui.powerGainTxt.text + " power, " + gui.moneyGainTxt.text + " money, " + gui.researchGainTxt.text + " research)");
            text.AppendLine("camera: " + camera.transform.position + ", zoom " + camera.orthographicSize.ToString("F2", CultureInfo.InvariantCulture));
            // Build mode is reported over delete mode when both are set.
            text.AppendLine("mode: " + (gui.buildMode ? "build" : gui.deleteMode ? "delete" : "play") + (gui.SomePanelOpen ? ", a panel is open" : ""));
            // A panel counts as open when its animator is active and shows by activation or was
            // last triggered Show or Open; the HUD is left out.
            var open = Engine.SceneObjects().Select(g => g.GetComponent<Animator>())
                .Where(a => a != null && a.gameObject.activeInHierarchy && (a.showByActivation || a.lastTrigger == "Show" || a.lastTrigger == "Open"))
                .Select(a => a.name).Where(n => n != "HUD").ToList();
            text.AppendLine("open: " + (open.Count > 0 ? string.Join(", ", open) : "-"));
            var buildings = GameData.data.buildingsScripts.Where(b => b != null)
                .Select(b => b.GetType().Name + " (" + b.x + "," + b.y + ")" + (b.lifetime > 0 || b is WindTurbine || b.GetComponent<UniversalPlantManager>() != null ? " life " + b.lifetime : ""));
            text.AppendLine("buildings: " + string.Join(", ", buildings.DefaultIfEmpty("-")));
            // the number is the one `click NotificationIcon(Clone) N` takes
            var icons = Reachable().Where(b => b.name == "NotificationIcon(Clone)").Select((b, i) => (i + 1) + " " + b.GetComponent<NotifyIcon>().notifyType + " at y " + b.transform.position.y.ToString("F0", CultureInfo.InvariantCulture));
            text.AppendLine("notification icons: " + string.Join(", ", icons.DefaultIfEmpty("-")));
            var flag = UnityEngine.Object.FindObjectOfType<FlagImageManager>();
            text.AppendLine("sound " + (gui.soundIcon.activeSelf ? "on" : "off") + ", language " + StatsManager.languageManager.CurrentlyLoadedCulture.nativeName
                + " (flag " + (flag != null && flag.GetComponent<Image>().sprite != null ? flag.GetComponent<Image>().sprite.name : "-") + ", font " + (gui.powerText.font != null ? gui.powerText.font.name : "-") + ")");
            Ship ship = UnityEngine.Object.FindObjectOfType<Ship>();
            text.AppendLine("ship: " + (ship != null ? ship.transform.position.ToString() : "-"));
            text.AppendLine("labels: " + string.Join(", ", UnityEngine.GUI.labelsLastFrame.DefaultIfEmpty("-")) + "; grid line vertices: " + GL.verticesLastFrame);
            // A name shared by several buttons is listed once; with no interactable button the
            // list is empty rather than -.
            text.AppendLine("buttons: " + string.Join(", ", Reachable().Where(b => b.interactable).Select(b => b.name).Distinct()));
            text.AppendLine("texts:");
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                var tmp = go.GetComponent<TextMeshProUGUI>();
                var ui = go.GetComponent<Text>();
                // A TextMeshPro text wins over a UI Text on the same object, and a disabled
                // component is skipped.
                string value = tmp != null && tmp.enabled ? tmp.text : ui != null && ui.enabled ? ui.text : null;
                if (!string.IsNullOrEmpty(value))
                    text.AppendLine("  " + Path(go) + ": " + value.Replace("\n", " / "));
            }
            return text.ToString();
        }

        /// <summary>
        /// Names from the scene root down: object C under B under root A gives A/B/C.
        /// </summary>
        static string Path(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
                path = t.name + "/" + path;
            return path;
        }
    }
}
