/*
 * Drives the game without a window. The constructor sets up the engine from the data folder,
 * registers the input settings, levels and assets, and hooks a handler that prints each level
 * load. Start turns a scene number or name into a level index, turns some levels away with a
 * message, and otherwise starts the engine on that level. Run passes each script line to Execute,
 * which splits the line into words and turns the command into engine input or printed output.
 * Frames advances the engine. Stopped is state that Run, Frames and Execute all check, and once it
 * is set the rest of the script is ignored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Does the Unity player's part: registers the levels, the assets and the input settings with the
    /// engine stand-in, loads the first level and runs frames as the input script says.
    /// </summary>
    public sealed class GamePlayer
    {
        /// <summary>
        /// Every message of this class goes to this writer, including the "level" lines from the
        /// load handler.
        /// </summary>
        readonly TextWriter output;

        /// <summary>
        /// Set by the `quit` command or by a quit request the engine reports during Frames. Nothing
        /// clears it, so after it is set Run stops reading, Frames runs no frame and Execute does
        /// nothing.
        /// </summary>
        public bool Stopped { get; private set; }

        public GamePlayer(string dataDir, TextWriter output)
        {
            this.output = output;
            Engine.Initialize(dataDir);
            Engine.SetInputSettings(InputSettings.Table());
            Levels.Register();
            Assets.Register();
            // The lambda uses the constructor's writer, so each load reported by the engine
            // prints, for example, "level 1 MainMenu".
            Engine.LevelLoaded += (index, name) => output.WriteLine("level " + index + " " + name);
        }

        /// <summary>
        /// Loads the level given by index or name; false, and nothing loaded, for a level the demo does not have
        /// while the edition is the demo (a later adventure level, the campaign's end movie or a VR mission), for
        /// a level that only follows another one, and for the adventure while the data folder holds no profile.
        /// </summary>
        public bool Start(string scene)
        {
            int index;
            // A number is taken as the index itself, so "3" means index 3. Any other text is
            // looked up as a level name, for example "MainMenu".
            if (!int.TryParse(scene, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
            {
                index = Engine.LevelIndex(scene);
            }
            // An unknown name or an index with no level gets a null name here, and the method
            // throws rather than returning false.
            if (Engine.LevelName(index) == null)
            {
                throw new ArgumentException("No level '" + scene + "'");
            }
            // Adventure levels are indices 2 to 15 inclusive. VR missions start at 25 and take one
            // index per VRAssets scene, so five scenes would cover 25 to 29.
            bool adventure = index >= Levels.FirstAdventureLevel && index <= Levels.LastAdventureLevel;
            bool vrMission = index >= Levels.FirstVRMission && index < Levels.FirstVRMission + VRAssets.Scenes.Length;
            // These checks apply only in the demo edition. An adventure level is kept only if
            // ConvertFromLevelID maps it to something other than -1.
            if (Demo.IsDemo && ((adventure && Demo.ConvertFromLevelID(index) == -1) || index == Levels.LevelEndMovie || vrMission))
            {
                output.WriteLine("The level " + Engine.LevelName(index) + " is not in the demo");
                return false;
            }
            // This covers indices 18 to 21: LevelIntroText, ResultsScreen, VRLoadingScreen and
            // EdLoader.
            if (index >= Levels.LevelIntroText && index <= Levels.EdLoader)
            {
                output.WriteLine("The level " + Engine.LevelName(index) + " only follows another level, which sets what it shows");
                return false;
            }
            if (adventure || index == Levels.Level1Movie)
            {
                // Profiles are initialized before SelectedProfile is read. Only adventure levels
                // and Level1Movie need a selected profile.
                Profiles.Initialize();
                if (Profiles.SelectedProfile == null)
                {
                    output.WriteLine("The level " + Engine.LevelName(index) + " needs a profile: create one from the main menu first");
                    return false;
                }
            }
            Engine.Start(index);
            return true;
        }

        /// <summary>Runs the commands of an input script until its end, `quit`, or the game quits.</summary>
        public void Run(TextReader input)
        {
            string line;
            // Stopped is checked before each read, so no line is taken from the reader once a quit
            // has happened.
            while (!Stopped && (line = input.ReadLine()) != null)
            {
                Execute(line);
            }
        }

        public void Run(string script)
        {
            Run(new StringReader(script));
        }

        public void Frames(int count)
        {
            // A count of zero or less runs no frame. When a quit is requested, the loop stops at
            // once and "quit" is printed a single time.
            for (int i = 0; i < count && !Stopped; i++)
            {
                Engine.RunFrame();
                if (Engine.QuitRequested)
                {
                    output.WriteLine("quit");
                    Stopped = true;
                }
            }
        }

        /// <summary>Executes one command of the input script.</summary>
        public void Execute(string line)
        {
            // Everything from the first '#' onward is dropped before the line is split, even a '#'
            // that sits inside double quotes.
            int hash = line.IndexOf('#');
            List<string> words = Split(hash >= 0 ? line.Substring(0, hash) : line);
            if (words.Count == 0 || Stopped)
            {
                return;
            }
            // The other words are joined with single blanks, so `key  left   arrow` gives "left
            // arrow". A quoted word keeps its own blanks.
            string rest = words.Count > 1 ? string.Join(" ", words.GetRange(1, words.Count - 1)) : string.Empty;
            float x, y;
            KeyCode key;
            switch (words[0])
            {
                case "frames":
                    // A bare `frames` runs one frame. int.Parse throws on a count that is not a
                    // number.
                    Frames(words.Count > 1 ? int.Parse(words[1], CultureInfo.InvariantCulture) : 1);
                    break;
                case "key":
                    if (Key(rest, out key))
                    {
                        Engine.Press(key);
                    }
                    break;
                case "hold":
                    if (Key(rest, out key))
                    {
                        Engine.Hold(key);
                    }
                    break;
                case "release":
                    if (Key(rest, out key))
                    {
                        Engine.Release(key);
                    }
                    break;
                case "click":
                    // Exactly two numbers click at that point, as in `click 400 300`. Anything
                    // else is read as the name of a control, and the click lands at that control's
                    // center.
                    if (words.Count == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                    {
                        Engine.Click(new Vector2(x, y));
                    }
                    else
                    {
                        GUIRecord control = GUIHost.Find(rest);
                        if (control == null)
                        {
                            output.WriteLine("no control '" + rest + "'");
                        }
                        else
                        {
                            Engine.Click(control.Center);
                        }
                    }
                    break;
                case "type":
                    Engine.Type(rest);
                    break;
                case "send":
                    // The form is `send object message [argument]`. Words after the fourth are
                    // ignored.
                    if (words.Count < 3)
                    {
                        output.WriteLine("send needs an object and a message");
                        break;
                    }
                    // The object is checked first, then the optional fourth word, which must also
                    // name an object. Only the first missing name is reported.
                    string missing = Engine.FindAny(words[1]) == null ? words[1] : words.Count > 3 && Engine.FindAny(words[3]) == null ? words[3] : null;
                    if (missing != null)
                    {
                        output.WriteLine("no object " + missing);
                    }
                    else if (!Engine.Send(words[1], words[2], words.Count > 3 ? words[3] : null))
                    {
                        // Both objects exist here, so a false result from Send means nothing on
                        // the object handled the message.
                        output.WriteLine("no receiver for " + words[2] + " on " + words[1]);
                    }
                    break;
                case "screen":
                    foreach (GUIRecord record in GUIHost.LastFrame)
                    {
                        output.WriteLine(record);
                    }
                    break;
                case "quit":
                    Stopped = true;
                    break;
                default:
                    output.WriteLine("unknown command '" + words[0] + "'");
                    break;
            }
        }

        /// <summary>The KeyCode of that name; false, with a line saying so, when there is none.</summary>
        bool Key(string name, out KeyCode key)
        {
            // Whitespace is trimmed and case is ignored, so " space " and "Space" both match.
            if (Enum.TryParse(name.Trim(), true, out key))
            {
                return true;
            }
            output.WriteLine("no key '" + name + "'");
            return false;
        }

        /// <summary>Words split on blanks; "double quotes" keep blanks inside a word.</summary>
        static List<string> Split(string line)
        {
            List<string> words = new List<string>();
            StringBuilder word = null;
            bool quoted = false;
            foreach (char c in line)
            {
                // A quote switches quoting and also starts a word, so `""` yields an empty word.
                // The quote characters are never kept: `a "b c"d` yields "a" and "b cd".
                if (c == '"')
                {
                    quoted = !quoted;
                    word = word ?? new StringBuilder();
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (word != null)
                    {
                        words.Add(word.ToString());
                        word = null;
                    }
                }
                else
                {
                    (word = word ?? new StringBuilder()).Append(c);
                }
            }
            // This adds the last word. An unclosed quote leaves the rest of the line as a single
            // word.
            if (word != null)
            {
                words.Add(word.ToString());
            }
            return words;
        }
    }
}
