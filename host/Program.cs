// The example host: starts the engine stand-in on MainMenu, keeps PlayerPrefs in playerprefs.json in
// the working folder, prints the log, and turns one typed command a line into input (see README.md).
using System;
using System.Globalization;
using System.IO;
using EngineStandIn;
using UnityEngine;

static class Program
{
    static void Main()
    {
        // The save file path is set before Driver.Start, so it is already in place when the game
        // is started.
        PlayerPrefs.FilePath = Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.json");
        Driver.Start("MainMenu", typeof(Toolbox).Assembly);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splits into at most two parts, the command word and the rest of the line, so "drag
            // Skin Cell 2.5" gives "drag" and "Skin Cell 2.5"; the rest is trimmed below because
            // it can keep extra spaces.
            var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            // A blank line is skipped with no echo and no frame.
            if (words.Length == 0)
                continue;
            string argument = words.Length > 1 ? words[1].Trim() : "";
            Console.WriteLine("> " + line.Trim());
            try
            {
                // Run returns false only for "quit", which ends the loop; end of input, where
                // ReadLine returns null, ends it too.
                if (!Run(words[0], argument))
                    break;
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidOperationException)
            {
                // A bad argument, such as "wait x" (FormatException) or an unknown key name
                // (ArgumentException from Enum.Parse), is printed and one frame is run, the same
                // as for an unknown command; other exception types are not caught here.
                Console.WriteLine("! " + e.Message);
                Driver.Frames(1);
            }
        }
    }

    static bool Run(string command, string argument)
    {
        switch (command)
        {
            case "wait":
                // Invariant culture, so "0.5" parses the same on any system locale.
                Driver.Wait(float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "click":
                Driver.Click(argument);
                break;
            case "press":
                Driver.Press(argument);
                break;
            case "release":
                Driver.Release(argument);
                break;
            case "key":
                // The argument is a key name, matched ignoring case, and an optional count that
                // defaults to 1: "Space 3" gives KeyCode.Space and 3.
                var keyWords = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Driver.Key(Enum.Parse<KeyCode>(keyWords[0], true), keyWords.Length > 1 ? int.Parse(keyWords[1]) : 1);
                break;
            case "swipe":
                Driver.Swipe(argument);
                break;
            case "drag":
                // The last space splits the target, which may contain spaces, from the number:
                // "Skin Cell 2.5" gives "Skin Cell" and 2.5.
                int space = argument.LastIndexOf(' ');
                Driver.Drag(argument.Substring(0, space), float.Parse(argument.Substring(space + 1), CultureInfo.InvariantCulture));
                break;
            case "link":
                // The first word is one argument and the whole rest of the line is the other.
                var linkWords = argument.Split(' ', 2);
                Driver.ClickLink(linkWords[0], linkWords[1]);
                break;
            case "pause":
                Driver.Pause(true);
                break;
            case "resume":
                Driver.Pause(false);
                break;
            case "screen":
                Driver.Frames(1);
                Console.Write(Driver.Screen());
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("! unknown command " + command);
                Driver.Frames(1);
                break;
        }
        return true;
    }
}
