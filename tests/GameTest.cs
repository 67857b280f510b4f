using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ReactorHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ReactorTests
{
    // A test plays the game as the host runs it, from fresh data and cloud folders, with every static
    // field of the game and the engine stand-in as it was before the first game ran.
    public abstract class GameTest : IDisposable
    {
        /// <summary>
        /// Snapshot of every assignable static field of the game and engine assemblies. It is taken
        /// once, when the first test is constructed, and later restored before each test and on
        /// each Restart. Because the tests share these statics, the assembly turns off parallel
        /// test runs.
        /// </summary>
        static List<KeyValuePair<FieldInfo, object>> statics;

        /// <summary>
        /// A fresh folder for each test, so no save, prefs or cloud file can leak from one test
        /// into the next.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "reactor-test-" + Guid.NewGuid().ToString("N"));
        protected readonly StringWriter Output = new StringWriter();
        protected Game Game;

        protected GameTest()
        {
            ResetStatics();
            Billing.Store.Reset();
            LocalNotifications.NotificationCenter.Scheduled.Clear();
        }

        protected string Data
        {
            get { return Path.Combine(root, "data"); }
        }

        protected string Cloud
        {
            get { return Path.Combine(root, "cloud"); }
        }

        protected static StatsManager Stats
        {
            get { return StatsManager.Instance; }
        }

        void ResetStatics()
        {
            // Const and readonly fields are skipped, so only assignable fields are restored. Open
            // generic types are skipped because their static fields cannot be read.
            statics = statics ?? (from assembly in new[] { typeof(StatsManager).Assembly, typeof(Engine).Assembly }
                                  from type in assembly.GetTypes()
                                  where !type.ContainsGenericParameters
                                  from field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                                  where !field.IsLiteral && !field.IsInitOnly
                                  select new KeyValuePair<FieldInfo, object>(field, field.GetValue(null))).ToList();
            // SetValue puts back the reference held at snapshot time. A collection that the game
            // only fills, and never replaces, keeps its items, which is why the constructor also
            // clears the notification list.
            foreach (var field in statics)
                field.Key.SetValue(null, field.Value);
            // Set after the restore; otherwise the snapshot value would replace this test's
            // writer.
            Engine.Output = Output;
        }

        // a new game on this test's phone (or another data folder: a second phone sharing the cloud)
        protected void Start(SystemLanguage language = SystemLanguage.English, double awaySeconds = 0, string data = null)
        {
            Game = new Game(data ?? Data, Cloud, language, awaySeconds);
        }

        // player prefs as an earlier session on this phone left them (int, float or string values)
        protected void Saved(params (string key, object value)[] prefs)
        {
            Engine.SetDataFolder(Data);
            foreach (var pref in prefs)
            {
                // The runtime type picks the setter, so 0.19f is stored as a float. Any other
                // value, including a double, is stored as its string.
                if (pref.value is int)
                    PlayerPrefs.SetInt(pref.key, (int)pref.value);
                else if (pref.value is float)
                    PlayerPrefs.SetFloat(pref.key, (float)pref.value);
                else
                    PlayerPrefs.SetString(pref.key, pref.value.ToString());
            }
            PlayerPrefs.Save();
        }

        // the app quits (saving) and starts again as a new process would, on this phone or another
        protected void Restart(double awaySeconds = 0, string data = null)
        {
            // The game may already be over, for example after the back button quit it; a second
            // quit is not sent then.
            if (!Game.Over)
                Game.Do("quit");
            // Statics are reset before the new game, as a new process would start.
            ResetStatics();
            Start(SystemLanguage.English, awaySeconds, data);
        }

        // plays the command lines and answers what the game printed meanwhile
        protected string Do(params string[] lines)
        {
            // Only output written from here on is returned, so one call's text never includes
            // earlier commands.
            int start = Output.GetStringBuilder().Length;
            foreach (string line in lines)
                Assert.True(Game.Do(line), line);
            return Output.ToString().Substring(start);
        }

        protected static string Tap(int x, int y)
        {
            // Cells are 32 pixels and the tap hits the cell centre. Cell (4,2) becomes "tap 112
            // 48" and (0,0) becomes "tap -16 -16".
            return "tap " + (32 * x - 16) + " " + (32 * y - 16);
        }

        // builds building number type on the cells, from the build panel
        protected string Build(int type, params (int x, int y)[] cells)
        {
            return Do(new[] { "click BuildMode", "click ChooseBuilding" + type }.Concat(cells.Select(c => Tap(c.x, c.y))).Concat(new[] { "click PlaceBuilding", "wait 1" }).ToArray());
        }

        protected string Research(params int[] techs)
        {
            return Do(new[] { "click ResearchPanel" }.Concat(techs.Select(t => "click UnlockTech" + t)).Concat(new[] { "click CloseResearchPanel" }).ToArray());
        }

        // the visible text whose object is named so, null when none shows
        protected string Text(string name)
        {
            // Object texts are the lines indented by two spaces. The skip of name.Length + 3 jumps
            // over "/", the name and ": ", so "  A/Message: HI" gives "HI".
            string line = Game.Show().Split('\n').FirstOrDefault(l => l.StartsWith("  ") && l.Contains("/" + name + ": "));
            return line == null ? null : line.Substring(line.IndexOf("/" + name + ": ") + name.Length + 3);
        }

        // the line of what the player sees that starts with label, after the label
        protected string Seen(string label)
        {
            // First throws when no line has the label, so a missing section fails the test rather
            // than giving null.
            return Game.Show().Split('\n').First(l => l.StartsWith(label)).Substring(label.Length).TrimStart(':', ' ');
        }

        // taps the notification icon of that kind (Gift, Rate, IAP)
        protected string ClickIcon(string kind)
        {
            // Entries look like "2 Rate at y 1550", and the leading number picks which icon clone
            // to click.
            string icon = Seen("notification icons").Split(", ").First(i => i.Contains(" " + kind + " at "));
            return Do("click NotificationIcon(Clone) " + icon.Split(' ')[0]);
        }

        // the buildings the game keeps, as "Type x,y"
        protected static string Buildings()
        {
            return string.Join(", ", GameData.data.buildingsScripts.Select(b => b.GetType().Name + " " + b.x + "," + b.y));
        }

        protected static int Count(string text, string part)
        {
            // The number of pieces less one: "a,b,a" split on "a" gives three pieces, so the count
            // is 2.
            return text.Split(part).Length - 1;
        }

        public void Dispose()
        {
            // The folder is removed before the assertion, so a failing test still cleans up.
            if (Directory.Exists(root))
                Directory.Delete(root, true);
            // nothing the game ran threw (the engine stand-in prints an exception and plays on)
            Assert.DoesNotContain("Exception", Output.ToString());
        }
    }
}
